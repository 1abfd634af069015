/*
 * Links an on-screen gear slider with the current car's gear in both directions. Moving the slider
 * updates the gear images and writes the car's inputGear; GameManager's carChanged hook gives each
 * new car a GearChanged callback that moves the slider when the car changes gear itself. Tutorial
 * arrows can point at a target gear and disappear once the slider reaches it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GearShift : MonoBehaviour
{
    public Slider slider;
    public Image[] gearImages;
    public Image[] tutorialArrow;

    private int currentArrow;
    private bool arrowIsActive = true;

    private void Awake()
    {
        DisableArrows();
    }

    void Start()
    {
        slider.onValueChanged.AddListener(onValueChanged);
        onValueChanged(slider.value);
        // Assigns rather than adds, so this replaces any other carChanged handler.
        GameManager.instance.carChanged = SetGearShift;
    }

    private void SetGearShift(CarPlayer CarController)
    {
        if (CarController != null)
        {
            CarController.axisCarController.GearChanged = CarGearChanged;
        }
    }

    private void CarGearChanged(int value)
    {
        // Skips the update when the slider already shows this gear.
        if (slider.value != value)
        {
            slider.value = value;
            onValueChanged(value);
        }
    }

    private void onValueChanged(float value)
    {
        // Slider values are floats; rounding maps for example 2.4 to gear 2.
        onValueChanged(Mathf.RoundToInt(value));
    }

    void onValueChanged(int value)
    {
        // Hides the tutorial arrow once the player picks the gear it pointed at.
        if (arrowIsActive && currentArrow == value)
        {
            tutorialArrow[currentArrow].gameObject.SetActive(false);
            arrowIsActive = false;
        }
        SetGearImages(value);
        SetGear(value);
    }

    public void SetGearImages(int value)
    {
        ShowImages(value, gearImages);
    }

    public void SetArrowActive(int value)
    {
        // No arrow is shown for a gear the slider is already on.
        if (value == slider.value)
        {
            return;
        }

        currentArrow = value;
        ShowImages(value, tutorialArrow);
        arrowIsActive = true;
    }

    public void DisableArrows()
    {
        if (arrowIsActive == false)
        {
            return;
        }

        arrowIsActive = false;
        for (int i = 0; i < tutorialArrow.Length; i++)
        {
            tutorialArrow[i].gameObject.SetActive(false);
        }
    }

    public void ShowImages(int value, Image[] image)
    {
        for (int i = 0; i < image.Length; i++)
        {
            if (image[i] == null)
            {
                continue;
            }

            // Only the image at index value is shown; a value outside the array hides them all.
            if (i == value)
            {
                image[i].gameObject.SetActive(true);
            }
            else
            {
                image[i].gameObject.SetActive(false);
            }
        }
    }

    void SetGear(int value)
    {
        if (GameManager.instance == null)
        {
            return;
        }

        if (GameManager.instance.currentCar == null)
        {
            return;
        }

        AxisCarController car = GameManager.instance.currentCar.axisCarController;

        if (car != null)
        {
            // Writes the gear and counts the SwitchGear achievement only on a real change, so
            // repeated same-gear calls add no progress.
            if (car.inputGear != value)
            {
                car.inputGear = value;
                AchievementsManager.instance.ProgressAchievement(AchievementsManager.AchievementsType.SwitchGear, 1, false);
            }
        }
    }
}
