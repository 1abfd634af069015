/*
 * Shows a value on a non-interactive slider and a rounded text label, tweening the slider from the
 * previous value to the new one over animSpeed seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SliderAnimUI : MonoBehaviour
{

    public float animSpeed = 1;
    public Slider slider;
    public Text text;
    float currentValue;

    void Awake()
    {
        // make indicator
        if(slider != null)
            slider.interactable = false;
    }

    public void SetMaxValue(float value)
    {
        // Sets the max and fills the slider fully at once, with no tween, making this the starting
        // point for the next SetValue.
        currentValue = value;
        if (text != null)
            text.text = Mathf.Round(value).ToString();

        if (slider != null)
            slider.maxValue = value;

       sliderUpdate(value);
    }

    public void SetValue(float value)
    {
        // The tween reads currentValue now, so currentValue must be updated only after this call.
        if (slider != null)
            DOVirtual.Float(currentValue, value, animSpeed, sliderUpdate);

        if (text != null)
            text.text = Mathf.Round(value).ToString();

        currentValue = value;
    }

    void sliderUpdate(float value)
    {
        if (slider != null)
            slider.value = value;
    }
}
