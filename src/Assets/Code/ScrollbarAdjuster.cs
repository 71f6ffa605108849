using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class responsible for hiding Scrollbar if not in use
/// </summary>
[RequireComponent(typeof(Scrollbar))]
public class ScrollbarAdjuster : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Runs in Start, so ScreenAdjuster's Awake in the loaded scene has already set the flag.
        if(ScreenAdjuster.ShouldAdjust())
        {
            AdjustElement();
        }        
	}

    /// <summary>
    /// Method for making Scrollbar invisible and not interactable.
    /// </summary>
    private void AdjustElement()
    {
        GetComponent<Scrollbar>().interactable = false;
        // Hides the handle by making it fully transparent. This expects the first child to contain
        // the handle Image.
        transform.GetChild(0).GetComponentInChildren<Image>().color = new Color(0, 0, 0, 0);
        GetComponent<Image>().color = new Color(0, 0, 0, 0);
    }
}
