using UnityEngine;
using UnityEngine.UI;

public class CollimationHandler : MonoBehaviour
{
    [Header("Buttons")]
    public Button incCollimationButton;
    public Button decCollimationButton;

    [Header("Fluoroscopy")]
    public Fluoroscopy fluoroscopy; //reference to the fluoroscopy object

    int index;
    int[] values; //the values of the percentage options given by the game configuration

    void Start()
    {
        index = 0;
        values = Assets.Scripts.GameData.GetInstance().getPossibleColli();

        // The first call applies values[0] to the fluoroscopy and disables decrement.
        UpdateIndex();

        incCollimationButton.onClick.AddListener(() =>
        {
            // UpdateIndex clamps the index, so extra clicks cannot leave the array range.
            index++;
            UpdateIndex();
        });

        decCollimationButton.onClick.AddListener(() =>
        {
            index--;
            UpdateIndex();
        });
    }

    //update whether the increment and decrement buttons are interactable based on the current index
    public void UpdateIndex()
    {
        // Enable both buttons first; the checks below then disable whichever end is reached.
        incCollimationButton.interactable = true;
        decCollimationButton.interactable = true;

        //The first if condition ensures index does not exceed the index of the maximum values in values array, and the second condition ensure index
        // never goes below 0
        if (index >= values.Length-1)
        {
            // With a single value both buttons end disabled. values must hold at least one entry,
            // or values[0] throws.
            index = values.Length-1;
            incCollimationButton.interactable = false;
        }
        if (index <= 0)
        {
            index = 0;
            decCollimationButton.interactable = false;
        }

        // The fluoroscopy is optional; the buttons still track the index without it.
        if (fluoroscopy != null)
        {
            fluoroscopy.SetCollimation(values[index]); //adjust collimation according to the configured values
        }
    }

    /// <summary>
    /// To reset the collimation level to min (0% index) from the beginning
    /// </summary>
    public void ResetCollimation() {
        index = 0;
        UpdateIndex();
    }

    //for turning on and off the interactivity of this component according to whether the fluoroscopy is on
    //since no one should be able to adjust collimation if fluoroscopy isn't even on
    public void SetInteractable(bool interactable)
    {
        if (interactable)
        {
            // Re-enabling restores the buttons from the current index rather than turning both on.
            UpdateIndex();
        } else
        {
            incCollimationButton.interactable = false;
            decCollimationButton.interactable = false;
        }
    }
}
