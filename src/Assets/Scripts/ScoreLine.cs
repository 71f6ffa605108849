/*
 * Holds inspector links to one score row's label, indicator and bottom border.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreLine : MonoBehaviour {

    public Text label;
    public SuccessIndicator successIindicator;
    public GameObject bottomBorder;

	// Use this for initialization
	void Start () {
		
	}
}
