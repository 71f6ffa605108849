/* ErrorPopUp.cs
 * This is a script for an error popup canvas that is 
 * set as an inactive child along with the Canvas that it is associated with.
 * It's job is to display an error message before an action (e.g. a page change)
 * that depends on it. It also contains a function in which that action would take effect. This
 * function must be set for it to work.
 * 
 * It can be triggered by a button that can invoke the Show method, which will sets
 * the action to the primary button (down continue button on popup), set the message
 * of the displayer, activate the popup, and rebuild the layout. 
 * 
 * If the cancel button is needed, which is very likely, simply create a prefab of this script
 * and set it under a Canvas with a high sort order and a high maximum position location to be separate
 * from the rest of the screen. (You can still click on other non-canvas elements.)
 */ 
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class ErrorPopUp : MonoBehaviour {

	// The object to display the error message
	public Text messageIndicator;
	// The continue button
	public Button primaryButton;
	// The cancel button
	public Button cancelButton;
	//the existing message would be replaced
	public void Show (string message, System.Action func, bool showCancelButton)
    {
        //Clear any actions previously associated with the button (most of the time this wouldn't do anything in play)
        primaryButton.onClick.RemoveAllListeners();
        cancelButton.onClick.RemoveAllListeners();
        //Set the error message to "message".
        messageIndicator.text = message;
		primaryButton.onClick.AddListener(() => {
				// The popup is hidden before func runs, so func may call Show again and leave it
				// visible.
				this.gameObject.SetActive(false);
                //Here is where func is invoked.
				func();
		});

        //If the cancel button is required
        if (showCancelButton)
        {
            // Cancel only hides the popup; func is not called.
            cancelButton.onClick.AddListener(() => {
                this.gameObject.SetActive(false); // Hide the popup.
            });
        }
        //Hide or show depending on if the message needed the button
        cancelButton.gameObject.SetActive(showCancelButton);
        gameObject.SetActive(true);
		// The layout is rebuilt after activation so the popup fits the new message at once.
		LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
        
    }
}
