using UnityEngine;
using System;
using System.Collections.Generic;

using Assets.Scripts;

public class OperationRoom : MonoBehaviour
{

	#region External Classes

	public Transform DefaultModel;
	public Transform GearSelectionModels;
	public Transform Bed;
	public Transform RoomNurse;
	public Transform RoomAnesthesiologist;
	public Transform RoomTechnician;
	public Transform RoomSurgeon;
	public GameObject AvatarPlacementScreen;
	public GameObject ShieldPlacementScreen;
	public GameObject PhaseInstructionScreen;

	private Transform Avatar;
	private Transform TableShield;
	private Transform CeilingShield;

	private bool hasSteppedBack;
	private Vector3 roomAnesthesiologistPrimaryPosition;
	private Vector3 roomNursePrimaryPosition;
	private Vector3 roomTechnicianPrimaryPosition;
	private Vector3 roomSurgeonPrimaryPosition;
	private Vector3 avatarPrimaryPosition;
	private Vector3 roomAnesthesiologistSecondaryPosition;
	private Vector3 roomNurseSecondaryPosition;
	private Vector3 roomTechnicianSecondaryPosition;
	private Vector3 roomSurgeonSecondaryPosition;
	private Vector3 avatarSecondaryPosition;

    #endregion

    #region Start/Update

	//store the provided staff data, their positions etc..
	private UserInfo user;
	private List<Tuple<UserInfo.UserAvatar, string>> staff;
	/// <summary>
	/// These static initializers run when the class is first used, so GameData must already be able
	/// to supply the locations by then.
	/// </summary>
	private static Vector3 DEFAULT_AVATAR_SPAWN_POINT = new Vector3(-2.1f, 0, -2.07f);
	private static Vector3 DEFAULT_NURSE_LOCATION = GameData.GetInstance().getDefaultNurseLocation();
	private static Vector3 DEFAULT_TECHNICIAN_LOCATION = GameData.GetInstance().getDefaultTechLocation();
	private static Vector3 DEFAULT_SURGEON_LOCATION = GameData.GetInstance().getDefaultSurgeonLocation();

	/// <summary>
	/// This is overwritten with the staff count on every Start.
	/// </summary>
	public static int totalStaffCount = 0;

    void Start ()
	{
		//get the user and his data
		user = UserInfo.getInstance();
		staff = user.getStaff ();
		totalStaffCount = staff.Count;

		// Default Start Values
		RoomNurse.position = DEFAULT_NURSE_LOCATION;
		RoomNurse.LookAt (Bed);

		RoomSurgeon.position = DEFAULT_SURGEON_LOCATION;
		RoomSurgeon.LookAt (Bed);

		RoomTechnician.position = DEFAULT_TECHNICIAN_LOCATION;
		RoomTechnician.LookAt (Bed);

		hasSteppedBack = false;
    }

    /// <summary>
    /// This method was called after \"ShowRoom\" was executed and run after the user has hit next from the
    /// AvatarPlacementScreen. The position of the ReturnFromAvatarPlacementAndStepBack trigger component will
    /// ensure that this method is run after the previously mentioned prefab animation plays and instantiates the avatar.
    /// </summary>
	public void realStart(){
		//either the avatar was deleted and a new one must be instantiated or a new avatar must be instantiated 
		//because this is the first run
		if (Avatar == null) {
			Debug.Log ("creating avatar for user");
			//get the Avatar from the gear Selection scene. Each part of the avatar was labeled as "Charactar" in it netral state
			Transform gear = GearSelectionModels.Find ("Charactar");
			
			if (gear != null) {
				gear = Instantiate (gear);
				gear.name = "Avatar";
				gear.parent = transform;
				gear.position = DEFAULT_AVATAR_SPAWN_POINT;
			}
			//in the situation where the avatar was not properly formed, use the default model
			else{

				Debug.LogWarning ("Did not find suitable avatar in gear selection called \"Charactar\", creating default model");
				gear = Instantiate (DefaultModel);
				gear.name = "Avatar";
				gear.parent = transform;
				gear.position = DEFAULT_AVATAR_SPAWN_POINT;
			}
			
			Avatar = gear;
			Debug.Log ("formed Avatar");



			// Both shields must exist as direct children with these names; a missing one throws
			// here.
			TableShield = transform.Find("TableShield").transform;
			CeilingShield = transform.Find("CeilingShield").transform;



			RoomNurse.GetComponent<Gear>().toggleAll(Avatar);
			RoomSurgeon.GetComponent<Gear>().toggleAll(Avatar);
			RoomTechnician.GetComponent<Gear>().toggleAll(Avatar);
			RoomAnesthesiologist.GetComponent<Gear>().toggleAll(Avatar);
		
			//chose player position in room
			switch (user.getAvatar()) {
				case UserInfo.UserAvatar.Nurse:
				RoomNurse.gameObject.SetActive (false);
				RoomTechnician.gameObject.SetActive (true);
				RoomSurgeon.gameObject.SetActive (true);
				break;
				case UserInfo.UserAvatar.Techinician:
				RoomNurse.gameObject.SetActive (true);
				RoomTechnician.gameObject.SetActive (false);
				RoomSurgeon.gameObject.SetActive (true);
				break;
				case UserInfo.UserAvatar.Surgeon:
				RoomNurse.gameObject.SetActive (true);
				RoomTechnician.gameObject.SetActive (true);
				RoomSurgeon.gameObject.SetActive (false);
				break;
			}
		} 

		//used when player would like to go back to the user selection scene to change/upadte his avatar
		//the puprpose of deleting the previous avatare is to update all the avatars printout location where the body is modiefid such
		//as headwear and gloves. the print out locations can be done in update, but that implementation would be inefficient and they
		//need to be synced with the avatar and trigger regions
		//This is error checking code that verifies that we do not have dupliates and deltes appropriately 
		else{
			Debug.LogWarning ("deleting previous avatar and locations");
			
			// Destroy takes effect at the end of the frame. Avatar is nulled now so that the
			// recursive call takes the creation branch.
			Destroy (Avatar.gameObject);
			Avatar = null;

			//destroy old avatar's gear locations
			foreach (Transform loc in transform.Find("DragNDropLocations").Find("AvatarLocations")) {
				Destroy(loc.gameObject);
			}
			
			// On this path setAvatarDraggable runs twice: once inside the recursive call and once
			// below. The GlowEffect check keeps it from adding a second effect.
			realStart();
		}

		setAvatarDraggable ();
    }

	/*
	 * These methods set the draggable applicabality of a game objetct that should/should not be drag and dropped somewhere
	 * 
	 * Draggable functionality is any object that has a script attached that can be dragged. 
	 * Unapplicable items could be ones that have placed locations already or if a shield has a dependancy such as having yo table present
	 * This is the scenario wherethe table MUST be present if the shield is going to be used/located.
	 */
	public void setAvatarDraggable(){
		GameObject a = Avatar.gameObject;
		foreach (MonoBehaviour script in a.GetComponents<MonoBehaviour>()) {
			if(script is CreateLocations){
				UnityEngine.Debug.Log("enabling the Avatars's " + script.GetType().Name);
				script.enabled = true;
			}
			if(script is EntityDragHandler){
				UnityEngine.Debug.Log("enabling the Avatars's " + script.GetType().Name);
				script.enabled = true;
			}
		}

		//if there's no glow effect start... start it!
		if (a.GetComponent<GlowEffect> () == null) {
			a.AddComponent<GlowEffect>();
		}
	}

	public void setAvatarUnDraggable(){
		foreach (MonoBehaviour script in Avatar.GetComponents<MonoBehaviour>()) {
			if(script is EntityDragHandler){
				UnityEngine.Debug.Log("disabling the Avatars's " + script.GetType().Name);
				script.enabled = false;
			}
		}

		// Once placed, the avatar is turned to face the bed.
		Avatar.LookAt (Bed);
	}

	public void setTableShieldDraggable(){
		foreach (MonoBehaviour script in TableShield.GetComponents<MonoBehaviour>()) {
			if(script is EntityDragHandler){
				UnityEngine.Debug.Log("enabling the TableShield's " + script.GetType().Name);
				script.enabled = true;
			}
		}
	}

	public void setTableShieldUnDraggable(){
		foreach (MonoBehaviour script in TableShield.GetComponents<MonoBehaviour>()) {
			if(script is EntityDragHandler){
				UnityEngine.Debug.Log("disabling the TableShield's " + script.GetType().Name);
				script.enabled = false;
			}
		}
	}

	public void setCeilingShieldDraggable(){
		foreach (MonoBehaviour script in CeilingShield.GetComponents<MonoBehaviour>()) {
			if(script is EntityDragHandler){
				UnityEngine.Debug.Log("enabling the CeilingShield's " + script.GetType().Name);
				script.enabled = true;
			}
		}
	}

	public void setCeilingShieldUnDraggable(){
		foreach (MonoBehaviour script in CeilingShield.GetComponents<MonoBehaviour>()) {
			if(script is EntityDragHandler){
				UnityEngine.Debug.Log("disabling the CeilingShield's " + script.GetType().Name);
				script.enabled = false;
			}
		}
	}

	/// <summary>
	/// Called when the Player hits next from the avatarPlacement screen. 
	/// </summary>
	public void UpdateAvatarLocation(){
		user.updateAvatarLocation(Avatar.transform.position);
		//make sure the avatar is down somewhere and not removed from the column
		if(user.getAvatarLocation() != -1){
			setAvatarUnDraggable();
			setTableShieldDraggable();
			setCeilingShieldDraggable();
		}
	}
	
	public void UpdateShieldsLocations()
	{
		user.updateCeilingShieldLoc(CeilingShield.position);
		user.updateTableShieldLoc(TableShield.position);
		//make sure the shields are down somewhere and not removed from the column
		if(user.getTableShieldLocation() != -1 && user.getCeilingShieldLocation() != -1){
			setTableShieldUnDraggable();
			setCeilingShieldUnDraggable();
		}
	}

	public void StepBack()
	{
		//when angling your self in the direction of the bed the positions of the staff must take into account where the avatar 
		//is actually facing. By modiefing their position variable by the distance and direction from the avatar
		//
		// primary position + ( (standBy position - bed position)normal * direaction factor)....
		if (!hasSteppedBack) {
			hasSteppedBack = true;
			SetPrimaryAndSecondaryPositions (1.0f);
		}
		
		RoomAnesthesiologist.position = roomAnesthesiologistSecondaryPosition;
		RoomNurse.position = roomNurseSecondaryPosition;
		RoomTechnician.position = roomTechnicianSecondaryPosition;
		RoomSurgeon.position = roomSurgeonSecondaryPosition;
		Avatar.position = avatarSecondaryPosition;
	}
	
	public void StepForward()
	{
		// Called first, this captures the current spots as primary, so nobody moves.
		if (!hasSteppedBack) {
			hasSteppedBack = true;
			SetPrimaryAndSecondaryPositions (1.0f);
		}
		
		RoomAnesthesiologist.position = roomAnesthesiologistPrimaryPosition;
		RoomNurse.position = roomNursePrimaryPosition;
		RoomTechnician.position = roomTechnicianPrimaryPosition;
		RoomSurgeon.position = roomSurgeonPrimaryPosition;
		Avatar.position = avatarPrimaryPosition;
	}
	
	/// <summary>
	/// Each secondary position is the primary position pushed distance units straight away from the
	/// bed. A nurse at (3,0,0) with the bed at (0,1,0) gets direction (0.949,-0.316,0) and lands at
	/// (3.949,-0.316,0), then y becomes 0. Because height is part of the direction, the floor step
	/// comes out shorter than distance.
	/// </summary>
	public void SetPrimaryAndSecondaryPositions(float distance)
	{
		roomAnesthesiologistPrimaryPosition = RoomAnesthesiologist.position;
		roomNursePrimaryPosition = RoomNurse.position;
		roomTechnicianPrimaryPosition = RoomTechnician.position;
		roomSurgeonPrimaryPosition = RoomSurgeon.position;
		avatarPrimaryPosition = Avatar.position;
		
		roomAnesthesiologistSecondaryPosition = roomAnesthesiologistPrimaryPosition + (RoomAnesthesiologist.position - Bed.position).normalized * distance;
		roomNurseSecondaryPosition = roomNursePrimaryPosition + (RoomNurse.position - Bed.position).normalized * distance;
		roomTechnicianSecondaryPosition = roomTechnicianPrimaryPosition + (RoomTechnician.position - Bed.position).normalized * distance;
		roomSurgeonSecondaryPosition = roomSurgeonPrimaryPosition + (RoomSurgeon.position - Bed.position).normalized * distance;
		avatarSecondaryPosition = avatarPrimaryPosition + (Avatar.position - Bed.position).normalized * distance;

		//top down rendering
		roomAnesthesiologistSecondaryPosition.y = 0;
		roomNurseSecondaryPosition.y = 0;
		roomTechnicianSecondaryPosition.y = 0;
		roomSurgeonSecondaryPosition.y = 0;
		avatarSecondaryPosition.y = 0;
	}

	/// <summary>
	/// This reverses the locking done by UpdateAvatarLocation, so the avatar can be moved again
	/// while both shields are locked.
	/// </summary>
	public void returnFromTablePlacement(){
		setAvatarDraggable ();
		setTableShieldUnDraggable ();
		setCeilingShieldUnDraggable ();
	}

    #endregion
}
