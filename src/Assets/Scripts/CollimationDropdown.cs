using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Attach this component to a Dropdown (UI --> Dropdown) object. This script will 
/// automatically set up everything for you. It will also call Fluoroscopy object whenever
/// the dropdown gets a new selection.
/// </summary>
[RequireComponent(typeof(Dropdown))]
public class CollimationDropdown : MonoBehaviour {
    public Fluoroscopy fluoroscopy; //reference to the fluoroscopy object

    private Dropdown dropdown; //the regular dropdown object component
    private Assets.Scripts.GameData gd = null;

    int[] percentages;
    
	// Use this for initialization
	void Start () {
        gd = Assets.Scripts.GameData.GetInstance();
        // The order of this array defines the option indexes, and dropdown.value maps back into
        // it.
        percentages = gd.getPossibleColli();
        dropdown = this.GetComponent<Dropdown>();
        SetupList();

        // Collimation is only sent when the selection changes, never at start.
        dropdown.onValueChanged.AddListener(delegate {
            SetCollimation();
        });
	}

    /// <summary>
    /// Set up all available choices according to the percentages list. This  
    /// function automatically initializes the content of the dropdown with the
    /// given percentages
    /// </summary>
    private void SetupList()
    {
        dropdown.ClearOptions();
        List<Dropdown.OptionData> all = new List<Dropdown.OptionData>();
        for (int i = 0; i < percentages.Length; i++)
        {
            // A value of 25 shows as "25%".
            all.Add(new Dropdown.OptionData(percentages[i] + "%"));
        }
        dropdown.AddOptions(all);
    }

    /// <summary>
    /// Call the fluoroscopy object to set the corresponding collimation value. 
    /// That percentage value is determined by the selection of the dropdown.
    /// </summary>
    private void SetCollimation()
    {
        // The index is always in range because options are built one-to-one from percentages.
        float percentage = percentages[dropdown.value];
        fluoroscopy.SetCollimation(percentage);
    }
}
