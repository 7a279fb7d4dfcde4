// The start: plays Unity's part for the game's scripts. It creates the objects that the first scene gives the
// scripts, builds the objects of Top, Select and Game on each sceneLoaded (only what their scripts look up or
// bind, with their Button listeners), loads "Top", runs frames at 1/60 s and reads the player's input from
// standard input, a command a line:
//   tap <path>                a touch on that object's Button
//   wait <seconds>            run frames
//   shake                     one frame of reversed Input.acceleration
//   drag <x0> <y0> <x1> <y1>  a pointer drag across the screen
//   show                      print the active objects under the canvases, with their texts and sprites
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
	/// <summary>
	/// Boot must run before the first load because it adds the sceneLoaded handler that builds
	/// Top's objects. One Host.Step follows the load before any command is read. The loop ends only
	/// when standard input is exhausted, since ReadLine then returns null.
	/// </summary>
	static void Main()
	{
		Scene.Boot();
		SceneManager.LoadScene(define.SceneNameTop);
		Host.Step();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// RemoveEmptyEntries drops runs of spaces, so "tap   Start" still gives the two words
			// "tap" and "Start". A blank line or one whose first word starts with # is skipped
			// before it is echoed.
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			switch (words[0])
			{
				case "tap":
					// GameObject.Find resolves the whole argument as a name or path. The two
					// messages tell a missing object apart from one whose Host.Tap call returned
					// false.
					GameObject target = GameObject.Find(words[1]);
					if (target == null) Console.WriteLine("no active object " + words[1]);
					else if (!Host.Tap(target)) Console.WriteLine(words[1] + " can't be tapped now");
					break;
				case "wait": Host.Run(float.Parse(words[1])); break;
				// Input.acceleration is negated for one step and then restored for a second step,
				// so scripts see a sign flip followed by a return. For example, (0, -1, 0) becomes
				// (0, 1, 0) for that one frame.
				case "shake":
					Vector3 a = Input.acceleration;
					Input.acceleration = a * -1f;
					Host.Step();
					Input.acceleration = a;
					Host.Step();
					break;
				case "drag":
					// The four numbers after "drag" are parsed in order as x0 y0 x1 y1, and z is
					// always 0.
					float[] p = words.Skip(1).Select(float.Parse).ToArray();
					Scene.Drag(new Vector3(p[0], p[1], 0), new Vector3(p[2], p[3], 0));
					break;
				// The canvases print in this fixed order, and each prints only if an object of
				// that name is found.
				case "show":
					foreach (string canvas in new[] { "UICanvas", "EventCanvas", "SpecialCanvas" })
						if (GameObject.Find(canvas) != null) Show(GameObject.Find(canvas).transform, 0);
					break;
				default: Console.WriteLine("commands: tap <path>, wait <s>, shake, drag <x0> <y0> <x1> <y1>, show"); break;
			}
		}
	}

	/// <summary>
	/// Show prints depth first, indenting two spaces per level of depth.
	/// </summary>
	static void Show(Transform t, int depth)
	{
		// Returning here before the child loop means an inactive object hides its whole subtree,
		// even children that are active themselves.
		if (!t.gameObject.activeSelf) return;
		string line = new string(' ', depth * 2) + t.name;
		Text text = t.GetComponent<Text>();
		Image image = t.GetComponent<Image>();
		// Newlines are escaped so that each object stays on a single output line. A sprite is
		// still listed when its Image is disabled, but it is marked hidden.
		if (text != null && text.text.Length > 0) line += " \"" + text.text.Replace("\n", "\\n") + "\"";
		if (image != null && image.sprite != null) line += " [" + image.sprite.name + (image.enabled ? "" : ", hidden") + "]";
		Button button = t.GetComponent<Button>();
		// A Button is flagged when it is either disabled or not interactable.
		if (button != null && !(button.enabled && button.interactable)) line += " (can't tap)";
		Console.WriteLine(line);
		foreach (Transform child in t) Show(child, depth + 1);
	}
}

/// <summary>The objects that Unity's scenes would hold for the scripts.</summary>
public static class Scene
{
	/// <summary>
	/// Components are added in the order given. A null parent leaves the object as a root.
	/// </summary>
	public static GameObject Make(string name, Transform parent, params Type[] components)
	{
		var go = new GameObject(name);
		// Passing false keeps the local transform values rather than the world ones when the
		// object is parented.
		if (parent != null) go.transform.SetParent(parent, false);
		foreach (Type c in components) go.AddComponent(c);
		return go;
	}

	/// <summary>A pointer drag: pressed at from, moved in 20 frames to to, held there two frames, released.</summary>
	public static void Drag(Vector3 from, Vector3 to)
	{
		// The loop runs 23 pressed steps (i = 0 to 22), and the release step comes after it.
		// Math.Min(i, 20) / 20 reaches 1 at i = 20 and stays there for i = 21 and 22. For example,
		// a drag from (0, 0) to (100, 0) puts x at 25 when i = 5.
		for (int i = 0; i <= 22; i++)
		{
			Input.mousePosition = from + (to - from) * (Math.Min(i, 20) / 20f);
			Input.SetPressed(true);
			Host.Step();
		}
		Input.SetPressed(false);
		Host.Step();
	}

	/// <summary>Sets a serialized field, as the Inspector does.</summary>
	public static void Set(Component c, string field, object value)
	{
		// GetField searches the component's runtime type. A name that matches no field makes
		// GetField return null, so SetValue then throws.
		c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, value);
	}

	public static GameObject Button(string name, Transform parent, Action onClick)
	{
		GameObject go = Make(name, parent, typeof(Image), typeof(Button));
		// The Action is invoked only when the click happens, so it runs against the component's
		// state at that moment.
		go.GetComponent<Button>().onClick.AddListener(() => onClick());
		return go;
	}

	/// <summary>
	/// The hooked flag keeps a second Boot call from adding the sceneLoaded handler again, which
	/// would build every scene's objects twice. The objects themselves are still made on every
	/// call.
	/// </summary>
	static bool hooked;

	/// <summary>The first scene's objects, kept across scene loads.</summary>
	public static void Boot()
	{
		// These three components share one object. SaveDataManager reads GetComponent<GameData>()
		// from it, and EventManager finds "GameData" by name to reach its AchievementManager.
		GameObject gameData = Make("GameData", null, typeof(SaveDataManager), typeof(GameData), typeof(AchievementManager));
		SoundManager sound = Make("SoundManager", null).AddComponent<SoundManager>();
		// Each AudioSource is made as a child of SoundManager and written into the SoundManager
		// field of the same name.
		foreach (string source in new[] { "roomAudioSource", "seAudioSource", "bgmAudioSource", "randomAudioSource" })
			Set(sound, source, Make(source, sound.transform, typeof(AudioSource)).GetComponent<AudioSource>());
		// Only these four service roots are passed to DontDestroyOnLoad here.
		foreach (var service in new[] { ("GAv3", typeof(AnalyticsManager)), ("UnityAds", typeof(UnityAdsScript)),
			("AdfurikunMovieManager", typeof(AdfurikunMovieManager)), ("AdfurikunUtility", typeof(AdfurikunManager)) })
			UnityEngine.Object.DontDestroyOnLoad(Make(service.Item1, null, service.Item2));
		if (hooked) return;
		hooked = true;
		// The handler picks a builder by scene name. Any other scene name builds nothing.
		SceneManager.sceneLoaded += (scene, mode) =>
		{
			if (scene.name == define.SceneNameTop) Top();
			else if (scene.name == define.SceneNameSelect) Select();
			else if (scene.name == define.SceneNameGame) Game();
		};
	}

	/// <summary>
	/// The three Top buttons go under the Android group that is handed to TopManager, while the IOS
	/// group is left empty. HiddenSpot sits directly on the canvas.
	/// </summary>
	static void Top()
	{
		Transform canvas = Make("UICanvas", null).transform;
		GameObject manager = Make("Manager", null);
		TopManager top = manager.AddComponent<TopManager>();
		GameObject android = Make("Android", canvas);
		Button("Start", android.transform, top.OnGameStart);
		Button("Review", android.transform, top.OnReview);
		Button("Portal", android.transform, top.OnPortal);
		Set(top, "_androidGrp", android);
		Set(top, "_iosGrp", Make("IOS", canvas));
		Button("HiddenSpot", canvas, top.OnTap);
		// Hole and the three medal images are created inactive before they are handed to
		// TopManager.
		GameObject hole = Make("Hole", canvas, typeof(Image));
		hole.SetActive(false);
		Set(top, "_hole", hole);
		GameObject medals = Make("Medals", canvas);
		foreach (string n in new[] { "1", "2", "3" }) Make(n, medals.transform, typeof(Image)).SetActive(false);
		Set(top, "_medals", medals);
	}

	/// <summary>
	/// Ten stage buttons named "1" to "10" are built, each holding Num/10 and Num/1 digit images
	/// plus TextHole, Normal and Best images.
	/// </summary>
	static void Select()
	{
		Transform canvas = Make("UICanvas", null).transform;
		SelectManager select = Make("Manager", null).AddComponent<SelectManager>();
		Set(select, "bgObj", Make("Background", canvas, typeof(Image)));
		GameObject pager = Make("Pager", canvas);
		// Each arrow button also carries an Animator, alongside the Image and Button that Button
		// adds.
		Button("Left", pager.transform, () => select.OnArrow(false)).AddComponent<Animator>();
		Button("Right", pager.transform, () => select.OnArrow(true)).AddComponent<Animator>();
		Set(select, "_pager", pager);
		GameObject list = Make("StageList", canvas);
		for (int i = 1; i <= 10; i++)
		{
			GameObject stage = null;
			// The variable stage is declared inside the loop and assigned after Button returns, so
			// each lambda passes its own button to OnSelect.
			stage = Button(i.ToString(), list.transform, () => select.OnSelect(stage));
			Transform num = Make("Num", stage.transform).transform;
			Make("10", num, typeof(Image));
			Make("1", num, typeof(Image));
			Make("TextHole", stage.transform, typeof(Image));
			Make("Normal", stage.transform, typeof(Image));
			Make("Best", stage.transform, typeof(Image));
		}
		Set(select, "_stageListObj", list);
		Set(select, "_lineObj", Make("Line", canvas));
		Set(select, "_twiObj", Make("Twitter", canvas));
		Set(select, "_uiCanvas", canvas.gameObject);
		Button("Title", canvas, select.OnTitle);
		Button("Tutorial", canvas, select.ShowTutorial);
	}

	/// <summary>
	/// StageMainManager and EventManager share the Manager object, because EventManager reads the
	/// stage number through GetComponent&lt;StageMainManager&gt;().
	/// </summary>
	static void Game()
	{
		GameObject manager = Make("Manager", null, typeof(StageMainManager), typeof(EventManager));
		Transform events = Make("EventCanvas", null, typeof(DebugDeleteGameObject)).transform;
		// The event background starts inactive and is given to EventManager, which shows and hides
		// it.
		GameObject background = Make("EventBackground", events, typeof(Image));
		background.SetActive(false);
		Set(manager.GetComponent<EventManager>(), "_eventBackground", background);
		// SpecialCanvas is where EventManager parents event texts and special prefabs, which it
		// finds by this name.
		Make("SpecialCanvas", null);
		Transform canvas = Make("UICanvas", null).transform;
		UIManager ui = canvas.gameObject.AddComponent<UIManager>();
		GameObject header = Make("Header", canvas);
		Transform num = Make("Num", Make("StageNo", header.transform).transform).transform;
		Make("10", num, typeof(Image));
		Make("1", num, typeof(Image));
		Button("Item", header.transform, ui.OnMenuItem);
		Button("Archive", header.transform, ui.OnArchive);
		Button("Config", header.transform, ui.OnConfig);
		Button("Hint", header.transform, ui.OnHint);
		Button("Back", header.transform, ui.OnSelectScene);
		Button("Movie", header.transform, ui.OnMovie);
		// The Save button is built inactive, and it is handed to UIManager as SaveBtn.
		GameObject save = Button("Save", header.transform, ui.OnSave);
		save.SetActive(false);
		Set(ui, "HeaderObj", header);
		Set(ui, "SaveBtn", save);
		GameObject footer = Make("ItemFooter", canvas);
		GameObject content = Make("Content", footer.transform);
		// One footer slot is built for each key in GameData's item dictionary as it stands when
		// the scene loads. Each slot's Image child starts inactive.
		foreach (string item in GameData.Instance.GetHasItemDic().Keys)
		{
			GameObject slot = null;
			// The variable slot is assigned after Button returns, so the lambda passes that slot's
			// own object to SelectItem.
			slot = Button(item, content.transform, () => ui.SelectItem(slot));
			Make("Image", slot.transform, typeof(Image)).SetActive(false);
		}
		Set(ui, "ItemFooter", footer);
		Set(ui, "ItemFooterContent", content);
		Set(ui, "SetItemIcon", Make("SetItemIcon", canvas, typeof(Image)));
	}
}
