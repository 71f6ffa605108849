using System.Collections.Generic;
using System;

using JetBrains.Annotations;

using Assets.Scripts;

using UnityEngine.UI;

using UnityEngine;

/// <summary>
/// Spawns one model per staff entry, spaced evenly around rotate_around, and makes whichever model
/// ends up closest to spawn the user's avatar.
/// </summary>
public class StaffSelectionRoom : MonoBehaviour {

	private UserInfo user;

	// staff holds the UserAvatar and a represntative string of their name
	private List<Tuple<UserInfo.UserAvatar, string>> staff;
	public static int totalStaffCount;

	// these will be the 6 models present
	public Transform MaleNurseModel;
	public Transform MaleTechnicianModel;
	public Transform MaleSurgeonModel;
	public Transform FemaleNurseModel;
	public Transform FemaleTechnicianModel;
	public Transform FemaleSurgeonModel;

	// the transform with which other transforms rotate around
	public Transform rotate_around;

	// holds the transform rotation value that we need to look at from other transforms
	public Transform look_at;

	public Transform spawn;

	// holds the number of times we have rotated with our select staff arrows, starting centered at 0
	private int timesRotated;

	// should only be initialized once, represents the total number of staff we have with their associated transform
	private static List<Transform> staffList;

	// holds the staff transforms and their associated avatars
	private static List<Tuple<Transform, UserInfo.UserAvatar>> staffListAvatars;

	public GameObject gearHandlerGO;

	void Start() {
		// Unity objects compare equal to null once destroyed. After a scene reload the static list
		// still holds destroyed transforms, and this check catches that case.
		if (staffList == null || staffList[0] == null) {
			// if we're restartign the game, we must clear out our static list and reset the staff gender
			staffList = null;
			UpdateStaffGender();
		}
	}

	public void UpdateStaffGender() {

		// Models from an earlier build, such as before a gender change, are destroyed before the
		// lists are recreated.
		if (staffList != null && staffList.Count > 0 && staffList[0] != null) {
			foreach (Transform sGO in staffList) {
				Destroy(sGO.gameObject);
			}
		}

		staffList = new List<Transform>();
		staffListAvatars = new List<Tuple<Transform, UserInfo.UserAvatar>>();
		

		// initalize our user object
		user = UserInfo.getInstance();

		// get our list of staff from our user and then get the totalstaffCount while having initted totalStaffCount as static
		staff = user.getStaff();
		// This is static and shared by every instance. RotatedLeft and RotatedRight wrap on it.
		totalStaffCount = staff.Count;
		int posCount = 0;

		// spawn the right count of staff
		foreach (Tuple<UserInfo.UserAvatar, string> staffmember in staff) {
			Transform temp_staff = null;

			// instatiate the right staff based on our avatar choice
			switch (staffmember.Item1) {
				case UserInfo.UserAvatar.Nurse:
					if (user.getGender()) {
						temp_staff = Transform.Instantiate(MaleNurseModel);
					} else {
						// female chosen
						temp_staff = Transform.Instantiate(FemaleNurseModel);
					}
					break;
				case UserInfo.UserAvatar.Techinician:
					if (user.getGender()) {
						temp_staff = Transform.Instantiate(MaleTechnicianModel);
					} else {
						temp_staff = Transform.Instantiate(FemaleTechnicianModel);
					}
					break;
				case UserInfo.UserAvatar.Surgeon:
					if (user.getGender()) {
						temp_staff = Transform.Instantiate(MaleSurgeonModel);
					} else {
						temp_staff = Transform.Instantiate(FemaleSurgeonModel);
					}
					break;
				default:
					Debug.Log("can't find model for chosen UserAvatar");
					break;
			}

			if (temp_staff != null) {
				// name our new staff the same name as their character
				temp_staff.name = staffmember.Item2 + "_" + posCount.ToString();
				temp_staff.parent = transform;
				// always initialize to the spawn location
				temp_staff.position = spawn.position;
				// Each model is placed at an equal share of a full turn. With 3 staff the offsets
				// are 0, 120 and 240 degrees. posCount advances only for models that were actually
				// spawned.
				temp_staff.RotateAround(rotate_around.position, Vector3.up, (360f / totalStaffCount) * posCount);
				temp_staff.LookAt(look_at);
				posCount += 1;

				staffList.Add(temp_staff);
				staffListAvatars.Add(new Tuple<Transform, UserInfo.UserAvatar>(temp_staff, staffmember.Item1));
			} 
		}
	}


	// call these when we rotate from our arrows
	public void RotatedRight() {
		// Wraps around. With 3 staff, rotating right from 0 gives 2.
		timesRotated--;
		if (timesRotated < 0) {
			timesRotated = totalStaffCount-1;
		}
	}

	public void RotatedLeft() {
		timesRotated ++;
		if (timesRotated >= totalStaffCount) {
			timesRotated = 0;
		}
	}

	/// <summary>
	/// Picks the model nearest spawn as the selected one. This needs at least one spawned model,
	/// since staffListAvatars[0] is read first.
	/// </summary>
	public void UpdateStaff() {
		// get our closest staffmember to the spawn location
		float distance = Vector3.Distance(staffListAvatars[0].Item1.position, spawn.position);
		Tuple<Transform, UserInfo.UserAvatar> closestStaffIdentifier = staffListAvatars[0];
		foreach(Tuple<Transform, UserInfo.UserAvatar> staffIdentifier in staffListAvatars) {
			if (Vector3.Distance(staffIdentifier.Item1.position, spawn.position) < distance) {
				distance = Vector3.Distance(staffIdentifier.Item1.position, spawn.position);
				closestStaffIdentifier = staffIdentifier;

			}
		}

		// check if gear needs to be updated too
		bool updateGear = false;
		UserInfo user = UserInfo.getInstance();
		// The old avatar is compared here, before setAvatar below overwrites it. Gear is rebuilt
		// only when the choice actually changed.
		if (user.getAvatar() != closestStaffIdentifier.Item2) {
			updateGear = true;
		}

		switch (closestStaffIdentifier.Item2) {
			case UserInfo.UserAvatar.Nurse:
				user.setAvatar(UserInfo.UserAvatar.Nurse);
				break;
			case UserInfo.UserAvatar.Techinician:
				user.setAvatar(UserInfo.UserAvatar.Techinician);
				break;
			case UserInfo.UserAvatar.Surgeon:
				user.setAvatar(UserInfo.UserAvatar.Surgeon);
				break;
			default:
				Debug.LogWarning("couldn't find staff chosen");
				break;
		}

		if (updateGear) {
			// parent says we should delete gear
			gearHandlerGO.GetComponent<GearHandler>().UpdateCharactar();
		}
		
		
	}

}
