/*
 * Opens the leaderboard menu for a given level and difficulty; difficulty is set before LoadScores
 * because LoadScores picks the board ID from it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using WelbeVel.Menus;

public class LeaderboardButton : MonoBehaviour, IPointerClickHandler
{
    [MenuNameAttribute]
    public int leaderBoardMenu;

    public int level;
    public LevelManager.Difficulty difficuly;

    public void OnPointerClick(PointerEventData eventData)
    {
        LeaderboardMenu lbMenu = MenuManager.instance.OpenMenu(leaderBoardMenu, true, true).menu.GetComponent<LeaderboardMenu>();
        lbMenu.difficulty = difficuly;
        lbMenu.LoadScores(level);
    }
}
