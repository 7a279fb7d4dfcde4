/*
 * Drives the older museum and title components, the small gimmick scripts, the tween samples and
 * the debug menu through the test host. Each fact builds its scene fragment by hand, often wiring
 * buttons to component methods itself, then taps through popups and checks game state, printed
 * output and UI objects. Frame, Puzzle2, BlockPuzzle, Title and DebugMenu set up shared fixtures,
 * and later taps in a fact depend on the flags, items and popups left by earlier ones. Time moves
 * only through Host.Step and Host.Run, and that is how the delays and timers here are measured.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The legacy museum and title scripts, the generic helpers, the DOTween samples and the debug menu.</summary>
public class LegacyTests : GameTest
{
	static GameData G { get { return GameData.Instance; } }
	/// <summary>
	/// Makes a top-level object, with a null parent, that carries the given component types.
	/// </summary>
	static GameObject Root(string name, params Type[] c) { return Scene.Make(name, null, c); }
	static string TextOf(string path) { return Find(path).GetComponent<Text>().text; }
	/// <summary>
	/// Reports whether GameObject.Find resolves the path. The facts use it to check that a popup or
	/// prefab has been removed or hidden.
	/// </summary>
	static bool On(string path) { return GameObject.Find(path) != null; }
	static bool Flg(string flg) { return G.GetEventFlg(flg); }
	/// <summary>
	/// Euclidean distance, computed as the square root of the difference dotted with itself. For
	/// example, (3,4,0) against the origin gives 5.
	/// </summary>
	static float Dist(Vector3 a, Vector3 b) { return (float)Math.Sqrt(Vector3.Dot(a - b, a - b)); }
	/// <summary>
	/// Passes within a 0.01 tolerance, so tween positions need not match exactly. The failure
	/// message shows both vectors.
	/// </summary>
	static void Near(Vector3 want, Vector3 got) { Assert.True(Dist(want, got) < 0.01f, want + " != " + got); }

	/// <summary>A frame of the "ExhibitionII" room with its FRAME/PictureN images.</summary>
	T Frame<T>(int slots) where T : PictureFrameScript
	{
		// The FRAME/PictureN children are built before the frame component is added and stepped
		// once, so they already exist when that component first runs.
		Stage(1);
		G.SceneString = "SCENE_EXHIBITION_II_FRAME";
		GameObject frame = Make("Frame", null);
		Transform pics = Make("FRAME", frame.transform).transform;
		// Slots are numbered from 1. Four slots give Picture1 to Picture4.
		for (int i = 1; i <= slots; i++) Make("Picture" + i, pics, typeof(Image));
		T script = frame.AddComponent<T>();
		Host.Step();
		return script;
	}

	/// <summary>
	/// For example, Popup("SET_PICTURE", "Yes") taps UICanvas/PREFAB_SET_PICTURE_POPUP/Yes.
	/// </summary>
	void Popup(string name, string answer) { Tap("UICanvas/PREFAB_" + name + "_POPUP/" + answer); }

	[Fact]
	public void OneFrameHangsAPictureTakesItBackAndGivesUpTheFrameToTheBar()
	{
		var frame = Frame<OneFrameScript>(1);
		// The fixture has no tap target, so a Tap button wired to OnFrame is added here.
		Button("Tap", frame.transform, frame.OnFrame);
		const string tap = "EventCanvas/Frame/Tap";
		Image pic = Find("EventCanvas/Frame/FRAME/Picture1").GetComponent<Image>();
		Tap(tap);
		Assert.Equal("額縁だ。絵が掛かっていない。", TextOf("SpecialCanvas/EventText"));

		// With the picture held, answering No must leave it in the inventory. The same tap
		// answered Yes then hangs it in slot "1" and clears the held item.
		Hold("item_picture_dogroom");
		Tap(tap);
		Popup("SET_PICTURE", "No");
		Assert.True(Has("item_picture_dogroom"));
		Tap(tap);
		Popup("SET_PICTURE", "Yes");
		Assert.Equal("item_picture_dogroom", G.GetPictureDic()["1"]);
		Assert.True(pic.enabled);
		Assert.Equal("exhibition_two_frame_04", pic.sprite.name);
		Assert.False(Has("item_picture_dogroom"));
		Assert.Equal("", G.SetItem);
		Assert.True(Printed("[sound] 32 on"));

		// Tapping a filled frame with nothing held offers REMOVE_PICTURE, which returns the item
		// and hides the image.
		Tap(tap);
		Popup("REMOVE_PICTURE", "Yes");
		Assert.True(Has("item_picture_dogroom"));
		Assert.False(pic.enabled);

		Hold("item_picture_dogroom");
		Tap(tap);
		Popup("SET_PICTURE", "Yes");
		// Holding the bar over a filled frame offers REMOVE_FRAME instead. It returns the picture,
		// empties slot "1" and sets the got-frame flag.
		Hold("item_bar");
		Tap(tap);
		Popup("REMOVE_FRAME", "Yes");
		Assert.True(Has("item_picture_dogroom"));
		Assert.Equal("", G.GetPictureDic()["1"]);
		Assert.True(Flg("FLG_EXHIBITION_II_GET_ONE_FRAME"));
		Assert.True(Printed("[sound] 120 on"));
	}

	[Fact]
	public void BigFrameHangsInTheTappedSlotAndTheBarReturnsEveryPicture()
	{
		var frame = Frame<BigFrameScript>(4);
		// Each lambda captures its own copy in no, so the four buttons pass "1" to "4" instead of
		// the loop variable's final value.
		for (int i = 1; i <= 4; i++) { string no = i.ToString(); Button("Slot" + no, frame.transform, () => frame.OnFrame(no)); }
		Tap("EventCanvas/Frame/Slot3");
		Assert.Equal("大きな額縁だ。絵を4枚飾れそうだ。", TextOf("SpecialCanvas/EventText"));

		Hold("item_picture_portrait");
		Tap("EventCanvas/Frame/Slot3");
		Popup("SET_PICTURE", "Yes");
		Hold("item_picture_crucifixion");
		Tap("EventCanvas/Frame/Slot1");
		Popup("SET_PICTURE", "Yes");
		Assert.Equal("exhibition_two_frame_06", Find("EventCanvas/Frame/FRAME/Picture3").GetComponent<Image>().sprite.name);
		Assert.Equal("item_picture_crucifixion", G.GetPictureDic()["1"]);

		Tap("EventCanvas/Frame/Slot3");
		Popup("REMOVE_PICTURE", "Yes");
		Assert.True(Has("item_picture_portrait"));
		Assert.False(Find("EventCanvas/Frame/FRAME/Picture3").GetComponent<Image>().enabled);

		// The flag is set by hand so the fact can check that removing the frame clears it again.
		G.SetEventFlg("FLG_EXHIBITION_II_SET_BIG_FRAME");
		Hold("item_bar");
		Tap("EventCanvas/Frame/Slot2");
		Popup("REMOVE_FRAME", "Yes");
		Assert.True(Has("item_picture_crucifixion"));
		Assert.All(G.GetPictureDic().Values, v => Assert.Equal("", v));
		Assert.True(!Flg("FLG_EXHIBITION_II_SET_BIG_FRAME") && Flg("FLG_EXHIBITION_II_GET_ONE_FRAME"));
		Assert.True(Printed("[sound] 120 on"));
	}

	const string P2 = "EventCanvas/PREFAB_PUZZLE_2/";
	void Puzzle2()
	{
		Stage(1);
		G.SceneString = "SCENE_EXHIBITION_II_FRAME";
		// Loads the real prefab and parents it under EventCanvas without keeping world position.
		// It is renamed to drop "(Clone)" so the P2 paths resolve.
		var p = (GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/ExhibitionII/PREFAB_PUZZLE_2"), Vector3.zero, Quaternion.identity);
		p.name = "PREFAB_PUZZLE_2";
		p.transform.SetParent(Find("EventCanvas").transform, false);
		Host.Step();
	}

	[Fact]
	public void MovingGameStuckShowsGameOverAndTheSwapGivesTheBar()
	{
		Puzzle2();
		// The puzzle takes touch away from the room while it is open.
		Assert.False(G.CanTouchFlg);
		// Tapping 3, 2 and then 1 leaves the puzzle stuck, which shows GameOver. ResetBtn then
		// hides it.
		foreach (int n in new[] { 3, 2, 1 }) Tap(P2 + "Main/" + n);
		Assert.True(Find(P2 + "GameOver").activeSelf);
		Tap(P2 + "ResetBtn");
		Assert.False(On(P2 + "GameOver"));

		// A fifteen-move solution. Clearing gives the bar, sets the clear flag and removes the
		// prefab.
		foreach (int n in new[] { 3, 5, 6, 4, 2, 1, 3, 5, 7, 6, 4, 2, 3, 5, 4 })
			Tap(P2 + "Main/" + n);
		Assert.True(Printed("[log] CLEAR") && Printed("[sound] 32 on"));
		Assert.True(Has("item_bar") && Flg("FLG_EXHIBITION_II_CLEAR_MOVE_PUZZLE"));
		Assert.False(On("PREFAB_PUZZLE_2"));
	}

	[Fact]
	public void MovePuzzleHintCostsFiveMagatamaAndClearsThePuzzle()
	{
		Puzzle2();
		// With no magatama the hint opens the reduce-magatama popup instead of the hint popup.
		Tap(P2 + "HintBtn");
		Assert.NotNull(GameObject.Find("SpecialCanvas/PREFAB_REDUCE_MAGATAMA(Clone)"));
		// Five magatama are added. No keeps all 5, and Yes spends exactly 5, leaving 0, and clears
		// the puzzle as if solved.
		G.AddFreeMagatama(5);
		Tap(P2 + "HintBtn");
		Tap("SpecialCanvas/PREFAB_PUZZLE2_HINT_POP(Clone)/No");
		Assert.Equal(5, G.GetAllMagatama());
		Tap(P2 + "HintBtn");
		Tap("SpecialCanvas/PREFAB_PUZZLE2_HINT_POP(Clone)/Yes");
		Assert.Equal(0, G.GetAllMagatama());
		Assert.True(Printed("[analytics] magatama 31") && Has("item_bar"));
		Assert.True(Flg("MAGATAMA_CLEAR_MOVE_PUZZLE") && Flg("FLG_EXHIBITION_II_CLEAR_MOVE_PUZZLE"));
		Assert.True(G.CanTouchFlg);
		Assert.False(On("PREFAB_PUZZLE_2"));
		Assert.Null(GameObject.Find("PREFAB_PUZZLE2_HINT_POP(Clone)"));
	}

	BlockPuzzleScript BlockPuzzle()
	{
		Stage(1);
		var puzzle = Make("PREFAB_PUZZLE", null).AddComponent<BlockPuzzleScript>();
		// Hint and Back are wired by hand. Touch is turned off so the fact can see Back turn it on
		// again.
		Button("Hint", puzzle.transform, puzzle.OnHint);
		Button("Back", puzzle.transform, puzzle.OnBack);
		G.CanTouchFlg = false;
		return puzzle;
	}

	[Fact]
	public void BlockPuzzleHintWantsFiveMagatamaAndBackLeavesThePuzzle()
	{
		BlockPuzzle();
		Tap("EventCanvas/PREFAB_PUZZLE/Hint");
		Assert.NotNull(GameObject.Find("SpecialCanvas/PREFAB_REDUCE_MAGATAMA(Clone)"));
		Assert.Null(GameObject.Find("PREFAB_PUZZLE_HINT_POP(Clone)"));
		Tap("EventCanvas/PREFAB_PUZZLE/Back");
		Assert.False(On("PREFAB_PUZZLE"));
		Assert.True(G.CanTouchFlg);
	}

	[Fact]
	public void BlockPuzzleHintPopupGuardsThePuzzleAndYesGivesThePortrait()
	{
		BlockPuzzle();
		G.AddFreeMagatama(5);
		Tap("EventCanvas/PREFAB_PUZZLE/Hint");
		// While the hint popup is open, a guard object sits over the puzzle. Answering No removes
		// it and spends nothing.
		Assert.True(On("EventCanvas/PREFAB_PUZZLE/PREFAB_BLOCK_PUZZLE_GARD"));
		Tap("SpecialCanvas/PREFAB_PUZZLE_HINT_POP(Clone)/No");
		Assert.False(On("PREFAB_BLOCK_PUZZLE_GARD"));
		Assert.Equal(5, G.GetAllMagatama());

		Tap("EventCanvas/PREFAB_PUZZLE/Hint");
		Tap("SpecialCanvas/PREFAB_PUZZLE_HINT_POP(Clone)/Yes");
		Assert.Equal(0, G.GetAllMagatama());
		Assert.True(Printed("[analytics] magatama 30") && Has("item_picture_portrait") && Flg("FLG_PORTRAIT_CLEAR_BLOCK_PUZZLE"));
		Assert.False(On("PREFAB_PUZZLE"));
		Assert.Null(GameObject.Find("PREFAB_PUZZLE_HINT_POP(Clone)"));
	}

	[Fact]
	public void LadyGhostAppearsOnceWhenTheCameraTurnsTo230()
	{
		Stage(1);
		GameObject cam = Root("CameraObject");
		var ghost = Make("Ghost", null).AddComponent<PortraitLadyGhost>();
		// At 200 degrees the ghost stays hidden for 0.1 s. Turning to 230 triggers it within one
		// step, and it fires only once because the ghost object is destroyed.
		cam.transform.localEulerAngles = new Vector3(0, 200, 0);
		Host.Run(0.1f);
		Assert.False(Flg("FLG_PORTRAIT_SEE_LADY_GHOST"));
		cam.transform.localEulerAngles = new Vector3(0, 230, 0);
		Host.Step();
		Assert.True(Flg("FLG_PORTRAIT_SEE_LADY_GHOST") && Printed("[sound] 345 on"));
		Assert.Equal("背後に女が立っている…", TextOf("SpecialCanvas/EventText"));
		// A destroyed Unity object compares equal to null.
		Assert.True(ghost == null);
	}

	[Fact]
	public void BannerStartsQuietly()
	{
		// Only checks that the banner's startup runs without throwing.
		Boot();
		Root("Banner", typeof(BannerScript));
		Host.Step();
	}

	/// <summary>
	/// Reads stageNo from the StageMainManager on the Manager object.
	/// </summary>
	static int StageNo { get { return Find("Manager").GetComponent<StageMainManager>().stageNo; } }

	/// <summary>The older title on the Game scene's Manager beside its EventManager, over PanoramaView/InSphere, opened with "top" on a save at that stage.</summary>
	TitleManager Title(int stage = 1)
	{
		// SceneString is set before loading Game with the top option, so the stage number read
		// later must match the requested stage.
		Boot();
		G.SceneString = "SCENE_HOLE_NO_" + stage;
		GlobalObject.LoadLevelWithString(define.SceneNameGame, define.SceneOptTop);
		Host.Step();
		var title = Find("Manager").AddComponent<TitleManager>();
		// The title needs the InSphere image under PanoramaView. It is built by hand and then
		// stepped.
		Scene.Make("InSphere", Root("PanoramaView").transform, typeof(InSphareManager), typeof(Image));
		Host.Step();
		// Set after the title opens, so the later facts can tell whether new game or load reset
		// the inventory.
		G.SetItemFlg("item_bar");
		Assert.True(On("UICanvas/TitlePrefab") && On("UICanvas/PREFAB_LONG_FADE_IN") && !G.CanTouchFlg);
		Assert.Equal(stage, StageNo);
		return title;
	}

	[Fact]
	public void TitleNewGameResetsTheDataAndOpensStageOne()
	{
		Title(5);
		G.AddFreeMagatama(3);
		// The popup destroys itself on either answer, so a fresh one is built each pass. Pass 0
		// answers No and keeps item_bar; pass 1 answers Yes and wipes it.
		for (int i = 0; i < 2; i++)
		{
			var pop = Scene.Make("NewGamePop", Find("UICanvas").transform).AddComponent<NewGameLoadScript>();
			Button("Yes", pop.transform, pop.OnNewGame);
			Button("No", pop.transform, pop.OnNo);
			Tap("UICanvas/NewGamePop/" + (i == 0 ? "No" : "Yes"));
			Assert.False(On("UICanvas/NewGamePop"));
			Assert.Equal(i == 0, Has("item_bar"));
		}
		// New game resets the 3 added magatama to 0 and starts a fade-out. After 2.1 s the Game
		// scene reloads at stage 1, even though the title opened on stage 5.
		Assert.Equal(0, G.GetAllMagatama());
		Assert.True(On("UICanvas/FADE_OUT"));
		Host.Run(2.1f);
		Assert.Equal("Game", SceneManager.GetActiveScene().name);
		Host.Step();
		Assert.Equal(1, StageNo);
		Assert.Equal("stage_num_1", Find("UICanvas/Header/StageNo/Num/1").GetComponent<Image>().sprite.name);
	}

	[Fact]
	public void TitleLoadSaveDataNeedsASlotAndThenShowsTheSavedScene()
	{
		var title = Title();
		// With no saved slot yet, Load shows the error popup and leaves the title up.
		Button("Load", Find("UICanvas").transform, title.LoadSaveData);
		Tap("UICanvas/Load");
		Assert.True(On("UICanvas/SaveLoadErrorPop") && On("UICanvas/TitlePrefab"));

		// The slot is saved with scene 5 and item_bar. Afterwards the scene, the inventory and the
		// magatama are changed, so the load must restore the scene and items. The assertion
		// expects the 4 magatama added after saving to remain.
		G.SceneString = "SCENE_HOLE_NO_5";
		G.SaveSlot();
		G.SceneString = "SCENE_HOLE_NO_1";
		G.DeleteItemFlg("item_bar");
		G.AddFreeMagatama(4);
		// The background is turned on so the fact can check that the load hides it.
		Find("EventCanvas").transform.FindChild("EventBackground").gameObject.SetActive(true);
		Tap("UICanvas/Load");
		Assert.False(On("UICanvas/TitlePrefab"));
		Assert.True(G.CanTouchFlg && G.CanPushUIFlg);
		Assert.False(On("EventCanvas/EventBackground"));
		Assert.Equal("SCENE_HOLE_NO_5", G.SceneString);
		Assert.True(Has("item_bar") && G.GetAllMagatama() == 4);
		Assert.Equal("view_hole_5", Find("PanoramaView/InSphere").GetComponent<Image>().sprite.name);
	}

	[Fact]
	public void TitleContinueWaitsTwoAndAHalfSecondsAndShopListsTheStagesHints()
	{
		var title = Title();
		Button("Continue", Find("UICanvas").transform, title.StartContinue);
		Tap("UICanvas/Continue");
		// At 2.3 s the DUMMY blocker is still up and touch is off. By 2.5 s both have changed.
		Host.Run(2.3f);
		Assert.True(On("UICanvas/DUMMY"));
		Assert.False(G.CanTouchFlg);
		Host.Run(0.2f);
		Assert.False(On("UICanvas/DUMMY"));
		Assert.True(G.CanTouchFlg);

		// Shop closes the not-purchased popup and opens the hint list. The number of active rows
		// must equal the number of hints whose stage is "1".
		var pop = Scene.Make("NotPurchasePop", Find("UICanvas").transform).AddComponent<NotPurchaseSaveScript>();
		Button("Shop", pop.transform, pop.OnShop);
		Tap("UICanvas/NotPurchasePop/Shop");
		Assert.False(On("UICanvas/NotPurchasePop"));
		Assert.True(Find("UICanvas/HintPop/HintList/Hint3").activeSelf);
		Assert.Equal(GameData.Instance.GetHintDic().Values.Count(h => h.stage == "1"), Find("UICanvas/HintPop/HintList").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
	}

	[Fact]
	public void DiagnosisPicksTheTypeFromTheTouchCounts()
	{
		Boot();
		// 12 picture touches and 5 sculpture touches give type "2"; 40 of each give type "8". The
		// popup is rebuilt each pass because Close destroys it.
		foreach (var (pic, sculpt, type, title) in new[] { (12, 5, "2", "絵画美術館のオーナータイプ"), (40, 40, "8", "彫刻の鑑定人タイプ") })
		{
			G.PictureTouchCount = pic;
			G.SculptureTouchCount = sculpt;
			GameObject pop = Root("Diagnosis", typeof(SNSScript));
			Scene.Make("Title", pop.transform, typeof(Text));
			Scene.Make("Contents", pop.transform, typeof(Text));
			var diag = pop.AddComponent<DiagnosisScript>();
			Button("Close", pop.transform, diag.OnClose);
			Host.Step();
			Assert.Equal(title, TextOf("Diagnosis/Title"));
			Assert.Equal(type, pop.GetComponent<SNSScript>().typeNo);
			Assert.StartsWith(type == "2" ? "絵画作品を10回以上" : "彫刻作品を35回以上", TextOf("Diagnosis/Contents"));
			Tap("Diagnosis/Close");
			Assert.True(pop == null);
		}
	}

	[Fact]
	public void DestroyPrefabGoesAtTheEndOfTheAnimationFrame()
	{
		Boot();
		GameObject fade = Root("Fade", typeof(DestroyPrefabScript));
		// The call itself does not remove the object. It is gone only after the next step.
		fade.GetComponent<DestroyPrefabScript>().DestoryPrefab();
		Assert.True(fade != null);
		Host.Step();
		Assert.True(fade == null);
	}

	[Fact]
	public void PlaySoundEventsPlayTheSeAndStopBothBgms()
	{
		Boot();
		AudioSource room = Find("SoundManager/roomAudioSource").GetComponent<AudioSource>(), bgm = Find("SoundManager/bgmAudioSource").GetComponent<AudioSource>();
		var script = Root("Anim", typeof(PlaySoundScript)).GetComponent<PlaySoundScript>();
		// Both BGMs are restarted before each event. Either private handler, PlaySE with "106" or
		// StopRoomBGM with no arguments, must stop both of them.
		foreach (string ev in new[] { "PlaySE", "StopRoomBGM" })
		{
			SoundManager.Instance.PlayRoomBGM("2", 1f);
			SoundManager.Instance.PlayBGM("1", 1f);
			Assert.True(room.isPlaying && bgm.isPlaying);
			// The handlers are non-public instance methods, so they are reached through
			// reflection.
			MethodInfo m = typeof(PlaySoundScript).GetMethod(ev, BindingFlags.Instance | BindingFlags.NonPublic);
			m.Invoke(script, ev == "PlaySE" ? new object[] { "106" } : null);
			Assert.False(room.isPlaying || bgm.isPlaying);
		}
		Assert.True(Printed("[sound] 106 on seAudioSource") && Printed("[log] Stop BGM"));
	}

	[Fact]
	public void HideFlgObjectHidesOrShowsByItsFlag()
	{
		Boot();
		// FLG_TUTORIAL_1 is set and FLG_TUTORIAL_4 is not. Kind 0 deactivates the object when its
		// flag is set; kind 1 enables the image only when the flag is set.
		G.SetEventFlg("FLG_TUTORIAL_1");
		GameObject Obj(string flg, int kind)
		{
			GameObject go = Root(flg + kind, typeof(Image));
			// The image starts disabled so the fact can see kind 1 enable it.
			go.GetComponent<Image>().enabled = false;
			var s = go.AddComponent<GimmickHideFlgObjectScript>();
			s.flgName = flg;
			s.kind = kind;
			return go;
		}
		GameObject hidden = Obj("FLG_TUTORIAL_1", 0), kept = Obj("FLG_TUTORIAL_4", 0), shown = Obj("FLG_TUTORIAL_1", 1), unset = Obj("FLG_TUTORIAL_4", 1);
		Host.Step();
		Assert.False(hidden.activeSelf);
		Assert.True(kept.activeSelf);
		Assert.True(shown.activeSelf && shown.GetComponent<Image>().enabled);
		Assert.False(unset.GetComponent<Image>().enabled);
	}

	[Fact]
	public void DelayShowObjectShowsAfterOneSecond()
	{
		Boot();
		GameObject show = Root("Show");
		show.SetActive(false);
		// The object is still inactive at 0.9 s and active by 1.1 s, so the delay lies between
		// them.
		Set(Root("Delay").AddComponent<GimmickDelayShowObjectScript>(), "_showObj", show);
		Host.Run(0.9f);
		Assert.False(show.activeSelf);
		Host.Run(0.2f);
		Assert.True(show.activeSelf);
	}

	[Fact]
	public void Shake2DJittersAroundItsPlaceEveryFrameAfterShake()
	{
		Boot();
		var shake = Root("Shake").AddComponent<GimmickShake2DScript>();
		Vector3 origin = new Vector3(5, 5, 0);
		shake.transform.position = origin;
		// The object stays at its origin until Shake is called.
		Host.Run(0.1f);
		Assert.Equal(origin, shake.transform.position);
		shake.Shake();
		// Over 30 steps every position stays within 0.2 of the origin, allowing for float error,
		// and more than 20 of them differ.
		var seen = Enumerable.Range(0, 30).Select(_ => { Host.Step(); return shake.transform.position; }).ToList();
		Assert.All(seen, p => Assert.True(Dist(p, origin) <= 0.2f + 1e-4f));
		Assert.True(seen.Distinct().Count() > 20);
	}

	[Fact]
	public void TapObjectSetActiveTogglesOpenAndClosed()
	{
		Boot();
		var room = Root("Room").AddComponent<GimmickTapObjectSetActive>();
		GameObject open = Scene.Make("Open", room.transform), close = Scene.Make("Close", room.transform), opt = Scene.Make("Opt", room.transform);
		open.SetActive(false);
		opt.SetActive(false);
		// The private fields are filled by name, including the SE id the tap plays.
		Set(room, "_openObj", open); Set(room, "_closeObj", close); Set(room, "_optObj", opt); Set(room, "_seStr", "117");
		Button("Door", room.transform, room.OnTap);
		// The first tap shows open and opt and hides close. The second tap reverses all three.
		Tap("Room/Door");
		Assert.True(open.activeSelf && opt.activeSelf && !close.activeSelf && Printed("[sound] 117 on"));
		Tap("Room/Door");
		Assert.True(!open.activeSelf && !opt.activeSelf && close.activeSelf);
	}

	[Fact]
	public void TapObjectMoveMovesTheDoorAndShowsWhatIsBehind()
	{
		Boot();
		var room = Root("Room").AddComponent<GimmickTapObjectMove>();
		GameObject door = Button("Door", room.transform, room.OnTap), inside = Scene.Make("Inside", room.transform);
		inside.SetActive(false);
		// The door moves to local position (1,2,0), and the hidden inside object is shown.
		Set(room, "pos", new Vector3(1, 2, 0)); Set(room, "_seTapStr", "116"); Set(room, "_tapObj", door); Set(room, "_showObj", inside);
		Tap("Room/Door");
		Assert.Equal(new Vector3(1, 2, 0), door.transform.localPosition);
		Assert.True(inside.activeSelf && Printed("[sound] 116 on"));
	}

	[Fact]
	public void TimerManagerTurnsAdsBackOnFiveMinutesAfterTheLastAd()
	{
		Boot();
		G.IsDisplayAds = false;
		// ADsTime is six minutes old, so the first step turns ads back on.
		G.ADsTime = DateTime.Now.AddMinutes(-6);
		var timer = Root("Timer").AddComponent<TimerManager>();
		Host.Step();
		Assert.True(G.IsDisplayAds);

		G.IsDisplayAds = false;
		// SetRecoveryTime restarts the wait. Ads are still off at 299 s and on by 301 s, which
		// brackets the 300 s threshold.
		timer.SetRecoveryTime();
		Host.Run(299f);
		Assert.False(G.IsDisplayAds);
		Host.Run(2f);
		Assert.True(G.IsDisplayAds);
	}

	[Fact]
	public void TapEffectEmitsWhereTheTouchIsReleased()
	{
		Boot();
		var fx = Root("TapEffect", typeof(ParticleSystem));
		var mgr = Root("TapEffectManager").AddComponent<TapEffectManager>();
		Set(mgr, "tapEffect", fx.GetComponent<ParticleSystem>());
		Set(mgr, "_camera", Root("Camera", typeof(Camera)).GetComponent<Camera>());
		Input.mousePosition = new Vector3(3, 4, 0);
		// Holding the press emits nothing. Emission happens once, on release.
		Input.SetPressed(true);
		Host.Run(0.1f);
		Assert.False(Printed("[effect]"));
		Input.SetPressed(false);
		Host.Run(0.1f);
		Assert.Single(Output, l => l.StartsWith("[effect] TapEffect x100"));
		// The effect is placed at the mouse x and y with z set to 10.
		Assert.Equal(new Vector3(3, 4, 10), fx.transform.position);
	}

	[Fact]
	public void BasicsCubesYoyoByTheirOffset()
	{
		Boot();
		var basics = Root("Basics").AddComponent<Basics>();
		basics.cubeA = Root("CubeA").transform;
		basics.cubeB = Root("CubeB").transform;
		// Cube B starts at (1,1,0). At 1 s both cubes are offset by (-2,2,0), B reaching (-1,3,0);
		// at 2 s they are back; at 2.5 s A is halfway, at (-1,1,0).
		basics.cubeB.position = new Vector3(1, 1, 0);
		Host.Run(1f);
		Near(new Vector3(-2, 2, 0), basics.cubeA.position);
		Near(new Vector3(-1, 3, 0), basics.cubeB.position);
		Host.Run(1f);
		Near(Vector3.zero, basics.cubeA.position);
		Near(new Vector3(1, 1, 0), basics.cubeB.position);
		Host.Run(0.5f);
		Near(new Vector3(-1, 1, 0), basics.cubeA.position);
	}

	[Fact]
	public void SequencesMoveRotateScaleAndYoyoBack()
	{
		Boot();
		var seq = Root("Sequences").AddComponent<Sequences>();
		Transform t = seq.target = Root("Target").transform;
		// At 1 s the target is at (2,2,0) with y rotation 135. At 2 s it is at (4,2,0) with scale
		// y 0.2. At 4 s it has returned to the origin with scale and rotation restored, and it is
		// at the origin again at 10 s.
		Host.Run(1f);
		Near(new Vector3(2, 2, 0), t.position);
		Assert.Equal(135f, t.localEulerAngles.y, 1);
		Host.Run(1f);
		Near(new Vector3(4, 2, 0), t.position);
		Assert.Equal(0.2f, t.localScale.y, 2);
		Host.Run(2f);
		Near(Vector3.zero, t.position);
		Assert.Equal(1f, t.localScale.y, 2);
		Assert.Equal(0f, t.localEulerAngles.y, 1);
		Host.Run(6f);
		Near(Vector3.zero, t.position);
	}

	/// <summary>The debug menu on Top: its buttons and its list prefab, a Button that calls DBGList.OnButton, with a Text.</summary>
	void DebugMenu()
	{
		// Loads Top, builds the hidden Scroll/Viewport/Content tree and a Row template, then taps
		// SetList to fill the list.
		Load(define.SceneNameTop, "");
		var dbg = Root("DBG").AddComponent<DBGScript>();
		GameObject scroll = Scene.Make("Scroll", dbg.transform);
		Scene.Make("Content", Scene.Make("Viewport", scroll.transform).transform);
		scroll.SetActive(false);
		GameObject row = Root("Row", typeof(Image), typeof(Button), typeof(DBGList));
		// The click is registered as a persistent call targeting the row's own DBGList.OnButton.
		row.GetComponent<Button>().onClick.persistent.Add(new UnityEngine.Events.UnityEvent.Persistent { target = row.GetComponent<DBGList>(), method = typeof(DBGList).GetMethod("OnButton") });
		Scene.Make("Label", row.transform, typeof(Text));
		Set(dbg, "prefab", (RectTransform)row.transform);
		Set(dbg, "scroll", scroll);
		Set(dbg, "sLabel", Scene.Make("Label", dbg.transform, typeof(Text)));
		foreach (var (name, act) in new (string, Action)[] { ("SetList", dbg.SetList), ("Up", dbg.StageUp), ("Down", dbg.StageDown),
			("Best", dbg.CompleteBestClear), ("Tutorial", dbg.RemoveTutorialFlg), ("Review", dbg.ReviewOff) })
			Button(name, dbg.transform, act);
		Tap("DBG/SetList");
	}

	[Fact]
	public void DebugMenuListsTheScenesAndEditsClearsFlagsAndReview()
	{
		Boot();
		DebugMenu();
		Transform content = Find("DBG/Scroll/Viewport/Content").transform;
		// SetList makes 32 rows. The first row is SCENE_HOLE_NO_1, labelled "Stage 1", and the
		// last is SCENE_PORTRAIT_PUZZLE.
		Assert.Equal(32, content.childCount);
		Assert.Equal("SCENE_HOLE_NO_1", content.GetChild(0).GetComponent<DBGList>().key);
		Assert.Equal("Stage 1", content.GetChild(0).GetComponentInChildren<Text>().text);
		Assert.Equal("SCENE_PORTRAIT_PUZZLE", content.GetChild(31).GetComponent<DBGList>().key);

		// Up twice and Down once leave only stage 1 cleared, and the label reads "1".
		Tap("DBG/Up"); Tap("DBG/Up"); Tap("DBG/Down");
		Assert.Equal(1, G.GetClearStageByNo("1"));
		Assert.Equal(0, G.GetClearStageByNo("2"));
		Assert.Equal("1", TextOf("DBG/Label"));
		// Best gives a clear count of 30 when queried with 2. One more Up leaves the count with no
		// argument at 30 as well.
		Tap("DBG/Best");
		Assert.Equal(30, G.GetClearStageCount(2));
		Tap("DBG/Up");
		Assert.Equal(30, G.GetClearStageCount());

		G.SetEventFlg("FLG_TUTORIAL_1");
		G.SetEventFlg("FLG_TUTORIAL_4");
		G.IsReview = true;
		// Tutorial clears both tutorial flags, and Review resets IsReview.
		Tap("DBG/Tutorial"); Tap("DBG/Review");
		Assert.False(Flg("FLG_TUTORIAL_1") || Flg("FLG_TUTORIAL_4"));
		Assert.False(G.IsReview);
	}

	[Fact]
	public void DebugListOpensTheStageOfItsRowWithTheRowApplied()
	{
		Boot();
		foreach (int stage in new[] { 27, 3 })
		{
			DebugMenu();
			// Rows are tapped by child index, so row stage - 1 opens that stage in the Game scene.
			Host.Tap(Find("DBG/Scroll/Viewport/Content").transform.GetChild(stage - 1).gameObject);
			Host.Step();
			Assert.Equal("Game", SceneManager.GetActiveScene().name);
			Assert.Equal(stage, StageNo);
			// only row 27 is in DBGData: its flags and archive file
			Assert.Equal(stage == 27, Flg("FLG_TUTORIAL_4") && G.GetArchiveData("file_ghoulian_1"));
		}
	}
}
