/*
 * On start, pads the bright label's text with widthPadding spaces on each side and copies the
 * result into the layout label.
 */
using JetBrains.Annotations;

using UnityEngine.UI;

using UnityEngine;

[RequireComponent(typeof(Toggle))]
public class TextCoordinator : MonoBehaviour {

    public Text brightLabel;
    public Text layoutLabel;
    public int widthPadding;
	
	void Start () {
        string pad = "";
        for (int i = 0; i < widthPadding; i++) {
            pad += " ";
        }
        brightLabel.text = pad + brightLabel.text + pad;
        layoutLabel.text = brightLabel.text;
    }
	
}
