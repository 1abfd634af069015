/*
 * Pulses this object's scale back and forth in unscaled time, between 1.1 and 0.9 by default or
 * between 0.7 and 0.8 for money buttons.
 */
using DG.Tweening;
using UnityEngine;

public class BouncyButtons : MonoBehaviour
{
    public enum ButtonType
    {
        money = 1,
        rewindCoins = 2
    }

    public ButtonType buttontype;

    float startSize = 1.1f;
    float endSize = 0.9f;
    bool grow = true;
    float animGrowTime = 1.2f;

    void Start()
    {

        if (buttontype == ButtonType.money)
        {
            startSize = 0.7f;
            endSize = 0.8f;
        }
        SizeAnim();
    }

    /// <summary>
    /// Each tween's completion calls SizeAnim before flipping grow, so the pulse keeps looping with
    /// no outside driver.
    /// </summary>
    void SizeAnim()
    {
        if (grow)
        {
            transform.DOScale(startSize, animGrowTime).SetUpdate(true).OnComplete(() =>
            {
                SizeAnim();
                grow = false;
            });
        }
        else
        {
            transform.DOScale(endSize, animGrowTime).SetUpdate(true).OnComplete(() =>
            {
                SizeAnim();
                grow = true;
            });
        }
    }
}
