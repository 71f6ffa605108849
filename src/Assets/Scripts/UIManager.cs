using UnityEngine.UI;

using JetBrains.Annotations;

using UnityEngine.SceneManagement;

using Assets.Scripts;
using UnityEngine.Events;
using UnityEngine;

/**
 * This class is a monobehavior that executes UI things, usually to do with updating the User Information
 * It is called by buttons in the UI scene
 */
public class UIManager : MonoBehaviour {

	// will talk with the user and gearhandler singletons when we update their properties
	UserInfo user;
	GearHandler gearHandler;

	// GO objects
	public GameObject machineGO;
	public GameObject fluoroscopyGO;
	public GameObject staffGO;
	public GameObject gearHandlerGO;
	

	public Text avatarPlacementIndicator;

	// need references for all the speifc scripts we will be updating
	MachineControl machine;
	FluoroImageHandler fluoroscopy;
	StaffSelectionRoom staff;

	// Use this for initialization
	void Start () {
		// Every GO field must be assigned and carry its component, or later calls throw.
		user = UserInfo.getInstance();
		gearHandler = gearHandlerGO.GetComponent<GearHandler>();
		machine = machineGO.GetComponent<MachineControl>();
		fluoroscopy = fluoroscopyGO.GetComponent<FluoroImageHandler>();
		staff = staffGO.GetComponent<StaffSelectionRoom>();
	}

	/**
	 * User Updates 
	 */
	public void IncRoadmaps() {
		user.IncRoadmaps();
	}

	public void DoneGear() {
		user.DoneGear();
	}

	public void UpdateAvatarPlacementIndicator() {
		switch (user.getAvatar()) {
			case (UserInfo.UserAvatar.Nurse):
				avatarPlacementIndicator.text = "scrub nurse";
				break;
			case (UserInfo.UserAvatar.Surgeon):
				avatarPlacementIndicator.text = "surgeon";
				break;
			case (UserInfo.UserAvatar.Techinician):
				avatarPlacementIndicator.text = "technician";
				break;
			default:
				avatarPlacementIndicator.text = "error";
				break;
		}
	}
	/// <summary>
	/// Copies the live character's gear into UserInfo. Note isBigGeiger maps to BigDosimeter and
	/// isPersonalGeiger to PersonalDosimeter.
	/// </summary>
	public void UpdateGear() {
		if (!gearHandler.isCharactarAlive()) {
			// if no character, bail
			return;
		}

		Gear g = gearHandler.getCharactarGear();
		user.UpdateGear(UserInfo.UserGear.BigDosimeter, g.isBigGeiger);
		user.UpdateGear(UserInfo.UserGear.Boots, g.isBoots);
		user.UpdateGear(UserInfo.UserGear.CookingApron, g.isCookingApron);
		user.UpdateGear(UserInfo.UserGear.GasMask, g.isGasMask);
		user.UpdateGear(UserInfo.UserGear.GonadShield, g.isGonadShield);
		user.UpdateGear(UserInfo.UserGear.HazmatSuit, g.isHazmat);
		user.UpdateGear(UserInfo.UserGear.Helmet, g.isHelmet);
		user.UpdateGear(UserInfo.UserGear.LeadApron, g.isLeadApron);
		
		user.UpdateGear(UserInfo.UserGear.PersonalDosimeter, g.isPersonalGeiger);
		user.UpdateGear(UserInfo.UserGear.ProtectCap, g.isProtectiveCap);
		user.UpdateGear(UserInfo.UserGear.ProtectEyewear, g.isProtectiveGlasses);
		user.UpdateGear(UserInfo.UserGear.ProtectGloves, g.isProtectiveGloves);
		user.UpdateGear(UserInfo.UserGear.RubberGloves, g.isRubberGloves);
		user.UpdateGear(UserInfo.UserGear.Skirt, g.isSkirt);
		user.UpdateGear(UserInfo.UserGear.SunGlasses, g.isSunglasses);
		user.UpdateGear(UserInfo.UserGear.ThyroidShield, g.isThyroidShield);
	}

	/// <summary>
	/// Same mapping as UpdateGear(), but it takes the Gear directly, so no live character is
	/// required.
	/// </summary>
	public void UpdateGear(Gear g) {
		// for loading games, directly update all gear
		user.UpdateGear(UserInfo.UserGear.BigDosimeter, g.isBigGeiger);
		user.UpdateGear(UserInfo.UserGear.Boots, g.isBoots);
		user.UpdateGear(UserInfo.UserGear.CookingApron, g.isCookingApron);
		user.UpdateGear(UserInfo.UserGear.GasMask, g.isGasMask);
		user.UpdateGear(UserInfo.UserGear.GonadShield, g.isGonadShield);
		user.UpdateGear(UserInfo.UserGear.HazmatSuit, g.isHazmat);
		user.UpdateGear(UserInfo.UserGear.Helmet, g.isHelmet);
		user.UpdateGear(UserInfo.UserGear.LeadApron, g.isLeadApron);
		
		user.UpdateGear(UserInfo.UserGear.PersonalDosimeter, g.isPersonalGeiger);
		user.UpdateGear(UserInfo.UserGear.ProtectCap, g.isProtectiveCap);
		user.UpdateGear(UserInfo.UserGear.ProtectEyewear, g.isProtectiveGlasses);
		user.UpdateGear(UserInfo.UserGear.ProtectGloves, g.isProtectiveGloves);
		user.UpdateGear(UserInfo.UserGear.RubberGloves, g.isRubberGloves);
		user.UpdateGear(UserInfo.UserGear.Skirt, g.isSkirt);
		user.UpdateGear(UserInfo.UserGear.SunGlasses, g.isSunglasses);
		user.UpdateGear(UserInfo.UserGear.ThyroidShield, g.isThyroidShield);
	}

	// Called to update used toggles after removing staff with gear
	public void ResetGearSelection() {
		if (!gearHandler.isCharactarAlive()) {
			// if no character, bail
			return;
		}

		// Names must match scene objects exactly, including "Personnal". GameObject.Find returns
		// null for missing or inactive objects, and GetComponent then throws.
		Gear g = gearHandler.getCharactarGear();
		TurnToggleSilently("Big Geiger Counter Toggle", g.isBigGeiger);
		TurnToggleSilently("Boots Toggle", g.isBoots);
		TurnToggleSilently("Cooking Apron Toggle", g.isCookingApron);
		TurnToggleSilently("Gas Mask Toggle", g.isGasMask);
		TurnToggleSilently("Gonad Shield Toggle", g.isGonadShield);
		TurnToggleSilently("Hazmat Suit Toggle", g.isHazmat);
		TurnToggleSilently("Helmet Toggle", g.isHelmet);
		// This toggle drives isLeadApron.
		TurnToggleSilently("Protective Vest Toggle", g.isLeadApron);
		
		TurnToggleSilently("Personnal Geiger Counter Toggle", g.isPersonalGeiger);
		TurnToggleSilently("Protective Cap Toggle", g.isProtectiveCap);
		TurnToggleSilently("Protective Glasses Toggle", g.isProtectiveGlasses);
		TurnToggleSilently("Protective Gloves Toggle", g.isProtectiveGloves);
		TurnToggleSilently("Rubber Gloves Toggle", g.isRubberGloves);
		TurnToggleSilently("Skirt Toggle", g.isSkirt);
		TurnToggleSilently("Sunglasses Toggle", g.isSunglasses);
		TurnToggleSilently("Thyroid Shield Toggle", g.isThyroidShield);
	}

	/// <summary>
	/// The value is set while persistent listeners are off, so the change is not reported back.
	/// Listeners added at runtime with AddListener are not muted.
	/// </summary>
	private void TurnToggleSilently(string toggleName, bool newValue) {
		Toggle toggle = GameObject.Find(toggleName).GetComponent<Toggle>();
		Mute(toggle.onValueChanged);
		toggle.isOn = newValue;
		// Every persistent listener comes back as RuntimeOnly, whatever state it had before.
		Unmute(toggle.onValueChanged);
	}

	/// <summary>
	/// The gender must be stored first, because UpdateStaffGender reads it from UserInfo when
	/// choosing models.
	/// </summary>
	public void UpdateGender(bool isMale) {
		user.updateGender(isMale);
		gearHandler.UpdateCharactar();
		staff.UpdateStaffGender();
	}

	public void InitMachine() {
		// Machine and bed are cleared before init.
		user.setMachine(null);
		user.setBed(null);
		machine.init(GameData.GetInstance().getPossibleRAO(), GameData.GetInstance().getPossibleCaud(), GameData.GetInstance().possibleSID);
	}

	/**
	 * Machine Updates 
	 */
	// Change the rotation of the XRay machine
	// must also update the image in Fluoroscopy
	public void setNeutralRAO() {
		// Each setter moves the machine first, then redraws using the current phase and all four
		// angles.
		machine.SetNeutralRAO();
		fluoroscopy.ChangeImage(user.getPhase(), machine.getLAO(), machine.getRAO(), machine.getCran(), machine.getCaud()); 
	}
	
	public void setRAO() {
		machine.SetRAO();
		fluoroscopy.ChangeImage(user.getPhase(), machine.getLAO(), machine.getRAO(), machine.getCran(), machine.getCaud()); 
	}

	public void setLAO() {
		machine.SetLAO();
		fluoroscopy.ChangeImage(user.getPhase(), machine.getLAO(), machine.getRAO(), machine.getCran(), machine.getCaud()); 
	}

	public void setNeutralCran() {
		machine.SetNeutralCran();
		fluoroscopy.ChangeImage(user.getPhase(), machine.getLAO(), machine.getRAO(), machine.getCran(), machine.getCaud()); 
	}
	
	public void setCran() {
		machine.SetCran();
		fluoroscopy.ChangeImage(user.getPhase(), machine.getLAO(), machine.getRAO(), machine.getCran(), machine.getCaud()); 
	}

	public void setCaud() {
		machine.SetCaud();
		fluoroscopy.ChangeImage(user.getPhase(), machine.getLAO(), machine.getRAO(), machine.getCran(), machine.getCaud()); 
	}

	public void SetSIDHigh() {
		machine.IncreaseSID();
	}
	public void SetSIDLow() {
		machine.DecreaseSID();
	}
	
	/*
	 * Source https://answers.unity.com/questions/766052/pausedelisten-ui-button-onvaluechanged.html
	 * Mutes an event within the UI
	 * In our case we need it to mute the Toggle buttons from alerting UIManager when it shouldn't
	 */
	public void Mute(UnityEventBase ev)
	{
		for (int i=0; i<ev.GetPersistentEventCount();i++)
		{
			ev.SetPersistentListenerState(i, UnityEventCallState.Off);
		}
	}

	/*
	 * Source https://answers.unity.com/questions/766052/pausedelisten-ui-button-onvaluechanged.html
	 * Turns an event from any listener to apply only at runt-time in the UI (unchangable at Editor)
	 */

	public void Unmute(UnityEventBase ev)
	{
		for (int i=0; i<ev.GetPersistentEventCount();i++)
		{
			ev.SetPersistentListenerState(i, UnityEventCallState.RuntimeOnly);
		}
	}

	/*
	 * RoadMapButton function
	 * It starts the playing of the roadmap video in fluoroscopy
	 * It increments the number of roadmaps used
	 */
	public void RoadMap() {
		fluoroscopy.ShowRMVideo();
		user.IncRoadmaps();
	}

	/*
	 * This is called when we need to alert UserInfo about what prompt is currently on display for the User
	 * This is (thsi method) called from the Prompts script
	 */
	public void updatePromps(string promptSelected) {
		user.updatePrompts(promptSelected);
	}

	/*
	 * Should be called whenever ct is safe to see new phase/new phases roadmap
	 * Called in FluoroImageHandler in order to get phase specific data and set it to FluoroImageHandler
	 */
	public void PrepareRoadMaps(int phase) {
		// Move' all data into the scene and set up the necessary object references
		if (phase <= user.getNumOfPhases()) {
			fluoroscopy.PrepareVideos(phase);
		}
	}

	/* Currently called via unity Monitor in the testing scene to swap out the loaded roadmaps*/
	public void EndPhase() {
		// Called (currently) after the user has finished the current fluoro phase (black box came up)
		// 1. Incroment phase
		user.endPhase();
		// 2. Re-init the roadmaps
		PrepareRoadMaps(user.getPhase());
		
		// 3. update the current image based on new random phase
		if (user.getPhase() <= user.getNumOfPhases()) {
			fluoroscopy.ChangeImage(user.getPhase(), machine.getLAO(), machine.getRAO(), machine.getCran(), machine.getCaud());
		}
	}

	public void RestartGame() {
		// Reset before reloading. After the reload, StaffSelectionRoom.Start finds its static list
		// destroyed and rebuilds it.
		user.reset();
		SceneManager.LoadScene("UI");
	}
}
