/*
 * A level-select button with a label and up to stars.Length stars; disabling it fades the label
 * and hides the stars.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
    public Button button;
    public Image[] stars;
    public Text text;

    public int level;
    public int mission;

    private void Awake()
    {
        if (button == null)
        {
            button = GetComponent<Button>();
        }
    }

    public void SetStarsActive(int value)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            // Shows the first value stars: with 3 stars and value 2, stars 0 and 1 show and star 2
            // hides.
            if (i < value)
            {
                stars[i].gameObject.SetActive(true);
            }
            else
            {
                stars[i].gameObject.SetActive(false);
            }
        }
    }

    public void SetButtonActive(bool value)
    {
        button.interactable = value;

        if (value)
        {
            text.color = new Color(text.color.r, text.color.g, text.color.b, 1);
        }
        else
        {
            // Half alpha keeps the label's color but marks the button as not clickable.
            text.color = new Color(text.color.r, text.color.g, text.color.b, 0.5f);
            SetStarsActive(0);
        }

    }
}
