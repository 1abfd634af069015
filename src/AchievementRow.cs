/*
 * UI row for one achievement that holds its texts, completion image and claim buttons, shows a
 * fraction of its stars, and keeps exactly one of two claim buttons visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementRow : RowMenuItem {
    public Button claimButtonActive;
    public Button claimButtonInActive;
    public Button fBookButton;
    public Text achievementName;
    public Text description;
    public Text reward;
    public Image completed;
    public Image[] stars;


    /// <summary>
    /// Values are clamped to 0..1 and the stars are lit from the front; e.g. 0.6 with five stars
    /// gives 3, so stars 0–2 show and 3–4 hide.
    /// </summary>
    public void SetStarsActive(float value)
    {
        value = Mathf.Clamp01(value);
        int indexActive = Mathf.RoundToInt(value * stars.Length);

        for (int indexStar = 0; indexStar < stars.Length; indexStar++)
        {
            if (indexStar < indexActive)
            {
                stars[indexStar].gameObject.SetActive(true);
            }
            else
            {
                stars[indexStar].gameObject.SetActive(false);
            }

        }
    }

    public void SetClaimButtonActive(bool value)
    {
        claimButtonActive.gameObject.SetActive(value);
        claimButtonInActive.gameObject.SetActive(!value);
    }

}
