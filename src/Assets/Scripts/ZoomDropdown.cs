using System.Collections.Generic;
using Assets.Scripts;
using UnityEngine.UI;
using UnityEngine;

[RequireComponent(typeof(Dropdown))]
public class ZoomDropdown : MonoBehaviour {

	// Fill this object with the fluoroscopy machine
	public Fluoroscopy fluoroscopy;
	
	// so we can get the possible scalings
	private GameData gd;

	private Dropdown dropdown;

	private int[] percentages;
	
	// Use this for initialization
	void Start () {
		gd = GameData.GetInstance();
		
		dropdown = GetComponent<Dropdown>();
		// Option index matches the index in percentages, and SetZoom relies on that.
		percentages = gd.getPossibleZoom();
		
        if (dropdown != null) {
            SetupList();
			// The index passed in is ignored; SetZoom reads dropdown.value instead.
			dropdown.onValueChanged.AddListener(delegate (int g){ 
					SetZoom(); 
				}
			);
        }
		
		
	}
	
	private void SetupList() {
		dropdown.ClearOptions();
		List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
		for (int w = 0; w < percentages.Length; w++) {
			// make next option
			options.Add(new Dropdown.OptionData(percentages[w].ToString()+"%"));
		}
		dropdown.AddOptions(options);
	}

	// Called when the user has selected the zoom percentage in the Dropdown
	private void SetZoom() {
		
		// The percentage is passed unchanged, so the option "150%" gives a scale of 150, not 1.5.
		float scale = percentages[dropdown.value];
		
		fluoroscopy.Zoom(scale);
	}
	
	
}
