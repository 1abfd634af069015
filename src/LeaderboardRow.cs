/*
 * One leaderboard line of rank, name, profile image and time; SetColor tints the three texts, not
 * the image.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardRow : RowMenuItem
{
    public Text positionText;
    public Text nickName;
    public RawImage profileImage;
    public Text time;

    public void SetColor(Color color)
    {
        positionText.color = color;
        nickName.color = color;
        time.color = color;
    }
}
