/*
 * Freezes or frees a draggable scene entity. UpdateLocation picks a UserInfo setter by the
 * object's name (Avatar, TableShield or CeilingShield), saves the current position through it and
 * disables the EntityDragHandler; SetMoveable turns that handler back on and, when hasName is set,
 * hides the character name.
 */
using JetBrains.Annotations;

using Assets.Scripts;

using UnityEngine.UI;

using UnityEngine;

public class UpdateEntityLocation : MonoBehaviour {

	public bool hasName;

	public void UpdateLocation() {
		UserInfo user = UserInfo.getInstance();
		Vector3 currLocation  = this.transform.position;
		MonoBehaviour[] beh = transform.GetComponents<MonoBehaviour>();
		// Matching uses the exact object name; any other name only logs and stores nothing.
		switch(this.transform.name) {
			case "Avatar":
				Debug.Log("Attempting to update Avatar location after phase end");
				user.updateAvatarLocation(currLocation);
				foreach( MonoBehaviour mb in beh) {
					if (mb is EntityDragHandler) {
						Debug.Log("disabling the Avatars's EntityDragHandler");
						mb.enabled = false;
					}
				}
				break;
			case "TableShield":
				Debug.Log("Attempting to update TableShield location after phase end");
				user.updateTableShieldLoc(currLocation);
				foreach( MonoBehaviour mb in beh) {
					if (mb is EntityDragHandler) {
						Debug.Log("disabling the TableShield's EntityDragHandler");
						mb.enabled = false;
					}
				}
				break;
			case "CeilingShield":
				Debug.Log("Attempting to update CeilingShield location after phase end");
				user.updateCeilingShieldLoc(currLocation);
				foreach( MonoBehaviour mb in beh) {
					if (mb is EntityDragHandler) {
						Debug.Log("disabling the CeilingShield's EntityDragHandler");
						mb.enabled = false;
					}
				}
				break;
			default:
				Debug.Log("Unable to update location for " + this.transform.name + " after phase end");
				break;
		}
	}


	// This makes the avatar/shield draggable again and hides the name (if it has one)
	public void SetMoveable() {
		MonoBehaviour[] beh = transform.GetComponents<MonoBehaviour>();
		foreach( MonoBehaviour mb in beh) {
			if (mb is EntityDragHandler) {
				Debug.Log("enabling the Entity's EntityDragHandler:" + transform.name.ToString());
				mb.enabled = true;
			}
			// Hiding expects a Canvas child holding a CharacterName Text under the grandparent;
			// each StaffName component found repeats this lookup.
			if (hasName && mb is StaffName) {
				Debug.Log("disabling the entity's name script and hiding name:" + transform.name.ToString());
				mb.enabled = false;
				Text name_text = transform.parent.parent.Find("Canvas").transform.Find("CharacterName").GetComponent<Text>();
				name_text.gameObject.SetActive(false);
			}
		}
	}
}
