/*
 * Shows the V icon and hides the X icon on success, or the reverse on failure.
 */
using JetBrains.Annotations;

using UnityEngine.UI;

using UnityEngine;


public class SuccessIndicator : MonoBehaviour {

	public GameObject VIcon;
	public GameObject XIcon;

	public void SetIndicator(bool success) {
		if (success) {
			VIcon.SetActive(true);
			XIcon.SetActive(false);
		} else {
			VIcon.SetActive(false);
			XIcon.SetActive(true);
		}
	}
}
