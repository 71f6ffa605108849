/*
 * Shows a staff member's name as screen-space UI over their model. Start picks the camera named
 * StaffSelectionCamera, takes the label from the grandparent's name and hides it unless
 * alwaysShowNames is set. showName places the label at the projected position, and Update keeps it
 * there when names always show.
 */
using UnityEngine;
using UnityEngine.UI;


public class StaffName : MonoBehaviour
{
	private Camera camera;
	private Text nameLabel;
	private Transform spawn;
	public bool alwaysShowNames;
	public Font m_Font;

	private Vector3 last_location;

	void Start(){
		foreach (Camera cam in Camera.allCameras) {
			if (cam.name == "StaffSelectionCamera")
				camera = cam;
		}
		nameLabel = transform.parent.parent.Find("Canvas").transform.Find ("CharacterName").GetComponent<Text>();

		nameLabel.text = transform.parent.parent.name;
		// Cuts the name at its first underscore, so Tech_2 becomes Tech; an underscore at index 0
		// leaves the name whole.
		if (nameLabel.text.IndexOf('_') > 0) {
			nameLabel.text =  nameLabel.text.Substring (0, nameLabel.text.IndexOf ('_'));
		}
			
		if(transform.parent.parent.parent.Find ("Spawn") != null)
			spawn = transform.parent.parent.parent.Find ("Spawn").transform;
		else
			Debug.LogWarning("cannot find spawn location");

		if (!alwaysShowNames)
			nameLabel.gameObject.SetActive (false);

		last_location = transform.position;
	}

	/// <summary>
	/// RotateStaff calls this on every idle frame, which keeps the label on the model.
	/// </summary>
	public void showName(){
		Vector3 loc = camera.WorldToScreenPoint(transform.position);
		nameLabel.transform.position = loc;
		nameLabel.gameObject.SetActive(true);
	}

	public void hideName(){
		if(!alwaysShowNames)
			nameLabel.gameObject.SetActive (false);	
	}

	void Update(){
		if (alwaysShowNames) {
			Vector3 loc = camera.WorldToScreenPoint (transform.position);
			nameLabel.transform.position = loc;
		}
	}
	
}
