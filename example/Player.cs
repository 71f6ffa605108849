// Plays the Unity player's part for the game's scripts: builds scene "UI", runs the frames at a fixed step,
// and passes the player's typed input on, one command a line from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
	// the game time that runs after each command, so that what it starts shows
	public const float SettleTime = 0.1f;

	public const string Usage =
		"usage: Example [--platform NAME] [--screen WIDTH HEIGHT DPI] [--server URL] [--data DIR]\n" +
		"commands: click NAME | toggle NAME | select NAME N | slide NAME VALUE | press NAME | release NAME |\n" +
		"          drag NAME TARGET | swipe left|right | wait SECONDS | show NAME | quit";

	/// <summary>
	/// Exits with 2 when the arguments are bad, otherwise reads one command a line until standard
	/// input ends or the game asks to quit, then returns 0.
	/// </summary>
	public static int Main(string[] args)
	{
		try
		{
			Start(args);
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
		{
			Console.Error.WriteLine(Usage);
			return 2;
		}
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			// With piped input, each command is echoed so the output reads as a transcript.
			if (Console.IsInputRedirected)
			{
				Console.WriteLine("> " + line);
			}
			try
			{
				Execute(line);
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("bad command: " + line + "\n" + Usage);
			}
		}
		return 0;
	}

	/// <summary>Starts the game as the Unity player does: a new game, scene "UI" loaded and its first frames run.</summary>
	public static void Start(params string[] args)
	{
		// The platform and screen defaults are set again on every Start, so flags from an earlier
		// call don't carry over.
		Host.Reset();
		Application.platform = RuntimePlatform.LinuxPlayer;
		Screen.width = 1920;
		Screen.height = 1080;
		Screen.dpi = 96;
		string server = null;
		string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "Program");
		// Each flag takes the following arguments through ++i, so a missing value throws
		// IndexOutOfRangeException and an unknown flag throws ArgumentException; both end in the
		// usage text and exit code 2.
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--platform":
					Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[++i], true);
					break;
				case "--screen":
					Screen.width = int.Parse(args[++i], CultureInfo.InvariantCulture);
					Screen.height = int.Parse(args[++i], CultureInfo.InvariantCulture);
					Screen.dpi = float.Parse(args[++i], CultureInfo.InvariantCulture);
					break;
				case "--server":
					server = args[++i].TrimEnd('/') + "/";
					break;
				case "--data":
					data = args[++i];
					break;
				default:
					throw new ArgumentException(args[i]);
			}
		}
		Application.dataPath = FindAssets();
		Application.persistentDataPath = data;
		Directory.CreateDirectory(data);

		// the servers: the scenario repository, the data server and the score database
		Scene.importScenarios = server != null;
		Scene.sendToDatabase = server != null;
		if (server != null)
		{
			ScenarioImporter.pathToFileList = server;
			ScenarioImporter.pathToServer = server;
			InitializeGameData.pathToServer = server + "data.json";
			DatabaseCommunication.pathToServer = server + "score";
		}

		// a new process starts on the built-in scenario
		GameData.SetInstance(null);
		UserInfo.getInstance().reset();

		Scene.Register();
		SceneManager.LoadScene("UI");
		Settle();
	}

	// frames run while a request to a server is on its way, as the player waits for it, then for the settle time
	public static void Settle()
	{
		// Network waiting is capped at 30 seconds of wall time. The loop repeats if a request
		// started during the settle time is still pending.
		System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
		do
		{
			while (Host.NetworkBusy && watch.Elapsed.TotalSeconds < 30 && !Application.quitRequested)
			{
				Host.Frame();
				// Brief sleep so waiting on the network doesn't spin the CPU.
				System.Threading.Thread.Sleep(2);
			}
			Run(SettleTime);
		}
		while (Host.NetworkBusy && watch.Elapsed.TotalSeconds < 30 && !Application.quitRequested);
	}

	public static void Run(float seconds)
	{
		// At least one frame always runs, even for "wait 0". With a step of 0.02 s, SettleTime
		// gives 5 frames.
		int frames = Math.Max(1, (int)Math.Round(seconds / Time.deltaTime));
		for (int i = 0; i < frames && !Application.quitRequested; i++)
		{
			Host.Frame();
		}
	}

	public static void Execute(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
		{
			return;
		}
		// rest keeps the name's inner spacing, while allButLast rejoins with single spaces;
		// "select Avatar choice 2" gives allButLast "Avatar choice" and last "2".
		string rest = line.Trim().Substring(words[0].Length).Trim();
		string allButLast = words.Length > 2 ? string.Join(" ", words, 1, words.Length - 2) : "";
		string last = words[words.Length - 1];
		switch (words[0])
		{
			case "click":
				Use<Button>(rest, button => button.onClick.Invoke());
				break;
			case "toggle":
				Use<Toggle>(rest, toggle => toggle.isOn = !toggle.isOn);
				break;
			case "select":
				Use<Dropdown>(allButLast, dropdown => dropdown.value = int.Parse(last, CultureInfo.InvariantCulture));
				break;
			case "slide":
				Use<Slider>(allButLast, slider => slider.value = float.Parse(last, CultureInfo.InvariantCulture));
				break;
			case "press":
				Use<HoldButton>(rest, hold => hold.onPress.Invoke());
				break;
			case "release":
				Use<HoldButton>(rest, hold => hold.onRelease.Invoke());
				break;
			case "drag":
				// The entity is the single word after "drag" and the target is the last word.
				// "drag" alone throws IndexOutOfRangeException and is reported as a bad command.
				Drag(words[1], last);
				break;
			case "swipe":
				// Anything other than "left" swipes right.
				Swipe(rest == "left" ? -1 : 1);
				break;
			case "wait":
				Run(float.Parse(rest, CultureInfo.InvariantCulture));
				return;
			case "show":
				Console.WriteLine(Describe(rest));
				return;
			case "quit":
				Application.Quit();
				return;
			default:
				Console.WriteLine("unknown command: " + words[0] + "\n" + Usage);
				return;
		}
		// Only the control commands reach here; wait, show, quit and unknown commands return
		// without settling.
		Settle();
	}

	// a control that the player can reach: on, and interactable where it is selectable
	static void Use<T>(string name, Action<T> use) where T : Component
	{
		GameObject go = FindActive<T>(name);
		T control = go == null ? null : go.GetComponent<T>();
		if (control == null)
		{
			Console.WriteLine("no " + typeof(T).Name + " \"" + name + "\" on screen");
			return;
		}
		Selectable selectable = go.GetComponent<Selectable>();
		if (selectable != null && !selectable.interactable)
		{
			Console.WriteLine("\"" + name + "\" is not interactable");
			return;
		}
		use(control);
	}

	// the avatar or a shield dragged onto a drop location: the pointer at the target's screen point
	static void Drag(string name, string target)
	{
		GameObject entity = GameObject.Find(name);
		EntityDragHandler drag = entity == null ? null : entity.GetComponent<EntityDragHandler>();
		if (drag == null || !drag.isActiveAndEnabled)
		{
			Console.WriteLine("\"" + name + "\" can't be dragged now");
			return;
		}
		PointerEventData eventData = new PointerEventData(null);
		drag.OnDrag(eventData);
		Host.Frame();
		GameObject goal = GameObject.Find(target);
		Vector3 point = goal == null ? Vector3.zero : Camera.main.WorldToScreenPoint(goal.transform.position);
		if (goal == null)
		{
			Console.WriteLine("no drop location \"" + target + "\"");
		}
		Input.mousePosition = point;
		Host.Frame();
		eventData.position = new Vector2(point.x, point.y);
		drag.OnEndDrag(eventData);
	}

	// a mouse swipe across the screen's middle
	static void Swipe(int direction)
	{
		Vector3 middle = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
		Input.mousePosition = middle;
		Input.SetMouseButton(0, true);
		Host.Frame();
		Input.mousePosition = middle + new Vector3(direction * Screen.width / 4f, 0f, 0f);
		Input.SetMouseButton(0, false);
		Host.Frame();
		Run(0.6f);
	}

	/// <summary>
	/// Includes inactive objects, because of the true argument.
	/// </summary>
	static IEnumerable<GameObject> AllObjects()
	{
		foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
		{
			foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
			{
				yield return t.gameObject;
			}
		}
	}

	// by name, else by the text of its label
	static GameObject FindActive<T>(string name) where T : Component
	{
		GameObject go = GameObject.Find(name);
		if (go != null && go.GetComponent<T>() != null)
		{
			return go;
		}
		return AllObjects().FirstOrDefault(o => o.activeInHierarchy && o.GetComponent<T>() != null && LabelOf(o) == name);
	}

	static string LabelOf(GameObject go)
	{
		// First Text on the object or its active children.
		Text text = go.GetComponentInChildren<Text>();
		return text == null ? null : text.text;
	}

	/// <summary>
	/// Lookup order: an active object by name, then any object by name including inactive ones,
	/// then an active selectable by its label.
	/// </summary>
	public static GameObject FindAny(string name)
	{
		return GameObject.Find(name)
			?? AllObjects().FirstOrDefault(o => o.name == name)
			?? AllObjects().FirstOrDefault(o => o.activeInHierarchy && o.GetComponent<Selectable>() != null && LabelOf(o) == name);
	}

	/// <summary>What the player sees of an object: whether it is on, its texts and its control's state.</summary>
	public static string Describe(string name)
	{
		GameObject go = FindAny(name);
		if (go == null)
		{
			return name + ": not found";
		}
		List<string> parts = new List<string> { go.activeInHierarchy ? "on" : "off" };
		// what is on shows; an object that is off shows what it holds
		Text[] texts = go.GetComponentsInChildren<Text>(!go.activeInHierarchy);
		if (texts.Length > 0)
		{
			parts.Add("text=\"" + string.Join(" | ", texts.Select(t => t.text)) + "\"");
		}
		SuccessIndicator[] marks = go.GetComponentsInChildren<SuccessIndicator>(!go.activeInHierarchy);
		if (marks.Length > 0)
		{
			parts.Add(string.Join(", ", marks.Select(Mark)));
		}
		Selectable selectable = go.GetComponent<Selectable>();
		if (selectable != null && !selectable.interactable)
		{
			parts.Add("not interactable");
		}
		Toggle toggle = go.GetComponent<Toggle>();
		if (toggle != null)
		{
			parts.Add("isOn=" + toggle.isOn);
		}
		Dropdown dropdown = go.GetComponent<Dropdown>();
		if (dropdown != null)
		{
			parts.Add("value=" + dropdown.value + " [" + string.Join(", ", dropdown.options.Select(o => o.text)) + "]");
		}
		Slider slider = go.GetComponent<Slider>();
		if (slider != null)
		{
			parts.Add("value=" + slider.value.ToString("0.###", CultureInfo.InvariantCulture));
		}
		Image image = go.GetComponent<Image>();
		if (image != null && image.sprite != null)
		{
			parts.Add("image=" + image.sprite.name);
		}
		Light light = go.GetComponent<Light>();
		if (light != null)
		{
			parts.Add("intensity=" + light.intensity.ToString("0.##", CultureInfo.InvariantCulture) + (light.enabled ? "" : " (off)"));
		}
		CanvasGroup group = go.GetComponent<CanvasGroup>();
		if (group != null)
		{
			parts.Add("alpha=" + group.alpha.ToString("0.##", CultureInfo.InvariantCulture));
		}
		parts.Add("position=" + go.transform.position);
		parts.Add("angles=" + go.transform.localEulerAngles);
		return name + ": " + string.Join(", ", parts);
	}

	// a V or an X, after the score line's label or the indicator's name
	static string Mark(SuccessIndicator indicator)
	{
		// Expects the indicator to have a parent. "-" means neither icon is shown.
		ScoreLine line = indicator.transform.parent.GetComponent<ScoreLine>();
		string label = line != null ? line.label.text : indicator.name;
		return label + " " + (indicator.VIcon.activeSelf ? "V" : indicator.XIcon.activeSelf ? "X" : "-");
	}

	// the game's Assets folder: src/Assets above this program
	static string FindAssets()
	{
		// Walks up from the program's folder. If nothing is found, it returns a path under the
		// working directory without checking that it exists.
		for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
		{
			string assets = Path.Combine(dir.FullName, "src", "Assets");
			if (Directory.Exists(assets))
			{
				return assets;
			}
		}
		return Path.Combine(Directory.GetCurrentDirectory(), "src", "Assets");
	}
}
