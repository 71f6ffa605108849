// Builds scene "UI" in code, as the Unity editor would have: just the objects, names, layers, colliders and links
// that the scripts look up or that their fields name, art as blank objects, and each button's, toggle's, dropdown's
// and slider's editor-set calls as persistent listeners.
using Assets.Scripts;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>A button held down, as the editor's EventTrigger wires it: a call on press and one on release.</summary>
public class HoldButton : MonoBehaviour
{
	/// <summary>
	/// Press and release are separate events so that a held action can start on one and stop on the
	/// other, as the bed controls use them: BedUp or BedDown on press, BedStop on release. Both
	/// fields start as empty events, so persistent listeners can be added without a null check.
	/// </summary>
	public UnityEvent onPress = new UnityEvent();
	public UnityEvent onRelease = new UnityEvent();
}

/// <summary>
/// Register names the layers and hands Build to the scene registry under "UI". Build then creates
/// every object of the scene in one pass, using the small helpers below. Objects it makes inactive
/// are turned on later by the listeners it wires.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Layer indices 8 to 11 serve twice: Register gives each its name, and Build puts the
	/// drag-and-drop holders and the floor on them. The drag handlers look layers up by those
	/// names, so each index, its name and the strings given to target_layer and floor_layer must
	/// change together.
	/// </summary>
	public const int AvatarLocationsLayer = 8;
	public const int TableShieldLocationsLayer = 9;
	public const int CeilingShieldLocationsLayer = 10;
	public const int FloorLayer = 11;

	// set from the command line: import the scenarios from the server, send the score to it
	public static bool importScenarios;
	/// <summary>
	/// Like importScenarios, this is copied into a component when Build runs, so it must be set
	/// before the scene is built; changing it later does not reach the scene already made.
	/// </summary>
	public static bool sendToDatabase;

	/// <summary>
	/// Public static readonly, so it is fixed once. Build passes it to the camera handler as the
	/// placement view, and any other reader sees the same value.
	/// </summary>
	public static readonly Vector3 PlacementCameraPosition = new Vector3(-0.5f, 8f, -6f);
	public static readonly Vector3 PlacementCameraRotation = new Vector3(51f, 0f, 0f);

	public static void Register()
	{
		// The names must be set before Build runs, because the drag handlers refer to these layers
		// by name ("AvatarLocations", "Floor" and so on), not by index.
		LayerMask.SetLayerName(AvatarLocationsLayer, "AvatarLocations");
		LayerMask.SetLayerName(TableShieldLocationsLayer, "TableShieldLocations");
		LayerMask.SetLayerName(CeilingShieldLocationsLayer, "CeilingShieldLocations");
		LayerMask.SetLayerName(FloorLayer, "Floor");
		// Only the method is passed here; nothing is created until the registry calls Build for
		// the scene "UI".
		SceneManager.RegisterScene("UI", Build);
	}

	#region building blocks

	// the scene load wakes the objects once the scene is whole
	static GameObject Obj(string name, Transform parent, bool active = true)
	{
		// Passing false to SetParent keeps the local position, rotation and scale the object has
		// now, so At can later set localPosition relative to the parent. A null parent leaves the
		// object at the scene root. An object made inactive stays off even when its parent is on;
		// one made active under an inactive parent is still hidden until that parent is turned on.
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.SetParent(parent, false);
		}
		go.SetActive(active);
		return go;
	}

	static GameObject Obj(string name, GameObject parent, bool active = true)
	{
		// A GameObject overload so that callers can pass the parent object directly; it must not
		// be null, because its transform is read.
		return Obj(name, parent.transform, active);
	}

	static GameObject At(GameObject go, float x, float y, float z)
	{
		// Sets the local position, so the numbers are relative to the parent. For example, Spawn
		// at (0, 0, -1.5) under the staff room at x = 10 sits at world (10, 0, -1.5).
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static Text Label(string name, GameObject parent, string text, bool active = true)
	{
		// The Text is added on a new child object, not on the parent itself. Callers keep the
		// returned component to fill in its text at run time.
		Text label = Obj(name, parent, active).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static Button Btn(string name, GameObject parent, string label, bool active = true)
	{
		// The Image is added before the Button so that the button has a graphic on the same
		// object. Its caption is a child called "Text".
		GameObject go = Obj(name, parent, active);
		go.AddComponent<Image>();
		Button button = go.AddComponent<Button>();
		Label("Text", go, label);
		return button;
	}

	static Toggle Tgl(string name, GameObject parent, string label, ToggleGroup group = null, bool isOn = false)
	{
		GameObject go = Obj(name, parent);
		// With a null group the toggle switches on its own. With a group, only one toggle of that
		// group stays on at a time.
		Toggle toggle = go.AddComponent<Toggle>();
		toggle.group = group;
		// The initial state is set without notifying, so no listener runs while the scene is
		// built. Listeners are also only added after this helper returns.
		toggle.SetIsOnWithoutNotify(isOn);
		Label("Label", go, label);
		return toggle;
	}

	static Dropdown Drop(string name, GameObject parent)
	{
		GameObject go = Obj(name, parent);
		Dropdown dropdown = go.AddComponent<Dropdown>();
		// The caption child starts empty; the dropdown's options and text are filled in elsewhere.
		Label("Label", go, "");
		return dropdown;
	}

	static Slider Sld(string name, GameObject parent, float min = 0f, float max = 1f, float value = 0f)
	{
		Slider slider = Obj(name, parent).AddComponent<Slider>();
		// The range is set before the value because a slider clamps its value to min..max. For
		// example, with a range of 0 to 25, setting the value to 20 first would clamp it to the
		// default maximum of 1.
		slider.minValue = min;
		slider.maxValue = max;
		// Set without notifying, for the same reason as the toggles: building the scene must not
		// fire the slider's listeners.
		slider.SetValueWithoutNotify(value);
		return slider;
	}

	static HoldButton Hold(string name, GameObject parent, string label)
	{
		Button button = Btn(name, parent, label);
		// The HoldButton sits on the same object as a full Button (image, caption), so it looks
		// like the other buttons. The press and release calls go on its own events, not on
		// onClick.
		return button.gameObject.AddComponent<HoldButton>();
	}

	static SuccessIndicator Indicator(string name, GameObject parent)
	{
		GameObject go = Obj(name, parent);
		SuccessIndicator indicator = go.AddComponent<SuccessIndicator>();
		// Both icons start inactive; which one gets shown is left to SuccessIndicator.
		indicator.VIcon = Obj("V", go, false);
		indicator.XIcon = Obj("X", go, false);
		return indicator;
	}

	static void OnClick(Button button, UnityAction call)
	{
		// A persistent listener is stored on the event, like one set in the inspector. Persistent
		// listeners run in the order they are added, and the button sequences in Build rely on
		// that order.
		button.onClick.AddPersistentListener(call);
	}

	static void OnClick<T>(Button button, UnityAction<T> call, T argument)
	{
		// The argument is fixed when the listener is added. For example, OnClick<bool>(maleButton,
		// UpdateGender, true) calls UpdateGender(true) on every click.
		button.onClick.AddPersistentListener(call, argument);
	}

	static void Shows(Button button, GameObject screen, bool isShown)
	{
		// SetActive is the target and isShown the fixed argument. Pairing Shows(b, a, false) with
		// Shows(b, c, true) on one button makes it go from screen a to screen c.
		button.onClick.AddPersistentListener<bool>(screen.SetActive, isShown);
	}

	static void OnChange(Toggle toggle, UnityAction call)
	{
		// The toggle's new bool is not passed on; the call takes no argument, so it runs on every
		// change, both when the toggle turns on and when it turns off.
		toggle.onValueChanged.AddPersistentListener(call);
	}

	static void OnChange<T>(Toggle toggle, UnityAction<T> call, T argument)
	{
		// The fixed argument replaces the toggle's own bool. For example, SetSid gets 25 each time
		// the Low toggle changes, whether it turned on or off.
		toggle.onValueChanged.AddPersistentListener(call, argument);
	}

	// a person: the Gear component with its 22 parts, the way the gear selection, the room staff and the avatar are made
	static Gear Body(string name, Transform parent)
	{
		// The body has one "Standard" material. Each part gets its own copy through new
		// Material(skin), so tinting one part does not change the others.
		GameObject go = Obj(name, parent);
		Material skin = new Material(Shader.Find("Standard"));
		go.AddComponent<MeshRenderer>().material = skin;
		Gear gear = go.AddComponent<Gear>();
		GameObject Part(string part, bool shown)
		{
			GameObject p = Obj(part, go, shown);
			p.AddComponent<MeshRenderer>().material = new Material(skin);
			return p;
		}
		// The 16 parts from here down to SunGlasses start hidden and are the ones the gear toggles
		// in Build switch. Of the six after them, Hands, LegsNomral, Body, NormalCap and
		// NormalGlasses start shown and LegsForBoots hidden.
		gear.ProtectiveGloves = Part("ProtectiveGloves", false);
		gear.RubberGloves = Part("RubberGloves", false);
		gear.ThyroidShield = Part("ThyroidShield", false);
		gear.Skirt = Part("Skirt", false);
		gear.ProtectiveCap = Part("ProtectiveCap", false);
		gear.Helmet = Part("Helmet", false);
		gear.GasMask = Part("GasMask", false);
		gear.Boots = Part("Boots", false);
		gear.PersonalGeiger = Part("PersonalGeiger", false);
		gear.BigGeiger = Part("BigGeiger", false);
		gear.LeadApron = Part("LeadApron", false);
		gear.Hazmat = Part("Hazmat", false);
		gear.CookingApron = Part("CookingApron", false);
		gear.GonadShield = Part("GonadShield", false);
		gear.ProtectiveGlasses = Part("ProtectiveGlasses", false);
		gear.SunGlasses = Part("SunGlasses", false);
		gear.Hands = Part("Hands", true);
		gear.LegsNomral = Part("LegsNomral", true);
		gear.LegsForBoots = Part("LegsForBoots", false);
		gear.Body = Part("Body", true);
		gear.NormalCap = Part("NormalCap", true);
		gear.NormalGlasses = Part("NormalGlasses", true);
		return gear;
	}

	// a character of the gear selection: it becomes the avatar, which is dragged onto its locations
	static Transform Character(string name, Transform prefabs, Transform locationModel)
	{
		// Characters are built under the inactive Prefabs object, so they stay hidden until
		// something copies or moves them.
		Gear gear = Body(name, prefabs);
		GameObject go = gear.gameObject;
		go.AddComponent<Animator>();
		CreateLocations locations = go.AddComponent<CreateLocations>();
		locations.LocationModel = locationModel;
		locations.LocationName = "AvatarLocation";
		// Location creation and dragging start disabled; they must be turned on elsewhere before
		// the avatar can be placed.
		locations.enabled = false;
		EntityDragHandler drag = go.AddComponent<EntityDragHandler>();
		// Must match the layer name set in Register for AvatarLocationsLayer, and floor_layer the
		// one set for FloorLayer.
		drag.target_layer = "AvatarLocations";
		drag.floor_layer = "Floor";
		// The top of the floor collider built in Build is at y = 0, so a dragged avatar kept at
		// Y_target 0 stands on the floor.
		drag.Y_target = 0f;
		drag.enabled = false;
		go.AddComponent<UpdateEntityLocation>();
		return go.transform;
	}

	// a member of the staff ring: Model (RotateStaff) / NamePosition (StaffName), and Canvas / CharacterName
	static Transform StaffModel(string name, Transform prefabs)
	{
		GameObject go = Obj(name, prefabs);
		GameObject model = Obj("Model", go);
		model.AddComponent<MeshRenderer>();
		model.AddComponent<RotateStaff>();
		// Sits 2 units above the model's origin and moves with it, because it is a child of Model,
		// which carries RotateStaff.
		At(Obj("NamePosition", model), 0f, 2f, 0f).AddComponent<StaffName>();
		GameObject canvas = Obj("Canvas", go);
		// The caption text is left empty and filled in at run time.
		Label("CharacterName", canvas, "");
		return go.transform;
	}

	static GameObject ScreenObj(string name, GameObject canvas)
	{
		// Every screen starts inactive; the buttons' Shows listeners turn screens on and off as
		// the player moves through them.
		GameObject screen = Obj(name, canvas, false);
		// Adding a RectTransform replaces the object's plain Transform, so the screen can be laid
		// out like a UI element. Constraint reads this component back with GetComponent.
		screen.AddComponent<RectTransform>();
		return screen;
	}

	static GameObject Warning(string name, GameObject screen)
	{
		GameObject warning = Obj(name, screen);
		// The warning text starts empty, like the constraint's message set in Constraint.
		Label("Text", warning, "");
		return warning;
	}

	static T Constraint<T>(Button next, GameObject current, GameObject following, GameObject warning, Button back) where T : ButtonConstraint
	{
		// The constraint is put on the Next button's own object. Both screens must already carry a
		// RectTransform (ScreenObj adds one), or currentScreen and nextScreen end up null.
		T constraint = next.gameObject.AddComponent<T>();
		constraint.currentScreen = current.GetComponent<RectTransform>();
		constraint.nextScreen = following.GetComponent<RectTransform>();
		constraint.warningObject = warning;
		constraint.backButton = back;
		constraint.message = "";
		return constraint;
	}

	#endregion

	public static void Build()
	{
		// the objects that are not in the scene but instantiated from: prefabs
		GameObject prefabs = Obj("Prefabs", (Transform)null, false);

		// A template for the drag-and-drop markers. Its SphereCollider of radius 0.15 gives each
		// marker a small area to hit; every CreateLocations below uses it as its LocationModel.
		GameObject location = Obj("Location", prefabs);
		location.AddComponent<MeshRenderer>();
		location.AddComponent<SphereCollider>().radius = 0.15f;

		// cameras
		GameObject mainCamera = Obj("Main Camera", (Transform)null);
		// The "MainCamera" tag is what makes Camera.main find this camera. It is also the camera
		// the camera handler moves between the rooms.
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		GameObject staffCamera = Obj("StaffSelectionCamera", (Transform)null);
		// The same position as cameraHandler.staffPosition, in front of the staff room at x = 10,
		// so the two views line up.
		staffCamera.transform.position = new Vector3(10f, 1.5f, -6f);
		staffCamera.AddComponent<Camera>();
		staffCamera.AddComponent<FlipCam>();

		// the scenario server's data at start
		GameObject gameData = Obj("Game Data", (Transform)null);
		// Lives at the scene root and stays active, unlike the UIManager tree, so it is awake from
		// the scene's start.
		gameData.AddComponent<InitializeGameData>();

		// the start menu
		GameObject startMenu = Obj("Start Menu", (Transform)null);
		startMenu.AddComponent<RectTransform>();
		startMenu.AddComponent<ScreenAdjuster>();
		ScenarioImporter importer = startMenu.AddComponent<ScenarioImporter>();
		// The static flag is copied here once, when Build runs.
		importer.importScenarios = importScenarios;
		importer.animator = startMenu.AddComponent<Animator>();
		// the start menu's backdrop holds its screens and goes when the game starts
		importer.blackBackground = Obj("Black Background", startMenu);
		// Starts hidden, and so does the scenario selection screen unless importScenarios is set.
		// The Start button sits beside both under the same backdrop.
		importer.welcomeScreen = Obj("Welcome Screen", importer.blackBackground, false);
		Label("Welcome Title", importer.welcomeScreen, "Radiation protection in the angiography room");
		importer.startButton = Btn("Start Button", importer.blackBackground, "Start");
		// on under the welcome screen while the scenarios are imported, so that their buttons can be labelled
		importer.scenarioSelectionScreen = Obj("Scenario Selection Screen", importer.blackBackground, importScenarios);
		GameObject grid = Obj("Scenarios Grid", importer.scenarioSelectionScreen);
		grid.AddComponent<GridLayoutGroup>();
		grid.AddComponent<PicturesFitter>();
		importer.scenariosGrid = grid.transform;
		// Serves as a template inside the grid, one per scenario.
		importer.scenarioButton = Btn("Scenario Button", grid, "Scenario");
		importer.scenarioButton.gameObject.AddComponent<ButtonAdjuster>();

		GameObject errorGO = Obj("Error PopUp", startMenu, false);
		errorGO.AddComponent<RectTransform>();
		ErrorPopUp errorPopUp = errorGO.AddComponent<ErrorPopUp>();
		errorPopUp.messageIndicator = Label("Error Message", errorGO, "");
		// Both buttons are created here; what they do is left to ErrorPopUp, since no listener is
		// added to them.
		errorPopUp.primaryButton = Btn("Continue Button", errorGO, "Continue");
		errorPopUp.cancelButton = Btn("Cancel Button", errorGO, "Cancel");
		importer.errorPopUp = errorPopUp;

		GameObject loadingGO = Obj("Loading PopUp", startMenu, false);
		loadingGO.AddComponent<RectTransform>();
		LoadingPopUp loading = loadingGO.AddComponent<LoadingPopUp>();
		loading.titleIndicator = Label("Loading Title", loadingGO, "");
		loading.percentageIndicator = Label("Loading Percentage", loadingGO, "");
		// A slider from 0 to 1 at 0, used as a progress bar.
		loading.progress = Sld("Loading Progress", loadingGO);
		Obj("Spinner", loadingGO).AddComponent<Rotator>();
		importer.loadingPopup = loading;

		// the game: rooms and screens, off until the game starts
		GameObject uiManagerGO = Obj("UIManager", (Transform)null, false);
		// The whole game tree hangs under this inactive object, so none of its components wake up
		// before the importer turns it on.
		importer.uiManager = uiManagerGO;
		UIManager uiManager = uiManagerGO.AddComponent<UIManager>();
		CameraHandler cameraHandler = uiManagerGO.AddComponent<CameraHandler>();
		cameraHandler.mainCamera = mainCamera.transform;
		// Each view's x position matches the room it looks at: 20 for the gender models, 10 for
		// the staff ring, 30 for the gear room. Moving a room means moving its camera position
		// with it.
		cameraHandler.avatarPosition = new Vector3(20f, 1.5f, -4f);
		cameraHandler.avatarRotation = Vector3.zero;
		cameraHandler.staffPosition = new Vector3(10f, 1.5f, -6f);
		cameraHandler.staffRotation = Vector3.zero;
		cameraHandler.gearPosition = new Vector3(30f, 1.2f, -3f);
		cameraHandler.gearRotation = Vector3.zero;
		cameraHandler.placementPosition = PlacementCameraPosition;
		cameraHandler.placementRotation = PlacementCameraRotation;
		cameraHandler.gameplayPosition = new Vector3(-3f, 2f, -3f);
		cameraHandler.gameplayRotation = new Vector3(20f, 45f, 0f);
		PhaseController phaseController = uiManagerGO.AddComponent<PhaseController>();

		// gender: the two models
		GameObject genderModels = At(Obj("Gender Models", uiManagerGO), 20f, 0f, 0f);
		// The two models sit 0.5 on either side of the group's centre, at world x 19.5 and 20.5.
		Transform maleAvatar = At(Obj("Male Avatar", genderModels), -0.5f, 0f, 0f).transform;
		Transform femaleAvatar = At(Obj("Female Avatar", genderModels), 0.5f, 0f, 0f).transform;

		// staff ring
		GameObject staffRoom = At(Obj("Staff Selection Room", uiManagerGO), 10f, 0f, 0f);
		StaffSelectionRoom staff = staffRoom.AddComponent<StaffSelectionRoom>();
		// LookAt is 10 units in front (z = -10) and Spawn 1.5 in front of the ring's centre.
		staff.rotate_around = Obj("RotateAround", staffRoom).transform;
		staff.look_at = At(Obj("LookAt", staffRoom), 0f, 0f, -10f).transform;
		staff.spawn = At(Obj("Spawn", staffRoom), 0f, 0f, -1.5f).transform;
		// The six staff models are templates under Prefabs, each with a Model and a
		// Canvas/CharacterName child.
		staff.MaleNurseModel = StaffModel("Male Nurse", prefabs.transform);
		staff.MaleTechnicianModel = StaffModel("Male Technician", prefabs.transform);
		staff.MaleSurgeonModel = StaffModel("Male Surgeon", prefabs.transform);
		staff.FemaleNurseModel = StaffModel("Female Nurse", prefabs.transform);
		staff.FemaleTechnicianModel = StaffModel("Female Technician", prefabs.transform);
		staff.FemaleSurgeonModel = StaffModel("Female Surgeon", prefabs.transform);

		// gear selection: the character
		GameObject gearRoom = At(Obj("Gear Selection", uiManagerGO), 30f, 0f, 0f);
		GearHandler gearHandler = gearRoom.AddComponent<GearHandler>();
		gearHandler.spawn = Obj("Spawn", gearRoom).transform;
		gearHandler.look_at = At(Obj("LookAt", gearRoom), 0f, 0f, -3f).transform;
		Transform locationModel = location.transform;
		// Each role has its own gear character: six under Prefabs, with a seventh, the Default
		// Model, made for the operation room. All seven share the same location marker template.
		gearHandler.MaleNurse = Character("Male Nurse Gear", prefabs.transform, locationModel);
		gearHandler.MaleTech = Character("Male Technician Gear", prefabs.transform, locationModel);
		gearHandler.MaleSuregon = Character("Male Surgeon Gear", prefabs.transform, locationModel);
		gearHandler.FemaleNurse = Character("Female Nurse Gear", prefabs.transform, locationModel);
		gearHandler.FemaleTech = Character("Female Technician Gear", prefabs.transform, locationModel);
		gearHandler.FemaleSurgeon = Character("Female Surgeon Gear", prefabs.transform, locationModel);
		// Lets the staff room reach the gear room directly.
		staff.gearHandlerGO = gearRoom;

		// the operating room
		GameObject room = Obj("OperationRoom", uiManagerGO);
		OperationRoom operationRoom = room.AddComponent<OperationRoom>();
		operationRoom.DefaultModel = Character("Default Model", prefabs.transform, locationModel);
		// The operation room gets the whole gear room, not one character, so it can look up the
		// chosen model there.
		operationRoom.GearSelectionModels = gearRoom.transform;
		GameObject floor = Obj("Floor", room);
		floor.layer = FloorLayer;
		BoxCollider floorCollider = floor.AddComponent<BoxCollider>();
		// A slab 0.1 thick whose centre is at y = -0.05, so it spans -0.1 to 0 and its top face is
		// exactly y = 0, the height the avatar drag keeps.
		floorCollider.center = new Vector3(0f, -0.05f, 0f);
		floorCollider.size = new Vector3(20f, 0.1f, 20f);

		GameObject bedGO = At(Obj("Bed", room), 0f, 0.8f, 0f);
		// Rotated -90° about x and raised 0.8 above the floor.
		bedGO.transform.localEulerAngles = new Vector3(-90f, 0f, 0f);
		bedGO.AddComponent<MeshRenderer>();
		BedControl bed = bedGO.AddComponent<BedControl>();
		operationRoom.Bed = bedGO.transform;

		GameObject machineGO = At(Obj("C-Arm", room), 0.3f, 0f, 0f);
		MachineControl machine = machineGO.AddComponent<MachineControl>();
		machine.armbase = Obj("ArmBase", machineGO).transform;
		// A chain of three transforms, ArmBase > CArm > Plate, so rotating a parent carries its
		// children. The plate sits 1 unit along the C-arm's local z.
		machine.carm = Obj("CArm", machine.armbase).transform;
		machine.plate = At(Obj("Plate", machine.carm), 0f, 0f, 1f).transform;

		// The room staff are built with Body, so they carry a Gear component and parts but no drag
		// or location components.
		operationRoom.RoomNurse = Body("RoomNurse", room.transform).transform;
		operationRoom.RoomTechnician = Body("RoomTechnician", room.transform).transform;
		operationRoom.RoomSurgeon = Body("RoomSurgeon", room.transform).transform;
		operationRoom.RoomAnesthesiologist = At(Body("RoomAnesthesiologist", room.transform).gameObject, 0.2f, 0f, -3.2f).transform;

		GameObject dragNDrop = Obj("DragNDropLocations", room);
		// The holders start inactive and sit on the layers the drag handlers aim at. Their object
		// names match the layer names set in Register.
		Obj("AvatarLocations", dragNDrop, false).layer = AvatarLocationsLayer;
		Obj("TableShieldLocations", dragNDrop, false).layer = TableShieldLocationsLayer;
		Obj("CeilingShieldLocations", dragNDrop, false).layer = CeilingShieldLocationsLayer;

		GameObject tableShield = At(Obj("TableShield", room), 1.5f, 0.051f, -3f);
		GameObject ceilingShield = At(Obj("CeilingShield", room), 1.5f, 1.5513f, 2.5f);
		// Both shields get the same set of components. Their object names feed the name strings,
		// so renaming "TableShield" or "CeilingShield" would break the layer match.
		foreach (GameObject shield in new GameObject[] { tableShield, ceilingShield })
		{
			shield.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
			shield.AddComponent<GlowEffect>().enabled = false;
			CreateLocations shieldLocations = shield.AddComponent<CreateLocations>();
			shieldLocations.LocationModel = locationModel;
			// Yields "TableShieldLocation" and "CeilingShieldLocation".
			shieldLocations.LocationName = shield.name + "Location";
			EntityDragHandler drag = shield.AddComponent<EntityDragHandler>();
			// Yields "TableShieldLocations" and "CeilingShieldLocations", the names Register gives
			// layers 9 and 10.
			drag.target_layer = shield.name + "Locations";
			drag.floor_layer = "Floor";
			drag.enabled = false;
			shield.AddComponent<UpdateEntityLocation>();
		}
		CeilingShieldHeightAdjuster heightAdjuster = ceilingShield.AddComponent<CeilingShieldHeightAdjuster>();
		// Three nested joints under the ceiling shield, each one a child of the previous one.
		heightAdjuster.joint1 = Obj("Joint1", ceilingShield).transform;
		heightAdjuster.joint2 = Obj("Joint2", heightAdjuster.joint1).transform;
		heightAdjuster.joint3 = Obj("Joint3", heightAdjuster.joint2).transform;
		Obj("Debug Marker", room).AddComponent<DebugEmptyObject>();

		// fluoroscopy
		GameObject fluoroGO = Obj("Fluoroscopy", uiManagerGO);
		Fluoroscopy fluoroscopy = fluoroGO.AddComponent<Fluoroscopy>();
		FluoroImageHandler fluoroImages = fluoroGO.AddComponent<FluoroImageHandler>();
		// 512 by 512 with a depth of 0, that is, no depth buffer.
		fluoroImages.gameplayTexture = new RenderTexture(512, 512, 0);
		GameObject fluoroCamera = At(Obj("Fluoro Camera", fluoroGO), 0f, 0f, -10f);
		// The shader is looked up by name; the Quality toggles later find this Pixelator again
		// through GetComponent.
		fluoroCamera.AddComponent<Pixelator>().pixelatorMaterial = new Material(Shader.Find("Pixelator"));
		fluoroscopy.fluoroscopyCamera = fluoroCamera.transform;
		fluoroscopy.fluoroscopyCanvas = Obj("Fluoro Canvas", fluoroGO).transform;

		GameObject lights = Obj("Lights", room);
		DimWhenRoadmapping dim = lights.AddComponent<DimWhenRoadmapping>();
		dim.fluoro = fluoroImages;
		// The ceiling and room lights are in one array; the screen light is kept in its own field
		// apart from them.
		dim.affectedLights = new Light[] { Obj("Ceiling Light", lights).AddComponent<Light>(), Obj("Room Light", lights).AddComponent<Light>() };
		dim.screenLight = Obj("Screen Light", lights).AddComponent<Light>();

		uiManager.machineGO = machineGO;
		uiManager.fluoroscopyGO = fluoroGO;
		uiManager.staffGO = staffRoom;
		uiManager.gearHandlerGO = gearRoom;

		// the screens
		GameObject canvas = Obj("Canvas", uiManagerGO);
		// The nine screens are created together so that buttons wired further down can name any of
		// them, including screens they come before.
		GameObject genderScreen = ScreenObj("Avatar Selection Screen", canvas);
		GameObject staffScreen = ScreenObj("Staff Selection Screen", canvas);
		GameObject gearScreen = ScreenObj("Gear Selection Screen", canvas);
		GameObject avatarScreen = ScreenObj("Avatar Placement Screen", canvas);
		GameObject shieldScreen = ScreenObj("Shield Placement Screen", canvas);
		GameObject instructionScreen = ScreenObj("Phase Instruction Screen", canvas);
		GameObject gameplayScreen = ScreenObj("Gameplay Screen", canvas);
		GameObject procedureScreen = ScreenObj("Procedure Screen", canvas);
		GameObject resultsScreen = ScreenObj("Results Screen", canvas);
		importer.avatarSelectionScreen = genderScreen;
		operationRoom.AvatarPlacementScreen = avatarScreen;
		operationRoom.ShieldPlacementScreen = shieldScreen;
		operationRoom.PhaseInstructionScreen = instructionScreen;

		// gender
		AvatarAnimator avatarAnimator = genderScreen.AddComponent<AvatarAnimator>();
		avatarAnimator.maleAvatar = maleAvatar;
		avatarAnimator.femaleAvatar = femaleAvatar;
		// Both buttons call the same method, with true for male and false for female.
		OnClick<bool>(Btn("Male Button", genderScreen, "Male"), uiManager.UpdateGender, true);
		OnClick<bool>(Btn("Female Button", genderScreen, "Female"), uiManager.UpdateGender, false);
		Button genderNext = Btn("Gender Next Button", genderScreen, "Next");
		// Listeners run in the order added, so the gender screen is hidden, then the staff screen
		// shown, then the camera moved.
		Shows(genderNext, genderScreen, false);
		Shows(genderNext, staffScreen, true);
		OnClick(genderNext, cameraHandler.MoveToStaff);

		// staff role
		Label("Staff Title", staffScreen, "Swipe to choose your role");
		Button staffNext = Btn("Staff Next Button", staffScreen, "Next");
		// On Next, UpdateStaff runs first, then the gear screen is shown and the gear is reset,
		// the character is set to its T-pose and the camera moves. No Shows listener hides the
		// staff screen here.
		OnClick(staffNext, staff.UpdateStaff);
		Shows(staffNext, gearScreen, true);
		OnClick(staffNext, uiManager.ResetGearSelection);
		OnClick(staffNext, gearHandler.changeToTpose);
		OnClick(staffNext, cameraHandler.MoveToGear);
		Button staffBack = Btn("Staff Back Button", staffScreen, "Back");
		Shows(staffBack, staffScreen, false);
		Shows(staffBack, genderScreen, true);
		OnClick(staffBack, cameraHandler.MoveToAvatar);
		// The constraint's return value is not kept; the component lives on staffNext's object.
		Constraint<AvatarSelectionButtonConstraint>(staffNext, staffScreen, gearScreen, Warning("Staff Warning", staffScreen), staffBack);

		// gear
		GameObject achievementGO = Obj("Achievement", gearScreen);
		achievementGO.AddComponent<RectTransform>();
		// The CanvasGroup's alpha of 0 hides the achievement until it is faded in. The curve below
		// goes linearly from 0 to 1 over one unit of time.
		achievementGO.AddComponent<CanvasGroup>().alpha = 0f;
		Label("Achievement Text", achievementGO, "Achievement: ready for anything!");
		Achievement achievement = achievementGO.AddComponent<Achievement>();
		achievement.curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		void GearToggle(string name, UnityAction toggleGear)
		{
			// The caption drops " Toggle" from the name: "Protective Gloves Toggle" shows
			// "Protective Gloves".
			Toggle toggle = Tgl(name, gearScreen, name.Replace(" Toggle", ""));
			// On each change, the gear part is switched first, then UpdateGear runs, then the
			// achievement pop-up.
			OnChange(toggle, toggleGear);
			OnChange(toggle, uiManager.UpdateGear);
			OnChange(toggle, achievement.PopUp);
		}
		// The 16 toggles match the 16 optional gear parts made in Body, from ProtectiveGloves to
		// SunGlasses.
		GearToggle("Protective Gloves Toggle", gearHandler.toggleProtectiveGloves);
		GearToggle("Rubber Gloves Toggle", gearHandler.toggleRubberGloves);
		GearToggle("Thyroid Shield Toggle", gearHandler.toggleThyroidShield);
		GearToggle("Skirt Toggle", gearHandler.toggleSkirt);
		GearToggle("Protective Cap Toggle", gearHandler.toggleProtectiveCap);
		GearToggle("Helmet Toggle", gearHandler.toggleHelmet);
		GearToggle("Gas Mask Toggle", gearHandler.toggleGasMask);
		GearToggle("Boots Toggle", gearHandler.toggleBoots);
		GearToggle("Personnal Geiger Counter Toggle", gearHandler.togglePersonalGeiger);
		GearToggle("Big Geiger Counter Toggle", gearHandler.toggleBigGeiger);
		GearToggle("Protective Vest Toggle", gearHandler.toggleLeadApron);
		GearToggle("Hazmat Suit Toggle", gearHandler.toggleHazmatSuit);
		GearToggle("Cooking Apron Toggle", gearHandler.toggleCookingApron);
		GearToggle("Gonad Shield Toggle", gearHandler.toggleGonadShield);
		GearToggle("Protective Glasses Toggle", gearHandler.toggleProtectiveGlasses);
		GearToggle("Sunglasses Toggle", gearHandler.toggleSunglasses);
		Button gearDone = Btn("Gear Done Button", gearScreen, "Done");
		OnClick(gearDone, gearHandler.changeToIdle);
		OnClick(gearDone, uiManager.DoneGear);
		// Done sets the character to idle, closes the gear choice and starts the operation room,
		// then updates the placement indicator and moves the camera. Only after that does it swap
		// the screens.
		OnClick(gearDone, operationRoom.realStart);
		OnClick(gearDone, uiManager.UpdateAvatarPlacementIndicator);
		OnClick(gearDone, cameraHandler.MoveToPlacement);
		Shows(gearDone, gearScreen, false);
		Shows(gearDone, avatarScreen, true);

		// avatar placement
		uiManager.avatarPlacementIndicator = Label("Avatar Placement Indicator", avatarScreen, "");
		Button avatarNext = Btn("Avatar Next Button", avatarScreen, "Next");
		OnClick(avatarNext, operationRoom.UpdateAvatarLocation);
		Button avatarBack = Btn("Avatar Back Button", avatarScreen, "Back");
		Shows(avatarBack, avatarScreen, false);
		Shows(avatarBack, gearScreen, true);
		OnClick(avatarBack, cameraHandler.MoveToGear);
		Constraint<AvatarPlacementButtonConstraint>(avatarNext, avatarScreen, shieldScreen, Warning("Avatar Warning", avatarScreen), avatarBack);

		// shield placement
		Slider heightSlider = Sld("Ceiling Shield Height Slider", shieldScreen, 0f, 1f, 0.5f);
		// A slider from 0 to 1 that starts at 0.5. Its float value is passed on to AdjustHeight on
		// each change.
		heightSlider.onValueChanged.AddPersistentListener(heightAdjuster.AdjustHeight);
		Button shieldNext = Btn("Shield Next Button", shieldScreen, "Next");
		// The shields' locations are read before the machine is set up, the road maps prepared
		// with the fixed argument 1, and the angle set to neutral.
		OnClick(shieldNext, operationRoom.UpdateShieldsLocations);
		OnClick(shieldNext, uiManager.InitMachine);
		OnClick<int>(shieldNext, uiManager.PrepareRoadMaps, 1);
		OnClick(shieldNext, uiManager.setNeutralRAO);
		Button shieldBack = Btn("Shield Back Button", shieldScreen, "Back");
		// Back first calls returnFromTablePlacement, then swaps the screens.
		OnClick(shieldBack, operationRoom.returnFromTablePlacement);
		Shows(shieldBack, shieldScreen, false);
		Shows(shieldBack, avatarScreen, true);
		Constraint<ShieldPlacementButtonConstraint>(shieldNext, shieldScreen, instructionScreen, Warning("Shield Warning", shieldScreen), shieldBack);

		// phase instruction
		phaseController.instructionScreen = instructionScreen;
		phaseController.gameplayScreen = gameplayScreen;
		phaseController.procedureScreen = procedureScreen;
		phaseController.resultsScreen = resultsScreen;
		phaseController.phaseTitle = Label("Phase Title", instructionScreen, "");
		phaseController.phaseInstruction = Label("Phase Instruction", instructionScreen, "");
		Button startPhase = Btn("Start Phase Button", instructionScreen, "Start");
		Shows(startPhase, instructionScreen, false);
		Shows(startPhase, gameplayScreen, true);
		OnClick(startPhase, cameraHandler.MoveToGamePlay);
		// Created inactive and handed to the phase controller as a GameObject, which decides when
		// to show it.
		Button backToVideo = Btn("Back To Video Button", instructionScreen, "Back to video", false);
		phaseController.backToVideoButton = backToVideo.gameObject;

		// procedure video
		ProcedureVideoHandler videoHandler = procedureScreen.AddComponent<ProcedureVideoHandler>();
		// The same 512 by 512 size without depth as the fluoroscopy texture.
		videoHandler.procedureTexture = new RenderTexture(512, 512, 0);
		videoHandler.slider = Sld("Procedure Slider", procedureScreen);
		videoHandler.videoScreen = Obj("Procedure Video Screen", procedureScreen, false);
		phaseController.videoHandler = videoHandler;
		// Going back to the video hides the instruction screen, shows the procedure screen and
		// then starts the video.
		Shows(backToVideo, instructionScreen, false);
		Shows(backToVideo, procedureScreen, true);
		OnClick(backToVideo, videoHandler.PlayProcedureVideo);

		// gameplay
		PhaseGameplay gameplay = gameplayScreen.AddComponent<PhaseGameplay>();
		gameplayScreen.AddComponent<MenuInput>();
		phaseController.gameplayTitle = Label("Gameplay Title", gameplayScreen, "");
		gameplay.fluoro = fluoroImages;
		gameplay.opRoom = operationRoom;

		GameObject monitor = Obj("Monitor", gameplayScreen);
		gameplay.blackScreen = Obj("Black Screen", monitor, false);
		// The text and the black screen start hidden; the C-arm Off button turns both on and hides
		// the monitor canvas.
		gameplay.shutDownText = Label("Shut Down Text", monitor, "C-arm is off", false).gameObject;
		gameplay.monitorCanvas = Obj("Monitor Canvas", monitor);
		fluoroImages.imagePlane = Obj("Fluoro Image", gameplay.monitorCanvas);
		fluoroImages.imagePlane.AddComponent<Image>();
		fluoroImages.videoPlane = Obj("Video Plane", gameplay.monitorCanvas, false);
		// Four sliders each on the main and the secondary monitor, one per side.
		fluoroscopy.upperPanel = Sld("Upper Panel", gameplay.monitorCanvas);
		fluoroscopy.lowerPanel = Sld("Lower Panel", gameplay.monitorCanvas);
		fluoroscopy.leftPanel = Sld("Left Panel", gameplay.monitorCanvas);
		fluoroscopy.rightPanel = Sld("Right Panel", gameplay.monitorCanvas);
		GameObject secondary = Obj("Secondary Monitor", monitor);
		fluoroscopy.secondaryUpperPanel = Sld("Secondary Upper Panel", secondary);
		fluoroscopy.secondaryLowerPanel = Sld("Secondary Lower Panel", secondary);
		fluoroscopy.secondaryLeftPanel = Sld("Secondary Left Panel", secondary);
		fluoroscopy.secondaryRightPanel = Sld("Secondary Right Panel", secondary);

		// the properties: each a child of the container, reset by PhaseGameplay.ResetAll
		GameObject properties = Obj("Properties", gameplayScreen);
		gameplay.propertiesContainer = properties.transform;
		ToggleGroup AngleGroup(string name, string neutralName, string angleName, UnityAction neutral, UnityAction angle)
		{
			GameObject go = Obj(name, properties);
			ToggleGroup group = go.AddComponent<ToggleGroup>();
			// Each group has a neutral toggle, captioned "0" and on at the start, and an angle
			// toggle, off. Both LAO and RAO use setNeutralRAO as their neutral call, and both CRAN
			// and CAUD use setNeutralCran.
			OnChange(Tgl(neutralName, go, "0", group, true), neutral);
			OnChange(Tgl(angleName, go, "", group), angle);
			return group;
		}
		gameplay.lao = AngleGroup("LAO", "LAO Neutral Toggle", "LAO Toggle", uiManager.setNeutralRAO, uiManager.setLAO);
		gameplay.rao = AngleGroup("RAO", "RAO Neutral Toggle", "RAO Toggle", uiManager.setNeutralRAO, uiManager.setRAO);
		gameplay.cran = AngleGroup("CRAN", "CRAN Neutral Toggle", "CRAN Toggle", uiManager.setNeutralCran, uiManager.setCran);
		gameplay.caud = AngleGroup("CAUD", "CAUD Neutral Toggle", "CAUD Toggle", uiManager.setNeutralCran, uiManager.setCaud);

		GameObject sidGO = Obj("SID", properties);
		ToggleGroup sidGroup = sidGO.AddComponent<ToggleGroup>();
		// High starts on. Each toggle passes its own fixed value to SetSid (0 for High, 25 for
		// Low) instead of the toggle state.
		Toggle sidHigh = Tgl("SID High Toggle", sidGO, "High", sidGroup, true);
		OnChange(sidHigh, uiManager.SetSIDHigh);
		OnChange<float>(sidHigh, fluoroscopy.SetSid, 0f);
		Toggle sidLow = Tgl("SID Low Toggle", sidGO, "Low", sidGroup);
		OnChange(sidLow, uiManager.SetSIDLow);
		OnChange<float>(sidLow, fluoroscopy.SetSid, 25f);

		GameObject qualityGO = Obj("Quality", properties);
		ToggleGroup qualityGroup = qualityGO.AddComponent<ToggleGroup>();
		Pixelator pixelator = fluoroCamera.GetComponent<Pixelator>();
		// High passes 1 and Low passes 0 to SetPixelsDensity, on every change of either toggle.
		OnChange<float>(Tgl("Quality High Toggle", qualityGO, "High", qualityGroup, true), pixelator.SetPixelsDensity, 1f);
		OnChange<float>(Tgl("Quality Low Toggle", qualityGO, "Low", qualityGroup), pixelator.SetPixelsDensity, 0f);

		GameObject collimationGO = Obj("Collimation", properties);
		CollimationHandler collimation = collimationGO.AddComponent<CollimationHandler>();
		collimation.fluoroscopy = fluoroscopy;
		collimation.incCollimationButton = Btn("Collimation Plus Button", collimationGO, "+");
		collimation.decCollimationButton = Btn("Collimation Minus Button", collimationGO, "-");
		gameplay.collimationProperty = collimation;

		GameObject collimationListGO = Obj("Collimation List", properties);
		// The dropdown component is added and its fluoroscopy link set in one chain; no listener
		// is wired here.
		Drop("Collimation Dropdown", collimationListGO).gameObject.AddComponent<CollimationDropdown>().fluoroscopy = fluoroscopy;

		GameObject zoomGO = Obj("Zoom", properties);
		Drop("Zoom Dropdown", zoomGO).gameObject.AddComponent<ZoomDropdown>().fluoroscopy = fluoroscopy;

		GameObject bedControls = Obj("Bed Controls", properties);
		HoldButton bedUp = Hold("Bed Up Button", bedControls, "Up");
		// While held, the bed moves up or down; on release it stops.
		bedUp.onPress.AddPersistentListener(bed.BedUp);
		bedUp.onRelease.AddPersistentListener(bed.BedStop);
		HoldButton bedDown = Hold("Bed Down Button", bedControls, "Down");
		bedDown.onPress.AddPersistentListener(bed.BedDown);
		bedDown.onRelease.AddPersistentListener(bed.BedStop);

		GameObject menuControls = Obj("Arm Controls", properties);
		// Finds the MenuInput added to the gameplay screen earlier; it is not created a second
		// time.
		MenuInput menuInput = gameplayScreen.GetComponent<MenuInput>();
		HoldButton resetArm = Hold("Reset Arm Button", menuControls, "Reset arm");
		resetArm.onPress.AddPersistentListener(menuInput.pressResetArm);
		resetArm.onRelease.AddPersistentListener(menuInput.unPressResetArm);

		// the C-arm's own buttons
		gameplay.roadmapButton = Btn("Roadmap Button", gameplayScreen, "Roadmap");
		OnClick(gameplay.roadmapButton, uiManager.RoadMap);
		gameplay.carmOffButton = Btn("C-arm Off Button", gameplayScreen, "C-arm off");
		// The three Shows listeners swap the monitor for the off state. No button here turns the
		// monitor back on.
		Shows(gameplay.carmOffButton, gameplay.blackScreen, true);
		Shows(gameplay.carmOffButton, gameplay.shutDownText, true);
		Shows(gameplay.carmOffButton, gameplay.monitorCanvas, false);
		OnClick(Btn("Reset Button", gameplayScreen, "Reset"), gameplay.ResetAll);
		gameplay.stepBackButton = Btn("Step Back Button", gameplayScreen, "Step back");
		OnClick(gameplay.stepBackButton, operationRoom.StepBack);
		Button endPhase = Btn("End Phase Button", gameplayScreen, "End phase");
		// The two shields' locations are updated before EndPhase runs, since listeners run in the
		// order added.
		OnClick(endPhase, tableShield.GetComponent<UpdateEntityLocation>().UpdateLocation);
		OnClick(endPhase, ceilingShield.GetComponent<UpdateEntityLocation>().UpdateLocation);
		OnClick(endPhase, phaseController.EndPhase);
		// The true includes inactive objects, which is needed because the gameplay screen itself
		// is inactive. It covers only the buttons made so far; the pop-up buttons created below
		// get no ButtonAdjuster.
		foreach (Button button in gameplayScreen.GetComponentsInChildren<Button>(true))
		{
			button.gameObject.AddComponent<ButtonAdjuster>();
		}

		// pop-ups: team communication and the patient file
		gameplay.commPrompt = Obj("Comm Prompt", gameplayScreen, false);
		// A ToggleIsActive sits on the prompt itself, and the Team Communication button calls its
		// Toggle.
		ToggleIsActive commToggle = gameplay.commPrompt.AddComponent<ToggleIsActive>();
		CommPrompts prompts = gameplay.commPrompt.AddComponent<CommPrompts>();
		prompts.PromptsDropDown = Drop("Prompts Dropdown", gameplay.commPrompt);
		// The dropdown's chosen index goes to UpdateSelected.
		prompts.PromptsDropDown.onValueChanged.AddPersistentListener(prompts.UpdateSelected);
		prompts.PromptText = Label("Prompt Text", gameplay.commPrompt, "");
		Button answerButton = Btn("Answer Button", gameplay.commPrompt, "Ask the team");
		answerButton.gameObject.AddComponent<Slider>();
		CommunicationAnswer answer = answerButton.gameObject.AddComponent<CommunicationAnswer>();
		answer.answerPanel = Obj("Answer Panel", gameplay.commPrompt);
		Label("Answer Text", answer.answerPanel, "");
		// The answer text is fixed in the listener and passed on each click.
		OnClick<string>(answerButton, answer.ShowAnswer, "Everyone is protected.");
		OnClick(Btn("Comm Prompts Button", gameplayScreen, "Team communication"), commToggle.Toggle);

		gameplay.patientFile = Obj("Patient File", gameplayScreen, false);
		ToggleIsActive fileToggle = gameplay.patientFile.AddComponent<ToggleIsActive>();
		// The patient history and planning are two labels in one scroll view; their text is left
		// to ReadHistoryFromGameData.
		ReadHistoryFromGameData history = gameplay.patientFile.AddComponent<ReadHistoryFromGameData>();
		GameObject fileScroll = Obj("Patient File Scroll View", gameplay.patientFile);
		fileScroll.AddComponent<ScrollRect>();
		fileScroll.AddComponent<ResetScrollRectPosition>();
		history.patientHistory = Label("Patient History", fileScroll, "");
		history.preprocedurePlanning = Label("Preprocedure Planning", fileScroll, "");
		ScrollbarObj("Patient File Scrollbar", fileScroll);
		OnClick(Btn("Patient File Button", gameplayScreen, "Patient file"), fileToggle.Toggle);

		// results
		ResultScreen results = resultsScreen.AddComponent<ResultScreen>();
		results.successColor = new Color(0f, 0.6f, 0f);
		results.failColor = new Color(0.8f, 0f, 0f);
		// As with importScenarios, the static flag is copied here when Build runs.
		results.SendToDatabase = sendToDatabase;
		results.totalScoreIndicator = Label("Total Score", resultsScreen, "");
		GameObject tabs = Obj("Tabs", resultsScreen);
		ToggleGroup tabGroup = tabs.AddComponent<ToggleGroup>();
		// With allowSwitchOff set, all tabs of the group can be off at the same time.
		tabGroup.allowSwitchOff = true;
		TabSelectionRect selection = tabs.AddComponent<TabSelectionRect>();
		selection.selectionRect = Obj("Selection Rect", resultsScreen).transform;
		selection.curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		GameObject Tab(string name, string title, bool withLayoutLabel)
		{
			GameObject tab = Obj(name, tabs);
			Toggle toggle = tab.AddComponent<Toggle>();
			toggle.group = tabGroup;
			PhaseToggleEffect effect = tab.AddComponent<PhaseToggleEffect>();
			effect.label = Label("Label", tab, title);
			effect.percentage = Label("Percentage", tab, "");
			effect.pressedLabelColor = Color.white;
			effect.pressedPercentageColor = Color.white;
			effect.labelScaleFactor = 1.2f;
			effect.percentageScaleFactor = 1.2f;
			if (withLayoutLabel)
			{
				TextCoordinator coordinator = tab.AddComponent<TextCoordinator>();
				coordinator.brightLabel = effect.label;
				coordinator.layoutLabel = Label("Layout Label", tab, "");
				coordinator.widthPadding = 1;
			}
			return tab;
		}
		results.gearTab = Tab("Gear Tab", "Protective gear", true);
		results.placementTab = Tab("Placement Tab", "Placement", true);
		results.phaseTab = Tab("Phase Tab", "Phase", false);

		results.gearTable = Obj("Gear Table", resultsScreen);
		GameObject gearScroll = Obj("Gear Scroll View", results.gearTable);
		gearScroll.AddComponent<ScrollRect>();
		gearScroll.AddComponent<ResetScrollRectPosition>();
		// One score line template inside the gear scroll view, with a label, an indicator and a
		// bottom border.
		results.gearLine = Obj("Gear Line", gearScroll);
		ScoreLine scoreLine = results.gearLine.AddComponent<ScoreLine>();
		scoreLine.label = Label("Label", results.gearLine, "");
		scoreLine.successIindicator = Indicator("Indicator", results.gearLine);
		scoreLine.bottomBorder = Obj("Bottom Border", results.gearLine);
		ScrollbarObj("Gear Scrollbar", results.gearTable);

		results.placementTable = Obj("Placement Table", resultsScreen);
		// The placement table has three fixed indicators: avatar, table shield and ceiling shield.
		results.avatarPlacement = Indicator("Avatar Placement", results.placementTable);
		results.tableShieldPlacement = Indicator("Table Shield Placement", results.placementTable);
		results.cielingShieldPlacement = Indicator("Ceiling Shield Placement", results.placementTable);

		results.phaseTable = Obj("Phase Table", resultsScreen);
		// Nine fixed indicators, one per scored item of the phase.
		results.roadmap = Indicator("Roadmap", results.phaseTable);
		results.commPrompts = Indicator("Communication Prompts", results.phaseTable);
		results.rao_lao = Indicator("LAO-RAO", results.phaseTable);
		results.cran_caud = Indicator("CRAN-CAUD", results.phaseTable);
		results.zoom = Indicator("Zoom", results.phaseTable);
		results.collimation = Indicator("Collimation", results.phaseTable);
		results.quality = Indicator("Image Quality", results.phaseTable);
		results.sid = Indicator("SID", results.phaseTable);
		results.bedHeight = Indicator("Bed Height", results.phaseTable);

		PDFcreator pdf = resultsScreen.AddComponent<PDFcreator>();
		// The report button calls DoPdf with the fixed argument true.
		OnClick<bool>(Btn("PDF Button", resultsScreen, "Report"), pdf.DoPdf, true);
		OnClick(Btn("Restart Button", resultsScreen, "Restart"), uiManager.RestartGame);
		Quit quit = resultsScreen.AddComponent<Quit>();
		OnClick(Btn("Quit Button", resultsScreen, "Quit"), quit.QuitGame);

	}

	static void ScrollbarObj(string name, GameObject parent)
	{
		// The Image and Scrollbar sit on the same object, with a Handle child carrying its own
		// Image. The scrollbar is not linked to the scroll view it sits in.
		GameObject go = Obj(name, parent);
		go.AddComponent<Image>();
		go.AddComponent<UnityEngine.UI.Scrollbar>();
		Obj("Handle", go).AddComponent<Image>();
		go.AddComponent<ScrollbarAdjuster>();
	}
}
