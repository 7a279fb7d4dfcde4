/*
 * Builds each desk, PC and shelf gimmick by hand under a bare object, wires its buttons straight
 * to the gimmick's handlers, then plays it through with taps and simulated time. It checks
 * sprites, active flags, sound lines and the item handed out. Every test keeps the same order:
 * register the event and load the stage, create the gimmick and set the fields its scene would
 * set, call Host.Step, and only then tap. Later asserts on start-up state, such as the PC key
 * label and the speaker's Animator, depend on that Step. The private helpers keep the wiring
 * short, and paths given to T, TapN and TapAll are relative to EventCanvas.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The desk, PC and shelf gimmicks, placed as their scenes place them.</summary>
public class DeskShelfTests : GameTest
{
	/// <summary>Stage n with the Inspector event "EVENT_TEST" that gives item_bar.</summary>
	void Open(int stage) { AddItemEvent("EVENT_TEST", "item_bar"); Stage(stage); }

	/// <summary>
	/// Creates the named object with no parent, adds the extra component types and then the
	/// gimmick. When eventName is true it gives the gimmick "EVENT_TEST", so a solve hands out the
	/// item_bar that Open registers. Pass false for gimmicks that give nothing.
	/// </summary>
	T Gimmick<T>(string name, bool eventName, params Type[] components) where T : MonoBehaviour
	{
		T s = Make(name, null, components).AddComponent<T>();
		if (eventName) Set(s, "eventName", "EVENT_TEST");
		return s;
	}

	/// <summary>Buttons "1".."n" (after a prefix) whose handler takes the tapped button.</summary>
	static List<GameObject> Keys(Transform parent, int n, Action<GameObject> onTap, string prefix = "")
	{
		var keys = new List<GameObject>();
		// k starts null and is assigned once Button returns. The lambda captures the variable, not
		// its value, so at tap time onTap receives the finished button. The list is in creation
		// order, so keys[0] is "1".
		for (int i = 1; i <= n; i++) { GameObject k = null; k = Button(prefix + i, parent, () => onTap(k)); keys.Add(k); }
		return keys;
	}

	/// <summary>Images "1".."n" under a new group.</summary>
	static GameObject Images(string name, Transform parent, int n)
	{
		// Names run "1".."n" in order, so gauges and symbol rows can be read back with paths such
		// as "Gauge_4/3" or "2".
		GameObject grp = Make(name, parent);
		for (int i = 1; i <= n; i++) Make(i.ToString(), grp.transform, typeof(Image));
		return grp;
	}

	/// <summary>Owns the item and selects it in the footer.</summary>

	/// <summary>Buttons "BTN_1".."BTN_n" wired to onTap(0..n-1), each with a child of the given component.</summary>
	static void Digits(Transform parent, int n, Action<int> onTap, string child, Type type)
	{
		// order copies i so that each lambda keeps its own index; capturing the loop variable
		// itself would hand every button n by the time it is tapped. Names are 1-based while the
		// handler gets 0-based indices, so BTN_1 drives slot 0.
		for (int i = 0; i < n; i++) { int order = i; Make(child, Button("BTN_" + (i + 1), parent, () => onTap(order)).transform, type); }
	}

	/// <summary>
	/// Returns the same object, so a part can be built, hidden and assigned in one expression.
	/// </summary>
	static GameObject Off(GameObject go) { go.SetActive(false); return go; }

	/// <summary>The hidden "_dummy" cover that a gimmick shows when solved.</summary>
	static GameObject Dummy(Component s) { GameObject d = Off(Make("Dummy", s.transform)); Set(s, "_dummy", d); return d; }

	/// <summary>
	/// Returns Tap's result; the tests assert false on it for keys and buttons that a gimmick is
	/// expected to have switched off.
	/// </summary>
	bool T(string path) { return Tap("EventCanvas/" + path); }

	/// <summary>Taps the keys named by the characters of keys, in order.</summary>
	void TapAll(string group, string keys) { foreach (char k in keys) T(group + k); }

	/// <summary>
	/// Asserts that every tap landed, so a counted run stops at the first tap that did not register
	/// instead of silently leaving a wrong count.
	/// </summary>
	void TapN(string path, int n) { for (int i = 0; i < n; i++) Assert.True(T(path)); }

	/// <summary>
	/// Gives null when the Image has no sprite, which is how an untouched image reads.
	/// </summary>
	static string Sprite(GameObject go) { return go.GetComponent<Image>().sprite?.name; }

	static string Sprite(Transform t, string path) { return Sprite(t.Find(path).gameObject); }


	/// <summary>
	/// Down raises a gauge and Up lowers it. Five Downs on Gauge_4 and then one Up leave image 3 on
	/// and image 4 off, so the fifth Down stopped at the top of the four-image gauge. Gauges 1, 2
	/// and 3 are then set to 4, 2 and 1. The wall shows only when the last level of 4,2,1,3 falls
	/// into place; sound 104 plays at once and the item arrives half a second later.
	/// </summary>
	[Fact]
	public void DeskBookGaugesOpenAtFourTwoOneThree()
	{
		Open(22);
		var s = Gimmick<GimmickDeskBookScript>("Books", true);
		s._dummyWall = Off(Make("Wall", s.transform));
		GameObject book = Make("Book", s.transform);
		for (int b = 1; b <= 4; b++)
		{
			Images("Gauge_" + b, book.transform, 4);
			Transform grp = Make("Button" + b, s.transform).transform;
			GameObject down = null, up = null;
			down = Button("Down", grp, () => s.OnTap(down));
			up = Button("Up", grp, () => s.OnTap(up));
		}
		Host.Step();

		TapN("Books/Button4/Down", 5);
		T("Books/Button4/Up");
		Assert.Equal("desk_drawer_book_on", Sprite(book.transform, "Gauge_4/3"));
		Assert.Equal("desk_drawer_book_off", Sprite(book.transform, "Gauge_4/4"));
		TapN("Books/Button1/Down", 4);
		TapN("Books/Button2/Down", 2);
		Assert.False(s._dummyWall.activeSelf);
		T("Books/Button3/Down");
		Assert.True(s._dummyWall.activeSelf);
		Assert.True(Printed("[sound] 104"));
		Host.Run(0.5f);
		Assert.True(Has("item_bar"));
	}

	/// <summary>
	/// A tapped key stops responding, so the second tap on key 1 returns false. The wrong sequence
	/// 1,2,3 empties inputOrder and frees the keys again, since 3,1,2 can then be entered from the
	/// start, showing the dummy and giving the item after the wait.
	/// </summary>
	[Fact]
	public void DeskAnimalBookKeysClearOnAWrongOrder()
	{
		Open(22);
		var s = Gimmick<GimmickDeskAnimalBookScript>("Animal", true);
		s.correctList = new List<int> { 3, 1, 2 };
		GameObject dummy = Dummy(s);
		GameObject keys = Make("Keys", s.transform);
		Set(s, "_keyGroup", keys);
		Keys(keys.transform, 3, s.OnTap);
		Host.Step();

		T("Animal/Keys/1");
		Assert.False(T("Animal/Keys/1"));
		T("Animal/Keys/2");
		T("Animal/Keys/3");
		Assert.Empty(s.inputOrder);
		Assert.False(dummy.activeSelf);

		TapAll("Animal/Keys/", "312");
		Assert.True(dummy.activeSelf);
		Host.Run(0.5f);
		Assert.True(Has("item_bar"));
	}

	/// <summary>
	/// Each button cycles its symbol through 1..4, starting from the initial 0. Five taps on button
	/// 3 run 1,2,3,4 and wrap to 1, which the sprite on symbol 3 confirms. With button 1 at 2 and
	/// button 2 at 3, the answer 2,4,1 is one tap away, and the fourth tap on button 2 gives the
	/// item with no wait.
	/// </summary>
	[Fact]
	public void DeskCardgameBoxSymbolsCycleToTheAnswer()
	{
		Open(22);
		var s = Gimmick<GimmickDeskCardgameBoxScript>("Box", true);
		s.correctList = new List<int> { 2, 4, 1 };
		s.inputOrder = new List<int> { 0, 0, 0 };
		GameObject kigou = Images("Kigou", s.transform, 3);
		Set(s, "_kigouGrp", kigou);
		Keys(Make("Btns", s.transform).transform, 3, s.OnTap);
		Host.Step();

		TapN("Box/Btns/1", 2);
		TapN("Box/Btns/3", 5);
		TapN("Box/Btns/2", 3);
		Assert.Equal("desk_drawer_book_hako_04_3", Sprite(kigou.transform, "2"));
		Assert.False(Has("item_bar"));
		T("Box/Btns/2");
		Assert.Equal("desk_drawer_book_hako_04_1", Sprite(kigou.transform, "3"));
		Assert.True(Has("item_bar"));
	}

	/// <summary>
	/// Builds the two-digit number PC, where Up raises the shown value and Commit judges it;
	/// eventName2 names a second event for a second correct number. The Text comes back through the
	/// out parameter, and the gimmick is returned so a test can change correctNum and correctNum2
	/// after Step.
	/// </summary>
	GimmickDeskPcInputNumberScript PcNumber(out Text text)
	{
		var s = Gimmick<GimmickDeskPcInputNumberScript>("PcNum", true);
		s.eventName2 = "EVENT_PC_NUM2";
		Dummy(s);
		GameObject num = Make("Num", s.transform, typeof(Text));
		Set(s, "_numText", num);
		text = num.GetComponent<Text>();
		Button("Up", s.transform, s.OnCountUpTap);
		Button("Commit", s.transform, s.OnCommit);
		Host.Step();
		return s;
	}

	/// <summary>
	/// Three Ups show "03", zero-padded to two digits. Committing it plays 144 and resets the
	/// display to "00". Committing the untouched "00" then plays 151 and gives item_bar, so with
	/// correctNum left unset the answer is 0.
	/// </summary>
	[Fact]
	public void DeskPcNumberWrongResetsAndTheDefaultZeroOpens()
	{
		Open(23);
		PcNumber(out Text text);
		TapN("PcNum/Up", 3);
		Assert.Equal("03", text.text);
		T("PcNum/Commit");
		Assert.True(Printed("[sound] 144"));
		Assert.Equal("00", text.text);
		Assert.False(Has("item_bar"));

		T("PcNum/Commit");
		Assert.True(Printed("[sound] 151"));
		Host.Run(0.5f);
		Assert.True(Has("item_bar"));
	}

	/// <summary>
	/// With correctNum 12 and correctNum2 5, committing 5 runs EVENT_PC_NUM2 and not EVENT_TEST:
	/// the portrait arrives and item_bar does not.
	/// </summary>
	[Fact]
	public void DeskPcNumberSecondAnswerRunsTheSecondEvent()
	{
		AddItemEvent("EVENT_PC_NUM2", "item_picture_portrait");
		Open(23);
		var s = PcNumber(out Text text);
		s.correctNum = 12;
		s.correctNum2 = 5;
		TapN("PcNum/Up", 5);
		T("PcNum/Commit");
		Host.Run(0.5f);
		Assert.True(Has("item_picture_portrait"));
		Assert.False(Has("item_bar"));
	}

	/// <summary>
	/// Each tap flips a slot between 0 and 1. One tap on slot 2 shows the red sprite and a second
	/// shows blue, so 1 reads red and 0 reads blue. State 1,0,0 gives nothing even after the wait;
	/// tapping slot 3 completes 1,0,1, and the item follows half a second later.
	/// </summary>
	[Fact]
	public void DeskPcNicoNicoTogglesRedAndBlue()
	{
		Open(23);
		var s = Gimmick<GimmickDeskPcInputNicoNicoScript>("Nico", true);
		s.correctList = new List<int> { 1, 0, 1 };
		s.inputOrder = new List<int> { 0, 0, 0 };
		GameObject kigou = Images("Kigou", s.transform, 3);
		Set(s, "_kigouGrp", kigou);
		Dummy(s);
		Keys(Make("Btns", s.transform).transform, 3, s.OnTap);
		Host.Step();

		T("Nico/Btns/1");
		T("Nico/Btns/2");
		Assert.Equal("desk_PC_PC_open_on_03_red", Sprite(kigou.transform, "2"));
		T("Nico/Btns/2");
		Assert.Equal("desk_PC_PC_open_on_03_blue", Sprite(kigou.transform, "2"));
		Host.Run(0.5f);
		Assert.False(Has("item_bar"));
		T("Nico/Btns/3");
		Host.Run(0.5f);
		Assert.True(Has("item_bar"));
	}

	/// <summary>
	/// After ten seconds with no tap, _normalHole is shown. Ten taps on meter 3 end with none of
	/// Gauge_3's images active. Levels 4 and 2 on meters 1 and 2 do not open anything; one tap on
	/// meter 3 makes 4,2,1 and shows the wall. The fourth image of Gauge_1 then carries its _04
	/// sprite, and the item follows after half a second.
	/// </summary>
	[Fact]
	public void DeskPcKigouMetersBounceAndOpenAtFourTwoOne()
	{
		Open(23);
		var s = Gimmick<GimmickDeskPcInputKigouScript>("Meter", true);
		s._dummyWall = Off(Make("Wall", s.transform));
		s._normalHole = Off(Make("Hole", s.transform));
		GameObject screen = Make("Screen", s.transform);
		for (int g = 1; g <= 3; g++) Images("Gauge_" + g, screen.transform, 5);
		Keys(Make("Btns", s.transform).transform, 3, s.OnTap, "Btn_");
		Host.Step();
		Host.Run(10f);
		Assert.True(s._normalHole.activeSelf);

		TapN("Meter/Btns/Btn_3", 10); // 1,2,3,4,5,4,3,2,1,0
		Assert.Equal(0, screen.transform.Find("Gauge_3").Cast<Transform>().Count(t => t.gameObject.activeSelf));
		TapN("Meter/Btns/Btn_1", 4);
		TapN("Meter/Btns/Btn_2", 2);
		Assert.False(s._dummyWall.activeSelf);
		T("Meter/Btns/Btn_3");
		Assert.Equal("desk_PC_PC_open_on_02_up_mater_04", Sprite(screen.transform, "Gauge_1/4"));
		Assert.True(s._dummyWall.activeSelf);
		Host.Run(0.5f);
		Assert.True(Has("item_bar"));
	}

	/// <summary>
	/// The stage is loaded without Open because this gimmick hands out nothing. Only one of the
	/// five pages is active at a time: page 1 at start, Prev from 1 wraps to 5, and two Nexts go 1
	/// and then 2. shown() joins every active page name, so a second visible page would break the
	/// compare.
	/// </summary>
	[Fact]
	public void DeskPcImageSlideWrapsFiveToOne()
	{
		Stage(23);
		var s = Gimmick<GimmickDeskPcImageSlideScript>("Slide", false);
		GameObject pages = Images("Pages", s.transform, 5);
		Set(s, "_group", pages);
		Button("Prev", s.transform, () => s.ClickArrow("Prev"));
		Button("Next", s.transform, () => s.ClickArrow("Next"));
		Host.Step();
		Func<string> shown = () => string.Join(",", pages.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
		Assert.Equal("1", shown());
		T("Slide/Prev");
		Assert.Equal("5", shown());
		TapN("Slide/Next", 2);
		Assert.Equal("2", shown());
		Assert.True(Printed("[sound] 114"));
	}

	/// <summary>
	/// After Step, key B's Text child reads its own name. Seven A taps fill "AAAAAAA", and the
	/// eighth character empties the form rather than growing it. A wrong "B" is cleared by Return
	/// with no item, while Return on the empty form gives item_bar, since no answer is set here.
	/// </summary>
	[Fact]
	public void InputPcKeyboardClearsAtEightAndOpensOnTheDefaultEmptyAnswer()
	{
		Open(23);
		var s = Gimmick<GimmickInputPcScript>("Pc", true);
		s.keyGroup = Make("Keys", s.transform);
		foreach (string k in new[] { "A", "B" })
		{
			GameObject key = null;
			key = Button(k, s.keyGroup.transform, () => s.OnTap(key));
			Make("Text", key.transform, typeof(Text));
		}
		s.returnBtn = Button("Return", s.transform, s.OnTapReturn);
		s.formObj = Make("Form", s.transform);
		Text form = Make("Text", s.formObj.transform, typeof(Text)).GetComponent<Text>();
		Host.Step();
		Assert.Equal("B", Find("EventCanvas/Pc/Keys/B/Text").GetComponent<Text>().text);

		TapN("Pc/Keys/A", 7);
		Assert.Equal("AAAAAAA", form.text);
		T("Pc/Keys/B");
		Assert.Equal("", form.text);
		T("Pc/Keys/B");
		T("Pc/Return");
		Assert.Equal("", form.text);
		Assert.False(Has("item_bar"));
		T("Pc/Return");
		Assert.True(Has("item_bar"));
	}

	/// <summary>
	/// The Japanese instance keeps its text after the culture switches to en-US, so each instance
	/// picks its text when it starts. That is why each instance is stepped before the next culture
	/// change. The finally block restores the previous culture so that later tests do not inherit
	/// en-US.
	/// </summary>
	[Fact]
	public void InputPcDeliveryTextFollowsTheSystemLanguage()
	{
		Stage(23);
		CultureInfo before = CultureInfo.CurrentUICulture;
		try
		{
			CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
			Text ja = Gimmick<GimmickInputPcDeliveryText>("Ja", false, typeof(Text)).GetComponent<Text>();
			Host.Step();
			CultureInfo.CurrentUICulture = new CultureInfo("en-US");
			Text en = Gimmick<GimmickInputPcDeliveryText>("En", false, typeof(Text)).GetComponent<Text>();
			Host.Step();
			Assert.Equal("配達完了", ja.text);
			Assert.Equal("Delivery complete", en.text);
		}
		finally { CultureInfo.CurrentUICulture = before; }
	}

	/// <summary>
	/// Symbols run 1..9 from 0 and wrap: nine taps on slot 2 reach 9 and the tenth shows 1. Against
	/// correctList 2,1 the second slot is then already right. One tap on slot 1 gives 1,1 and
	/// nothing, and a second makes 2,1 and gives the item without a wait.
	/// </summary>
	[Fact]
	public void InputPcKigouSymbolsWrapNineToOne()
	{
		Open(23);
		var s = Gimmick<GimmickInputPcKigouScript>("Symbol", true);
		s.correctList = new List<int> { 2, 1 };
		s.inputOrder = new List<int> { 0, 0 };
		GameObject kigou = Images("Kigou", s.transform, 2);
		Set(s, "_kigouGrp", kigou);
		Keys(Make("Btns", s.transform).transform, 2, s.OnTap);
		Host.Step();

		TapN("Symbol/Btns/2", 9);
		Assert.Equal("desk_pc_up_9", Sprite(kigou.transform, "2"));
		T("Symbol/Btns/2");
		Assert.Equal("desk_pc_up_1", Sprite(kigou.transform, "2"));
		T("Symbol/Btns/1");
		Assert.False(Has("item_bar"));
		T("Symbol/Btns/1");
		Assert.True(Has("item_bar"));
	}

	/// <summary>
	/// Both Animators are disabled by hand before their gimmick starts. Only the one started after
	/// FLG_STAGE23_PLAY_PC_MUSIC is set turns its Animator on; setting the flag later leaves the
	/// first one off.
	/// </summary>
	[Fact]
	public void DeskSpeakerMovesOnlyWithTheMusicFlag()
	{
		Stage(23);
		Animator still = Gimmick<GimmickDeskMoveSpeakerScript>("Still", false, typeof(Animator)).GetComponent<Animator>();
		still.enabled = false;
		Host.Step();
		GameData.Instance.SetEventFlg("FLG_STAGE23_PLAY_PC_MUSIC");
		Animator moving = Gimmick<GimmickDeskMoveSpeakerScript>("Moving", false, typeof(Animator)).GetComponent<Animator>();
		moving.enabled = false;
		Host.Step();
		Assert.False(still.enabled);
		Assert.True(moving.enabled);
	}

	/// <summary>
	/// Each key gets an Animator after Keys builds it. Tapping 1,2,3 plays note sounds from
	/// _noteSeStr (313 among them) and, being wrong against 3,1,2, empties inputOrder. Entering
	/// 3,1,2 gives item_bar at once and destroys the gimmick, which Unity's overloaded == reports
	/// as s == null.
	/// </summary>
	[Fact]
	public void DeskPianoPlaysNotesAndOpensOnTheMelody()
	{
		Open(23);
		var s = Gimmick<GimmickDeskPianoPlayScript>("Piano", true);
		s.correctList = new List<int> { 3, 1, 2 };
		s._noteSeStr = new List<string> { "303", "313", "314" };
		Dummy(s);
		Set(s, "_autoBtn", Make("Auto", s.transform));
		GameObject keys = Make("Keys", s.transform);
		Set(s, "_keyGroup", keys);
		foreach (GameObject k in Keys(keys.transform, 3, s.OnTapKey)) k.AddComponent<Animator>();
		Host.Step();

		TapAll("Piano/Keys/", "123");
		Assert.True(Printed("[sound] 313"));
		Assert.Empty(s.inputOrder);
		TapAll("Piano/Keys/", "312");
		Assert.True(Has("item_bar"));
		Assert.True(s == null);
	}

	/// <summary>
	/// Tapping the hole without item_pencil selected leaves rubCnt at 0. With the pencil held, two
	/// taps leave rubCnt at 1, the pencil shown and sound 153. After each run's second, the
	/// shavings sprite moves to kasu01 and then to kasu02, and only the third run hands out the
	/// item.
	/// </summary>
	[Fact]
	public void DeskSharpenerNeedsThePencilAndClearsOnTheThirdRun()
	{
		Open(20);
		var s = Gimmick<GimmickDeskPencilSharpenerScript>("Sharpener", true);
		GameObject pencil = Off(Make("Pencil", s.transform, typeof(Animator)));
		GameObject kasu = Off(Make("Kasu", s.transform, typeof(Image)));
		Set(s, "_insertPencil", pencil);
		Set(s, "_kasuObj", kasu);
		s.tapObj = Button("Hole", s.transform, s.OnTapPencilHole);
		Host.Step();

		T("Sharpener/Hole");
		Assert.Equal(0, s.rubCnt);
		Hold("item_pencil");
		T("Sharpener/Hole");
		T("Sharpener/Hole");
		Assert.Equal(1, s.rubCnt);
		Assert.True(pencil.activeSelf);
		Assert.True(Printed("[sound] 153"));
		Host.Run(1f);
		Assert.Equal("desk_kezuri_kasu01", Sprite(kasu));
		T("Sharpener/Hole");
		Host.Run(1f);
		Assert.Equal("desk_kezuri_kasu02", Sprite(kasu));
		Assert.False(Has("item_bar"));
		T("Sharpener/Hole");
		Host.Run(1f);
		Assert.True(Has("item_bar"));
	}

	/// <summary>
	/// Without the magnet a tapped nail stays. With it, each tapped nail leaves the active scene;
	/// GameObject.Find only finds active objects. Taking the fourth nail plays seClearStr (104) and
	/// gives the item at once.
	/// </summary>
	[Fact]
	public void DeskNailsNeedTheMagnetAndClearAtTheFourth()
	{
		Open(10);
		var s = Gimmick<GimmickDeskRemoveNailScript>("Nails", true);
		s.seTapStr = "119";
		s.seClearStr = "104";
		Keys(s.transform, 4, s.OnTap);
		Host.Step();

		T("Nails/1");
		Assert.True(Find("EventCanvas/Nails/1").activeSelf);
		Hold("item_magnet");
		for (int i = 1; i <= 3; i++) T("Nails/" + i);
		Assert.Null(GameObject.Find("EventCanvas/Nails/1"));
		Assert.False(Has("item_bar"));
		T("Nails/4");
		Assert.True(Printed("[sound] 104"));
		Assert.True(Has("item_bar"));
	}

	/// <summary>
	/// The gimmick sits on the switch button itself, so it can only be added once the button
	/// exists; its OnTap is then added as a second listener. Each tap flips the sibling Image
	/// between the on and off sprites and plays _seStr.
	/// </summary>
	[Fact]
	public void DeskLampTogglesTheSiblingImage()
	{
		Stage(22);
		GameObject lamp = Make("Lamp", null);
		GameObject image = Make("Image", lamp.transform, typeof(Image));
		GameObject sw = Button("Switch", lamp.transform, () => { });
		var s = sw.AddComponent<GimmickDeskLeftLightScript>();
		Set(s, "_seStr", "108");
		sw.GetComponent<Button>().onClick.AddListener(s.OnTap);
		Host.Step();

		T("Lamp/Switch");
		Assert.Equal("desk_light_bg_on", Sprite(image));
		Assert.True(Printed("[sound] 108"));
		T("Lamp/Switch");
		Assert.Equal("desk_light_bg_off", Sprite(image));
	}

	/// <summary>
	/// Tapping hole 1 without item_spanner leaves inputOrder[0] at 0. With the spanner, the hole
	/// gets the opened sprite and its button stops responding, so each hole opens only once.
	/// correctList 1,0,1,0 needs holes 1 and 3; opening hole 3 plays 119 and gives the item at
	/// once.
	/// </summary>
	[Fact]
	public void DeskAntennaHolesNeedTheSpanner()
	{
		Open(16);
		var s = Gimmick<GimmickDeskWindowAntennaNicoNicoScript>("Antenna", true);
		s.correctList = new List<int> { 1, 0, 1, 0 };
		s.inputOrder = new List<int> { 0, 0, 0, 0 };
		Set(s, "_kigouGrp", Make("Kigou", s.transform));
		List<GameObject> holes = Keys(s.transform, 4, s.OnTap);
		Host.Step();

		T("Antenna/1");
		Assert.Equal(0, s.inputOrder[0]);
		Hold("item_spanner");
		T("Antenna/1");
		Assert.Equal("window_antenna_ana", Sprite(holes[0]));
		Assert.False(T("Antenna/1"));
		Assert.False(Has("item_bar"));
		T("Antenna/3");
		Assert.True(Printed("[sound] 119"));
		Assert.True(Has("item_bar"));
	}

	/// <summary>
	/// One tap on BTN_1 and three on BTN_4 give 1,0,0,3 against 1,2,0,3. The wrong commit zeroes
	/// only the first two digits, so BTN_1's sprite returns to 0 while BTN_4 keeps 3. Entering 1
	/// and 2 again then commits 1,2,0,3 and opens.
	/// </summary>
	[Fact]
	public void ShelfTabletNumWrongResetsTheFirstTwoDigits()
	{
		Open(16);
		var s = Gimmick<GimmickShelfTabletNumScript>("Tablet", true);
		s.correctList = new List<int> { 1, 2, 0, 3 };
		s.inputOrder = new List<int> { 0, 0, 0, 0 };
		Dummy(s);
		Digits(s.transform, 4, s.OnTap, "Image", typeof(Image));
		Button("Commit", s.transform, s.OnCommitTap);
		Host.Step();

		T("Tablet/BTN_1");
		TapN("Tablet/BTN_4", 3);
		T("Tablet/Commit");
		Assert.Equal("num_02_0", Sprite(s.transform, "BTN_1/Image"));
		Assert.Equal("num_02_3", Sprite(s.transform, "BTN_4/Image"));
		Assert.Equal(new List<int> { 0, 0, 0, 3 }, s.inputOrder);

		T("Tablet/BTN_1");
		TapN("Tablet/BTN_2", 2);
		T("Tablet/Commit");
		Host.Run(0.5f);
		Assert.True(Has("item_bar"));
	}

	/// <summary>
	/// Commit on the wrong 0,1,3 changes nothing, and the gimmick judges after every digit tap. The
	/// five taps on BTN_1 must therefore leave it at its correct 0, because the fourth tap on
	/// BTN_3, making 4, is the one that shows the dummy.
	/// </summary>
	[Fact]
	public void ShelfTabletImagesJudgeOnEveryTap()
	{
		Open(16);
		var s = Gimmick<GimmickShelfTabletImageScript>("Tablet", true);
		s.correctList = new List<int> { 0, 1, 4 };
		s.inputOrder = new List<int> { 0, 0, 0 };
		GameObject dummy = Dummy(s);
		Digits(s.transform, 3, s.OnTap, "Image", typeof(Image));
		Button("Commit", s.transform, s.OnCommitTap);
		Host.Step();

		TapN("Tablet/BTN_1", 5);
		Assert.Equal("shelf_phone_03_1", Sprite(s.transform, "BTN_1/Image"));
		T("Tablet/BTN_2");
		TapN("Tablet/BTN_3", 3);
		T("Tablet/Commit");
		Assert.False(dummy.activeSelf);
		T("Tablet/BTN_3");
		Assert.True(dummy.activeSelf);
		Host.Run(0.5f);
		Assert.True(Has("item_bar"));
	}

	/// <summary>
	/// Start plays the move animation, and sound 125 follows a second later. Stopping at 0.5 gives
	/// nothing. Pressing Start again restarts the slider from 0; stopping at 0.65 disables the
	/// Start button and gives the item after a second, so 0.65 lies inside the accepted window and
	/// 0.5 does not.
	/// </summary>
	[Fact]
	public void ShelfTabletMeterStopsInsideTheWindowOnly()
	{
		Open(16);
		var s = Gimmick<GimmickSheflTabletMeterScript>("Meter", true, typeof(Animator));
		Slider slider = Make("Slider", s.transform, typeof(Slider)).GetComponent<Slider>();
		Set(s, "_slider", slider.gameObject);
		Set(s, "_startBtn", Button("Start", s.transform, s.OnTap));
		Host.Step();

		T("Meter/Start");
		Assert.True(Printed("[anim] Meter: Anim_move_tablet_meter"));
		Host.Run(1f);
		Assert.True(Printed("[sound] 125"));
		slider.value = 0.5f; // where the animation stands when the player stops it
		T("Meter/Start");
		Host.Run(1f);
		Assert.False(Has("item_bar"));

		T("Meter/Start");
		Assert.Equal(0f, slider.value);
		slider.value = 0.65f;
		T("Meter/Start");
		Assert.False(Find("EventCanvas/Meter/Start").GetComponent<Button>().enabled);
		Host.Run(1f);
		Assert.True(Has("item_bar"));
	}

	/// <summary>
	/// currentOrder true,false,true stands for Left, Right, Left. Three Lefts leave tapCount at 0
	/// with the dummy hidden. The right order shows the dummy with 104, after which Left no longer
	/// responds and the item arrives half a second later.
	/// </summary>
	[Fact]
	public void ShelfLeftDrawerOpensOnTheLeftRightOrder()
	{
		Open(16);
		var s = Gimmick<GimmickShelfLeftDrawerScript>("Drawer", true);
		s.currentOrder = new List<bool> { true, false, true };
		GameObject dummy = Dummy(s);
		Set(s, "_leftObj", Button("Left", s.transform, () => s.OnTap(true)));
		Set(s, "_rightObj", Button("Right", s.transform, () => s.OnTap(false)));
		Host.Step();

		TapN("Drawer/Left", 3);
		Assert.False(dummy.activeSelf);
		Assert.Equal(0, s.tapCount);
		foreach (string k in new[] { "Left", "Right", "Left" }) T("Drawer/" + k);
		Assert.True(dummy.activeSelf);
		Assert.True(Printed("[sound] 104"));
		Assert.False(T("Drawer/Left"));
		Host.Run(0.5f);
		Assert.True(Has("item_bar"));
	}

	/// <summary>
	/// Of two back-to-back taps, only one counts (tapCount 1, status=1), so a tap only counts once
	/// the previous step has had time to run. With two seconds between taps, the third reaches
	/// status=3 and sound 127. The item arrives two seconds later and the gimmick is destroyed.
	/// </summary>
	[Fact]
	public void ShelfRightDrawerOpensAfterThreeSlowTaps()
	{
		Open(16);
		var s = Gimmick<GimmickShelfRightDrawerScript>("Drawer", true, typeof(Animator));
		Button("Tap", s.transform, s.OnTap);
		Host.Step();

		TapN("Drawer/Tap", 2);
		Assert.Equal(1, s.tapCount);
		Assert.True(Printed("[anim] Drawer: status=1"));
		for (int i = 0; i < 2; i++) { Host.Run(2f); T("Drawer/Tap"); }
		Assert.True(Printed("[anim] Drawer: status=3"));
		Assert.True(Printed("[sound] 127"));
		Assert.False(Has("item_bar"));
		Host.Run(2f);
		Assert.True(Has("item_bar"));
		Assert.True(s == null);
	}

	/// <summary>
	/// Each button raises its digit by one from 0 and shows it in its Text. Against 2,0,1, one tap
	/// on BTN_3 gives 1 and one on BTN_1 shows "1". A second BTN_1 tap makes 2,0,1, showing the
	/// dummy with 104.
	/// </summary>
	[Fact]
	public void ShelfDiamondLockOpensOnItsDigits()
	{
		Open(16);
		var s = Gimmick<GimmickShelfRightDrawerDiamondlScript>("Lock", true);
		s.correctList = new List<int> { 2, 0, 1 };
		s.inputOrder = new List<int> { 0, 0, 0 };
		GameObject dummy = Dummy(s);
		Digits(s.transform, 3, s.OnTap, "Text", typeof(Text));
		Host.Step();

		T("Lock/BTN_3");
		T("Lock/BTN_1");
		Assert.Equal("1", Find("EventCanvas/Lock/BTN_1/Text").GetComponent<Text>().text);
		Assert.False(dummy.activeSelf);
		T("Lock/BTN_1");
		Assert.True(dummy.activeSelf);
		Assert.True(Printed("[sound] 104"));
		Host.Run(0.5f);
		Assert.True(Has("item_bar"));
	}

	/// <summary>
	/// Builds the box with two inputs: three switch keys judged against 2,3,1 under EVENT_TEST, and
	/// two screws under EVENT_COLOR_BOX_NEJI. The gimmick is returned so a test can read
	/// inputOrder.
	/// </summary>
	GimmickShelfColorInputBoxScript ColorBox()
	{
		var s = Gimmick<GimmickShelfColorInputBoxScript>("ColorBox", true);
		s.eventName2 = "EVENT_COLOR_BOX_NEJI";
		s.correctList = new List<int> { 2, 3, 1 };
		GameObject keys = Make("Keys", s.transform);
		Set(s, "_keyGroup", keys);
		Set(s, "_lid", Make("Lid", s.transform));
		Dummy(s);
		Set(s, "_seTapStr", "108");
		Keys(keys.transform, 3, s.OnTapSwitch);
		Keys(Make("Neji", s.transform).transform, 2, s.OnTapNeji);
		Host.Step();
		return s;
	}

	/// <summary>
	/// Key 1, already pressed in this sequence, returns false when tapped again. Tapping 3 ends the
	/// wrong order 1,2,3 and clears inputOrder; 2,3,1 then opens the box and destroys the gimmick.
	/// </summary>
	[Fact]
	public void ShelfColorBoxKeysResetOnAWrongOrder()
	{
		Open(16);
		var s = ColorBox();
		TapAll("ColorBox/Keys/", "12");
		Assert.False(T("ColorBox/Keys/1"));
		T("ColorBox/Keys/3");
		Assert.Empty(s.inputOrder);
		TapAll("ColorBox/Keys/", "231");
		Assert.True(Has("item_bar"));
		Assert.True(s == null);
	}

	/// <summary>
	/// Only the screw event is registered, through Stage rather than Open. Without item_spanner a
	/// screw stays; with it each tapped screw leaves the active scene, and removing the second
	/// plays 119 and gives the portrait.
	/// </summary>
	[Fact]
	public void ShelfColorBoxScrewsNeedTheSpanner()
	{
		AddItemEvent("EVENT_COLOR_BOX_NEJI", "item_picture_portrait");
		Stage(16);
		ColorBox();
		T("ColorBox/Neji/1");
		Assert.True(Find("EventCanvas/ColorBox/Neji/1").activeSelf);
		Hold("item_spanner");
		T("ColorBox/Neji/1");
		Assert.Null(GameObject.Find("EventCanvas/ColorBox/Neji/1"));
		Assert.False(Has("item_picture_portrait"));
		T("ColorBox/Neji/2");
		Assert.True(Printed("[sound] 119"));
		Assert.True(Has("item_picture_portrait"));
	}

	/// <summary>
	/// The corner tap hides the corner, swaps the memo to its lifted sprite and plays 124. Tapping
	/// the memo without item_pencil leaves the map hidden; with the pencil the map shows and the
	/// item follows half a second later.
	/// </summary>
	[Fact]
	public void ShelfPencilMemoLiftsThenRubsWithThePencil()
	{
		Open(20);
		var s = Gimmick<GimmickShelfPencilMemoScript>("Memo", true);
		s.memoObj = Make("MemoImg", s.transform, typeof(Image));
		s.pencilMap = Off(Make("Map", s.transform));
		s.cernerObj = Button("Corner", s.transform, s.OnTapCorner);
		s.tapObj = Off(Button("Tap", s.transform, s.OnTapMemo));
		Host.Step();

		T("Memo/Corner");
		Assert.False(s.cernerObj.activeSelf);
		Assert.Equal("shelf_memo_up_02", Sprite(s.memoObj));
		Assert.True(Printed("[sound] 124"));
		T("Memo/Tap");
		Assert.False(s.pencilMap.activeSelf);
		Hold("item_pencil");
		T("Memo/Tap");
		Assert.True(s.pencilMap.activeSelf);
		Host.Run(0.5f);
		Assert.True(Has("item_bar"));
	}

	/// <summary>
	/// Rings start with their Images disabled. Each tap enables the next ring and colours it from
	/// colorMap by the key tapped, so after 1,2,3,4 ring 4 is on and ring 2 has key 2's colour.
	/// Half a second after a wrong four the rings are disabled again. 3,1,4,2 gives ring 1 key 3's
	/// colour and the item.
	/// </summary>
	[Fact]
	public void ShelfRingTossColoursRingsAndResetsOnAWrongOrder()
	{
		Open(16);
		var s = Gimmick<GimmickShelfWanageScript>("Wanage", true);
		s.correctList = new List<int> { 3, 1, 4, 2 };
		GameObject dummy = Dummy(s);
		GameObject keys = Make("Keys", s.transform);
		Set(s, "_keyGroup", keys);
		GameObject rings = Images("Rings", s.transform, 4);
		foreach (Transform r in rings.transform) r.GetComponent<Image>().enabled = false;
		Set(s, "_wanage", rings);
		Set(s, "_seTapStr", "108");
		Keys(keys.transform, 4, s.OnTap);
		Host.Step();
		Func<int, Image> ring = n => rings.transform.Find(n.ToString()).GetComponent<Image>();

		TapAll("Wanage/Keys/", "1234");
		Assert.True(ring(4).enabled);
		Assert.Equal(s.colorMap["2"], ring(2).color);
		Host.Run(0.5f);
		Assert.False(ring(4).enabled);
		Assert.False(dummy.activeSelf);
		Assert.False(Has("item_bar"));

		TapAll("Wanage/Keys/", "3142");
		Assert.Equal(s.colorMap["3"], ring(1).color);
		Host.Run(0.5f);
		Assert.True(Has("item_bar"));
	}
}
