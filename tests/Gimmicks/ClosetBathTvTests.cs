/*
 * Builds each gimmick by hand, with the child objects and private fields its script reads, and
 * drives it with taps and drags. It then checks the inventory, sprites, positions, alphas and
 * printed lines. Each test calls Open first, so that both test events exist and the stage is
 * loaded. Gimmick then makes the root, adds a camera and collider for swipe gimmicks, and wires Ev
 * and Ev2 in. Buttons, Three, On, Seq, At and Sprite keep the wiring and the lookups short, and
 * every lookup goes under EventCanvas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The closet, bathroom, toilet, washer, balcony and TV box gimmicks, placed as their scenes place them.</summary>
public class ClosetBathTvTests : GameTest
{
	/// <summary>
	/// Each gimmick's eventName and eventName2 point here, so a gimmick that opens shows up as Item
	/// or Item2 in the inventory.
	/// </summary>
	const string Ev = "EVENT_TEST_GIMMICK", Ev2 = "EVENT_TEST_GIMMICK_2";
	// items that no stage gives beforehand (contents 99)
	const string Item = "item_picture_portrait", Item2 = "item_bar";

	/// <summary>Opens a stage whose gimmick events (Inspector eventName, eventName2) give Item and Item2.</summary>
	void Open(int stage)
	{
		AddItemEvent(Ev, Item);
		AddItemEvent(Ev2, Item2);
		Stage(stage);
	}

	/// <summary>The gimmick's root object under the EventCanvas (with a collider under the pointer for a swipe).</summary>
	static T Gimmick<T>(string name, Transform parent = null, bool swipe = false) where T : MonoBehaviour
	{
		GameObject go = Make(name, parent);
		if (swipe)
		{
			// A swipe needs a UICamera and a collider under the pointer. The camera is made once
			// per test, and the 200×200 box is what decides whether a drag lands on the gimmick.
			if (GameObject.Find("UICamera") == null) Scene.Make("UICamera", null, typeof(Camera));
			go.AddComponent<BoxCollider>().size = new Vector3(200, 200, 1);
		}
		T script = go.AddComponent<T>();
		// Type.GetField(string) finds only public fields, so the event names are set only on
		// scripts that declare them publicly.
		if (typeof(T).GetField("eventName") != null) Set(script, "eventName", Ev);
		if (typeof(T).GetField("eventName2") != null) Set(script, "eventName2", Ev2);
		return script;
	}

	/// <summary>Buttons prefix+1..n under parent, each wired to onTap(index, button).</summary>
	static GameObject[] Buttons(Transform parent, string prefix, int n, Action<int, GameObject> onTap, string child = null)
	{
		var list = new GameObject[n];
		for (int i = 0; i < n; i++)
		{
			// The copy gives each closure its own index. The closure reads list[order] when
			// tapped, after the array is full. Names run 1..n while onTap gets 0..n-1.
			int order = i;
			list[i] = Button(prefix + (i + 1), parent, () => onTap(order, list[order]));
			if (child != null) Make(child, list[i].transform, child == "Text" ? typeof(Text) : typeof(Image));
		}
		return list;
	}

	static void Three(Component c, string kind, GameObject[] objs)
	{
		// Fills _leftX, _centerX and _rightX from objs[0], objs[1] and objs[2].
		Set(c, "_left" + kind, objs[0]); Set(c, "_center" + kind, objs[1]); Set(c, "_right" + kind, objs[2]);
	}

	/// <summary>Taps EventCanvas/path, times over.</summary>
	void On(string path, int times = 1) { for (int i = 0; i < times; i++) Tap("EventCanvas/" + path); }

	/// <summary>Taps EventCanvas/prefix+name for each space-separated name.</summary>
	void Seq(string prefix, string names) { foreach (string n in names.Split(' ')) On(prefix + n); }

	/// <summary>
	/// The tests read null here as hidden or destroyed. For example, a Hidden Dummy becomes
	/// findable while a gimmick blocks input, and null again afterwards.
	/// </summary>
	static GameObject At(string path) { return GameObject.Find("EventCanvas/" + path); }

	static string Sprite(string path) { return At(path).GetComponent<Image>().sprite.name; }


	// ---- Closet ----

	void Panel()
	{
		var s = Gimmick<GimmickClosetPanelScript>("Panel");
		Set(s, "_dummy", Hidden("Dummy", s.transform));
		// The Lid's Animator starts disabled, so it becoming enabled is how the tests see the
		// panel opening.
		Set(s, "_lid", Make("Lid", s.transform, typeof(Animator)));
		s.transform.Find("Lid").GetComponent<Animator>().enabled = false;
		var dials = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			dials[i] = Make((i + 1).ToString(), s.transform);
			// Every dial starts at "A".
			Make("Text", dials[i].transform, typeof(Text)).GetComponent<Text>().text = "A";
			// btn is assigned after Button returns, and the closure reads it only when tapped, so
			// each tap passes its own button.
			foreach (string b in new[] { "Up", "Down" }) { GameObject btn = null; btn = Button(b, dials[i].transform, () => s.OnTap(btn)); }
		}
		Three(s, "Dial", dials);
		Host.Step();
	}

	/// <summary>
	/// The three dial letters, left to right.
	/// </summary>
	static string Letters() { return string.Join("", new[] { 1, 2, 3 }.Select(d => At("Panel/" + d + "/Text").GetComponent<Text>().text)); }

	[Fact]
	public void ClosetPanelOpensAtCutWhenTheExtraStageWasPlayed()
	{
		Open(12);
		// Needs both extra_id 3 in PlayerPrefs and a clear record for stage 3. Up twice takes A to
		// C; down six times wraps A to Z, Y, X, W, V, U; one more down takes U to T.
		PlayerPrefs.SetInt("extra_id", 3);
		GameData.Instance.SetClearStage("3", 1);
		Panel();
		On("Panel/1/Up", 2);
		On("Panel/2/Down", 6);
		On("Panel/3/Down", 6);
		Assert.Equal("CUU", Letters());
		Assert.False(At("Panel/Lid").GetComponent<Animator>().enabled);
		On("Panel/3/Down");
		Assert.Equal("CUT", Letters());
		Assert.True(At("Panel/Lid").GetComponent<Animator>().enabled);
		Assert.False(Has(Item));
		Host.Run(1f);
		Assert.True(Has(Item));
	}

	[Fact]
	public void ClosetPanelShowsDashesAndBlocksWithoutAnExtraPlayRecord()
	{
		Open(12);
		PlayerPrefs.SetInt("extra_id", 3);
		// Without the clear record the dials show "---" and the Dummy covers the panel.
		Panel();
		Assert.Equal("---", Letters());
		Assert.NotNull(At("Panel/Dummy"));
	}

	[Fact]
	public void ClosetArrowSwitchOpensItsDrawerAndClearsAWrongOrder()
	{
		Open(14);
		var s = Gimmick<GimmickClosetArrowSwitchScript>("Drawer");
		GameObject outObj = Make("Out", s.transform), inObj = Hidden("In", s.transform), hole = Hidden("Hole", s.transform);
		Set(s, "_outObj", outObj); Set(s, "_inObj", inObj); Set(s, "_hole", hole);
		Set(s, "_keyGroup", Make("Keys", inObj.transform));
		Buttons(inObj.transform.Find("Keys"), "", 4, (i, b) => s.OnTapArrow(b));
		Button("Knob", outObj.transform, s.OnTapKnob);
		s.correctList = new List<int> { 2, 4, 1, 3 };
		Host.Step();
		// The hole appears only after 1 s.
		Assert.False(hole.activeSelf);
		Host.Run(1f);
		Assert.True(hole.activeSelf);

		// The knob swaps the Out view for In. Keys are named 1..4, and taps by name are compared
		// with correctList. The wrong order 1 2 3 4 empties inputOrder, while 2 4 1 3 opens the
		// drawer.
		On("Drawer/Out/Knob");
		Assert.True(inObj.activeSelf && !outObj.activeSelf);
		Seq("Drawer/In/Keys/", "1 2 3 4");
		Assert.False(Has(Item));
		Assert.Empty(s.inputOrder);
		Seq("Drawer/In/Keys/", "2 4 1 3");
		Assert.True(Has(Item));
	}

	GimmickClosetBagScript Bag(int kind)
	{
		var s = Gimmick<GimmickClosetBagScript>("Bag");
		s.kind = kind;
		Set(s, "_dummy", Hidden("Dummy", s.transform));
		Buttons(s.transform, "BTN_", 3, (i, _) => s.OnTap(i), "Text");
		// Each button counts up from 0.
		s.inputOrder = new List<int> { 0, 0, 0 };
		return s;
	}

	[Fact]
	public void ClosetBagKindZeroOpensAtItsFirstCode()
	{
		Open(15);
		// BTN_1 once, BTN_2 twice and BTN_3 twice give 1,2,2. The last tap makes 1,2,3, which
		// plays 104 first; the item and the Bag's removal come 0.5 s later.
		Bag(0).correctList = new List<int> { 1, 2, 3 };
		On("Bag/BTN_1");
		On("Bag/BTN_2", 2);
		On("Bag/BTN_3", 2);
		Assert.Equal("2", At("Bag/BTN_3/Text").GetComponent<Text>().text);
		Assert.False(Printed("[sound] 104"));
		On("Bag/BTN_3");
		Assert.True(Printed("[sound] 104"));
		Host.Run(0.5f);
		Assert.True(Has(Item));
		Assert.Null(At("Bag"));
	}

	[Fact]
	public void ClosetBagKindOneIgnoresTheFirstCodeAndOpensAtTheSecond()
	{
		Open(15);
		var s = Bag(1);
		// Kind 1 gives nothing at 1,0,0, although that is its correctList. One more tap makes
		// 2,0,0, which matches correctList2 and gives only Item2.
		s.correctList = new List<int> { 1, 0, 0 };
		s.correctList2 = new List<int> { 2, 0, 0 };
		On("Bag/BTN_1");
		Host.Run(0.5f);
		Assert.False(Printed("[sound] 104"));
		On("Bag/BTN_1");
		Host.Run(0.5f);
		Assert.True(Has(Item2) && !Has(Item));
	}

	[Fact]
	public void ClosetConstellationBoxNeedsSpannerForNutsAndLighterForSymbols()
	{
		Open(16);
		var s = Gimmick<GimmickClosetConstellationBoxScript>("Box");
		GameObject kigou = Make("Kigou", s.transform);
		for (int i = 1; i <= 4; i++) Make(i.ToString(), kigou.transform, typeof(Image)).GetComponent<Image>().color = new Color(1, 1, 1, 0);
		Set(s, "_kigouGrp", kigou);
		Buttons(Make("Btns", s.transform).transform, "", 4, (i, b) => s.OnTap(b));
		GameObject nut = null;
		nut = Button("Nut", s.transform, () => s.OnTapNut(nut));
		s.inputOrder = new List<int> { 0, 0, 0, 0 };
		s.correctList = new List<int> { 1, 0, 1, 1 };

		// Taps with nothing held do nothing: the nut stays and symbol 1 stays clear. With the
		// spanner, the nut is removed with sound 119.
		Seq("Box/", "Nut Btns/1");
		Assert.NotNull(At("Box/Nut"));
		Assert.Equal(0f, kigou.transform.Find("1").GetComponent<Image>().color.a);
		Hold("item_spanner");
		On("Box/Nut");
		Assert.True(Printed("[sound] 119"));
		Assert.Null(At("Box/Nut"));

		// With the lighter each tap toggles one symbol. Tapping 1 2 3 4 gives 1,1,1,1, and tapping
		// 2 again gives 1,0,1,1, which matches correctList.
		Hold("item_lighter");
		Seq("Box/Btns/", "1 2 3 4");
		Assert.False(Has(Item));
		On("Box/Btns/2");
		Assert.True(Has(Item));
	}

	[Fact]
	public void ClosetCutRopeNeedsScissorsAndCutsInOrderAndAWrongOrderPutsTheRopesBack()
	{
		Open(22);
		var s = Gimmick<GimmickClosetCutRopeScript>("Ropes");
		Buttons(s.transform, "", 3, (i, b) => s.OnTapRope(b));
		s.correctList = new List<int> { 2, 3, 1 };
		// Without scissors a rope is not cut.
		On("Ropes/2");
		Assert.NotNull(At("Ropes/2"));
		Hold("item_scissors");
		// Cutting 1 first breaks the order 2,3,1, so all three ropes come back. Then 2 and 3 are
		// cut, and 1 completes the order.
		Seq("Ropes/", "1 2 3");
		Assert.False(Has(Item));
		Assert.True(At("Ropes/1") != null && At("Ropes/2") != null && At("Ropes/3") != null);
		Seq("Ropes/", "2 3");
		Assert.Null(At("Ropes/2"));
		Assert.False(Has(Item));
		On("Ropes/1");
		Assert.True(Has(Item));
	}

	[Fact]
	public void ClosetStarPosterTogglesDotsAndStars()
	{
		Open(18);
		var s = Gimmick<GimmickClosetStarPosterScript>("Poster");
		GameObject star = Hidden("Star", s.transform), dot = Hidden("Dot", s.transform);
		Set(s, "_StarGrp", star); Set(s, "_DotGrp", dot);
		Button("Tap", s.transform, s.OnTapStar);
		// After the first frame the dots are shown and the stars hidden; each tap swaps them.
		Host.Step();
		Assert.True(dot.activeSelf && !star.activeSelf);
		On("Poster/Tap");
		Assert.True(star.activeSelf && !dot.activeSelf);
		On("Poster/Tap");
		Assert.True(dot.activeSelf && !star.activeSelf);
	}

	[Fact]
	public void ClosetDoorsOpenAtRightRightLeftRightLeftLeft()
	{
		Open(19);
		var s = Gimmick<GimmickTapClosetOrderScript>("Closet");
		GameObject right = Button("Right", s.transform, () => s.OnTap(true)), left = Button("Left", s.transform, () => s.OnTap(false));
		SetAtlasSprite.SetSprite(right, "Event/ClosetAtlas_1", "closet_right_door_close");
		SetAtlasSprite.SetSprite(left, "Event/ClosetAtlas_1", "closet_left_door_close");
		Set(s, "_rightObj", right); Set(s, "_leftObj", left);

		// A door tap swaps in the open sprite and plays 117.
		On("Closet/Right");
		Assert.Equal("closet_right_door", Sprite("Closet/Right"));
		Assert.True(Printed("[sound] 117"));
		// After the first Right, these taps make six: R R L R L R. That does not match, and the
		// next six, R R L R L L, open the closet.
		Seq("Closet/", "Right Left Right Left Right");
		Assert.False(Has(Item));
		Seq("Closet/", "Right Right Left Right Left Left");
		Assert.True(Has(Item));
	}

	[Fact]
	public void ClosetHangersNeedTheirOrderAndScrewsNeedTheDriver()
	{
		Open(20);
		var s = Gimmick<GimmickTapClosetSelectClothesScript>("Clothes");
		GameObject shirts = Make("Shirts", s.transform), colors = Make("Colors", s.transform);
		for (int i = 1; i <= 5; i++) Hidden(i.ToString(), shirts.transform, typeof(Image), typeof(Animator));
		Hidden("Mark", colors.transform, typeof(Image));
		Set(s, "_shirtGrp", shirts); Set(s, "_colorGrp", colors); Set(s, "_kagoObj", Make("Kago", s.transform));
		GameObject neji = null;
		neji = Button("Mark", s.transform, () => s.OnNejiTap(neji));
		Buttons(Make("Hangers", s.transform).transform, "", 5, (i, b) => s.OnHungerTap(b));
		Set(s, "currentOrder", new List<int> { 3, 1, 5, 2, 4 });

		// The screw mark ignores taps until the driver is held, then hides and shows the colour
		// mark.
		On("Clothes/Mark");
		Assert.True(neji.activeSelf);
		Hold("item_driver");
		On("Clothes/Mark");
		Assert.True(!neji.activeSelf && colors.transform.Find("Mark").gameObject.activeSelf);

		// This wrong series shakes shirt 1. After the sixth tap no item is given and shirt 1 is
		// hidden again, until the order 3 1 5 2 4 opens it.
		Seq("Clothes/Hangers/", "1 1 2 3 4");
		Assert.True(Printed("[anim] 1: Anim_shake_closet_shirts"));
		On("Clothes/Hangers/5");
		Assert.False(Has(Item));
		Assert.Null(At("Clothes/Shirts/1"));
		Seq("Clothes/Hangers/", "3 1 5 2 4");
		Assert.True(Has(Item));
	}

	[Fact]
	public void ClosetNotesBounceAtEightAndOpenAtTheDefaultAnswer()
	{
		Open(21);
		var s = Gimmick<GimmickSelectClosetNoteScript>("Notes");
		s.noteGrp = Make("Grp", s.transform);
		GameObject[] notes = Buttons(s.noteGrp.transform, "", 6, (i, b) => s.OnTap(b));
		Host.Step();
		// Every note starts at level 1, y 210, and each level adds 40, so level 8 is 490.
		Assert.Equal(210f, At("Notes/Grp/4").transform.localPosition.y);
		// the code's default answer 2,3,8,6,5,7: note 6 goes up to 8, then turns back to 7
		On("Notes/Grp/6", 7);
		Assert.Equal(490f, At("Notes/Grp/6").transform.localPosition.y);
		On("Notes/Grp/6");
		Assert.Equal(450f, At("Notes/Grp/6").transform.localPosition.y);
		int[] taps = { 1, 2, 7, 5, 3 };
		// Notes 1–5 go to 2, 3, 8, 6 and 4; note 6 already sits at 7. The last tap lifts note 5 to
		// 5, completing 2,3,8,6,5,7 and removing the gimmick.
		for (int n = 0; n < 5; n++) On("Notes/Grp/" + (n + 1), taps[n]);
		Assert.False(Has(Item));
		On("Notes/Grp/5");
		Assert.Equal(490f, notes[2].transform.localPosition.y);
		Assert.True(Has(Item));
		Assert.Null(At("Notes"));
	}

	// ---- Bathroom, toilet, washer, balcony ----

	void Faucets()
	{
		var s = Gimmick<GimmickBathroomFausetScript>("Faucet");
		GameObject keys = Make("Keys", s.transform);
		Set(s, "_keyGroup", keys); Set(s, "_hole", Make("Hole", s.transform)); Set(s, "_dummy", Hidden("Dummy", s.transform));
		Buttons(keys.transform, "", 3, (i, b) => s.OnTapSwitch(b));
		s.correctList = new List<int> { 1, 3, 2 };
		// Keys are named 1..3. Three taps are checked against both orders: 1 3 2 gives Item and 2
		// 1 3 gives Item2.
		s.correctList2 = new List<int> { 2, 1, 3 };
	}

	[Fact]
	public void BathroomFaucetsRunWaterAndOpenAtTheFirstOrder()
	{
		Open(23);
		Faucets();
		// A tap turns that faucet blue and shows the Dummy for 0.5 s; the others stay red.
		On("Faucet/Keys/3");
		Assert.Equal("bath_faucet_blue_02", Sprite("Faucet/Keys/3"));
		Assert.NotNull(At("Faucet/Dummy"));
		Host.Run(0.5f);
		Assert.Null(At("Faucet/Dummy"));
		Assert.Equal("bath_faucet_red_01", Sprite("Faucet/Keys/1"));
		// With the earlier 3 these make 3 1 2, which matches neither order.
		Seq("Faucet/Keys/", "1 2");
		Assert.False(Has(Item) || Has(Item2));
		Seq("Faucet/Keys/", "1 3 2");
		Assert.True(Has(Item) && !Has(Item2));
	}

	[Fact]
	public void BathroomFaucetsSecondOrderRunsTheSecondEvent()
	{
		Open(23);
		Faucets();
		Seq("Faucet/Keys/", "2 1 3");
		Assert.True(Has(Item2) && !Has(Item));
	}

	void Knob()
	{
		var s = Gimmick<GimmickBathroomKnobNumScript>("Knob");
		Set(s, "_dummy", Hidden("Dummy", s.transform));
		Buttons(s.transform, "BTN_", 3, (i, _) => s.OnTap(i), "Image");
		// Each BTN_ counts up from 0. The first code is 1,2,0 and the second is 0,1,1.
		s.inputOrder = new List<int> { 0, 0, 0 };
		s.correctList = new List<int> { 1, 2, 0 };
		s.correctList2 = new List<int> { 0, 1, 1 };
	}

	[Fact]
	public void BathroomKnobOpensAtItsFirstCode()
	{
		Open(24);
		Knob();
		// BTN_1 and BTN_2 give 1,1,0. One more BTN_2 gives 1,2,0, which plays 104 at once; the
		// item follows 0.5 s later.
		Seq("Knob/", "BTN_1 BTN_2");
		Assert.Equal("num_01_1", Sprite("Knob/BTN_2/Image"));
		Assert.False(Printed("[sound] 104"));
		On("Knob/BTN_2");
		Assert.True(Printed("[sound] 104"));
		Host.Run(0.5f);
		Assert.True(Has(Item) && !Has(Item2));
	}

	[Fact]
	public void BathroomKnobSecondCodeRunsTheSecondEvent()
	{
		Open(24);
		Knob();
		Seq("Knob/", "BTN_2 BTN_3");
		Host.Run(0.5f);
		Assert.True(Has(Item2) && !Has(Item));
	}

	[Fact]
	public void BathroomMirrorFadesAStrokeAtATimeOnlyWithTheSponge()
	{
		Open(24);
		var s = Gimmick<GimmickSwipeBathroomMirrorScript>("Mirror", null, true);
		Image stain = Make("Stain", s.transform, typeof(Image)).GetComponent<Image>();
		Set(s, "_stainObj", stain.gameObject);
		// Strokes without the sponge leave the stain opaque. Two strokes with the sponge leave
		// alpha 0.7 and play 146.
		Drag(V(0, 0), V(80, 0));
		Assert.Equal(1f, stain.color.a);
		Hold("item_sponge");
		Drag(V(0, 0), V(80, 0));
		Drag(V(0, 0), V(-80, 0));
		Assert.Equal(0.7f, stain.color.a, 3);
		Assert.True(Printed("[sound] 146"));
		// A drag off the collider, or one starting on another collider, fades nothing.
		Drag(V(500, 500), V(580, 500));
		OtherCollider(V(300, 0));
		Drag(V(300, 0), V(380, 0));
		Assert.Equal(0.7f, stain.color.a, 3);
	}

	[Fact]
	public void ToiletLeverNeedsThePencilFlagAndFlushesLeftRightRightLeftRightLeft()
	{
		Open(33);
		var s = Gimmick<GimmickToiletLeverScript>("Toilet");
		GameObject levers = Make("Lever", s.transform);
		Set(s, "_leverGrp", levers);
		foreach (string n in new[] { "Left", "Middle", "Right" }) Set(s, "_" + n.ToLower() + "Obj", Make(n, levers.transform, typeof(Image)));
		foreach (string n in new[] { "Left", "Right" }) { GameObject b = null; b = Button(n, s.transform, () => s.OnTap(b)); }

		// Until FLG_STAGE33_USE_PENCIL is set, a tap neither flushes nor moves the lever.
		On("Toilet/Left");
		Assert.False(Printed("[sound] 155"));
		Assert.NotNull(At("Toilet/Lever/Middle"));
		GameData.Instance.SetEventFlg("FLG_STAGE33_USE_PENCIL");
		// The Right tap lands while the Left flush plays, so inputOrder holds one entry after 1 s.
		Seq("Toilet/", "Left Right");
		Assert.True(Printed("[sound] 155"));
		Assert.True(At("Toilet/Lever/Left") != null && At("Toilet/Lever/Right") == null);
		Host.Run(1f);
		Assert.Single(s.inputOrder);
		// Waiting 1 s after each tap records every one. L R R L R is still no match, and the final
		// L completes L R R L R L and brings the lever back to the middle.
		foreach (string l in new[] { "Right", "Right", "Left", "Right" }) { On("Toilet/" + l); Host.Run(1f); }
		Assert.False(Has(Item));
		On("Toilet/Left");
		Host.Run(1f);
		Assert.True(Has(Item) && At("Toilet/Lever/Middle") != null);
	}

	[Fact]
	public void ToiletPaperPulledDownPastNineHundredRunsTheEvent()
	{
		Open(33);
		Transform paper = Gimmick<GimmickSwipeToiletPaperScript>("Paper", null, true).transform;
		// A drag that starts on another collider, or one going up, leaves the paper in place.
		OtherCollider(V(300, 0));
		Drag(V(300, 0), V(300, -600));
		Assert.Equal(0f, paper.localPosition.y);
		Drag(V(0, 0), V(0, 300));
		Assert.Equal(0f, paper.localPosition.y);
		// One 600 pull brings the paper below −500 but not past −900. A second pull from the
		// paper's own position passes −900 and runs the event.
		Drag(V(0, 0), V(0, -600));
		Assert.True(paper.localPosition.y < -500);
		Assert.False(Has(Item));
		Drag(paper.position, paper.position + V(0, -600));
		Assert.True(Has(Item));
	}

	[Fact]
	public void WasherDialsOpenAtThreeThreeTwo()
	{
		Open(31);
		var s = Gimmick<GimmickWasherDialScript>("Washer");
		GameObject[] dials = Buttons(s.transform, "DIAL_", 3, (i, _) => s.OnTap(i));
		Three(s, "Dial", dials);
		// Two taps turn DIAL_1 to 135°. The second tap on DIAL_3 completes the code.
		Seq("Washer/", "DIAL_1 DIAL_1 DIAL_2 DIAL_3");
		Assert.Equal(135f, dials[0].transform.localEulerAngles.z, 1);
		Assert.False(Has(Item));
		On("Washer/DIAL_3");
		Assert.True(Has(Item));
	}

	[Fact]
	public void WasherSpongeSlidLeftEnablesItsPickup()
	{
		Open(31);
		GameObject washer = Make("Washer", null);
		Transform sponge = Gimmick<GimmickSwipeWasherSpongeScript>("Sponge", washer.transform, true).transform;
		// The pickup button is a sibling named EVENT_STAGE_31_TAP_SPONGE and starts disabled.
		Button pickup = Button("EVENT_STAGE_31_TAP_SPONGE", washer.transform, () => { }).GetComponent<Button>();
		OtherCollider(V(0, 300));
		Drag(V(0, 300), V(-200, 300));
		Assert.Equal(0f, sponge.localPosition.x);
		Drag(V(0, 0), V(200, 0));
		Assert.Equal(0f, sponge.localPosition.x);
		Assert.False(pickup.enabled);
		// Only a leftward drag moves the sponge, and stopping it between −80 and −30.01 enables
		// the pickup.
		Drag(V(0, 0), V(-200, 0));
		Assert.InRange(sponge.localPosition.x, -80f, -30.01f);
		Assert.True(pickup.enabled);
	}

	[Fact]
	public void BalconyFifthShirtSetsTheWatchedFlag()
	{
		Open(29);
		var s = Gimmick<GimmickWashedBalconyScript>("Balcony");
		s.kagoGrp = Make("Kago", s.transform);
		s.clothesGrp = Make("Clothes", s.transform);
		for (int i = 1; i <= 5; i++) { Hidden(i.ToString(), s.kagoGrp.transform, typeof(Image)); Make(i.ToString(), s.clothesGrp.transform, typeof(Image)); }
		s.tapObj = Button("Tap", s.transform, s.OnTap);
		Set(s, "_seTapStr", define.SoundSwitch);
		// Each tap swaps one clothes image for its basket image. The fifth tap sets the flag,
		// removes Tap and plays 108.
		On("Balcony/Tap", 4);
		Assert.True(At("Balcony/Kago/4") != null && At("Balcony/Clothes/4") == null);
		Assert.False(GameData.Instance.GetEventFlg("FLG_STAGE29_WATCH_WASHED_SHIRT"));
		Assert.False(Printed("[sound] 108"));
		On("Balcony/Tap");
		Assert.True(GameData.Instance.GetEventFlg("FLG_STAGE29_WATCH_WASHED_SHIRT"));
		Assert.Null(At("Balcony/Tap"));
		Assert.True(Printed("[sound] 108"));
	}

	// ---- TV box ----

	/// <summary>Three colour buttons; taps[i] taps on BTN_i+1 must give yellow, green, blue.</summary>
	void ColorBoxOpens(MonoBehaviour s, Action<int> onTap, int[] taps, Dictionary<string, Color> colors)
	{
		GameObject[] b = Buttons(s.transform, "BTN_", 3, (i, _) => onTap(i));
		Three(s, "Btn", b);
		// The last button gets one tap fewer, so the test can see that 104 is not played until the
		// code is complete.
		for (int i = 0; i < 3; i++) On("TvBox/BTN_" + (i + 1), taps[i] - (i == 2 ? 1 : 0));
		Assert.False(Printed("[sound] 104"));
		On("TvBox/BTN_3");
		Assert.Equal(colors["yellow"], b[0].GetComponent<Image>().color);
		// On success 104 plays and the buttons are disabled; the item comes only after 0.5 s.
		Assert.True(Printed("[sound] 104") && !b[1].GetComponent<Button>().enabled && !Has(Item));
		Host.Run(0.5f);
		Assert.True(Has(Item));
	}

	[Fact]
	public void TvBoxButtonsOpenAtYellowGreenBlueFromWhite()
	{
		Open(25);
		var s = Gimmick<GimmickTvBoxBtnScript>("TvBox");
		// Counted from white, 3, 4 and 2 taps give yellow, green and blue.
		ColorBoxOpens(s, s.OnTap, new[] { 3, 4, 2 }, s.colorMap);
	}

	[Fact]
	public void TvBoxColorSelectOpensAtYellowGreenBlueFromRed()
	{
		Open(25);
		var s = Gimmick<GimmickTvBoxColorSelectScript>("TvBox");
		// Counted from red, 2, 3 and 1 taps give yellow, green and blue.
		ColorBoxOpens(s, s.OnTap, new[] { 2, 3, 1 }, s.colorMap);
	}

	[Fact]
	public void TvBoxNumberButtonsOpenAtTheirCode()
	{
		Open(26);
		var s = Gimmick<GimmickTvBoxNumBtnScript>("NumBox");
		Set(s, "_dummy", Hidden("Dummy", s.transform));
		Buttons(s.transform, "BTN_", 3, (i, _) => s.OnTap(i), "Num");
		s.inputOrder = new List<int> { 0, 0, 0 };
		s.correctList = new List<int> { 3, 0, 1 };
		// Three taps on BTN_1 show 3, and one tap on BTN_3 completes 3,0,1. The Dummy blocks input
		// until the item arrives 0.5 s later.
		On("NumBox/BTN_1", 3);
		Assert.Equal("num_01_3", Sprite("NumBox/BTN_1/Num"));
		Assert.False(Printed("[sound] 104"));
		On("NumBox/BTN_3");
		Assert.NotNull(At("NumBox/Dummy"));
		Host.Run(0.5f);
		Assert.True(Has(Item));
	}

	[Fact]
	public void TvBoxMagnetRemovesEveryBallPartAfterTheLidOpens()
	{
		Open(27);
		var s = Gimmick<GimmickTvBoxMagnetBallScript>("MagnetBox");
		GameObject open = Hidden("Open", s.transform), group = Make("Group", open.transform);
		Set(s, "_openObj", open); Set(s, "_groupObj", group); Set(s, "_dummy", Hidden("Dummy", s.transform));
		Set(s, "_closeObj", Button("Close", s.transform, s.OnLidTap));
		Set(s, "_seStr", define.SoundOpenBox); Set(s, "_seBallStr", define.SoundSwitch);
		// Each magnet tap removes one Part under Remove. Ball 1 has two parts, so it takes two
		// taps, and clearing ball 4 last finishes the box.
		GameObject[] balls = Buttons(group.transform, "BTN_", 4, (i, b) => s.OnTapBall(b));
		for (int i = 0; i < 4; i++)
			for (int p = 0; p < (i == 0 ? 2 : 1); p++) Make("Part" + p, Make("Remove", balls[i].transform).transform, typeof(Image));
		On("MagnetBox/Close");
		Assert.True(open.activeSelf);
		On("MagnetBox/Open/Group/BTN_1");
		Assert.NotNull(At("MagnetBox/Open/Group/BTN_1/Remove/Part0"));
		Hold("item_magnet");
		Seq("MagnetBox/Open/Group/BTN_", "1 1 2 3");
		Assert.False(Printed("[sound] 104"));
		On("MagnetBox/Open/Group/BTN_4");
		Assert.True(Printed("[sound] 104"));
		Host.Run(0.5f);
		Assert.True(Has(Item));
	}

	[Fact]
	public void TvBoxLidOpensOnlyAfterFourScrewsWithTheSpanner()
	{
		Open(28);
		var s = Gimmick<GimmickTvBoxColorScript>("ScrewBox");
		GameObject lid = Button("Lid", s.transform, s.OnTapLid), nejis = Make("Neji", s.transform);
		Set(s, "_lid", lid); Set(s, "_nejiGroup", nejis);
		Buttons(nejis.transform, "", 4, (i, b) => s.OnTapNeji(b));
		// Screws ignore taps until the spanner is held. The lid ignores taps until all four screws
		// are gone.
		On("ScrewBox/Neji/1");
		Assert.NotNull(At("ScrewBox/Neji/1"));
		Hold("item_spanner");
		Seq("ScrewBox/", "Neji/1 Neji/2 Neji/3 Lid");
		Assert.True(lid.activeSelf);
		Seq("ScrewBox/", "Neji/4 Lid");
		Assert.False(lid.activeSelf);
		Assert.True(Has(Item));
	}

	[Fact]
	public void TvNumberBoxSlidLeftPastFiveFiftyRunsTheEvent()
	{
		Open(25);
		Transform box = Gimmick<GimmickSwipeTvNumBoxScript>("NumBox", null, true).transform;
		// Drags from another collider, or going right, leave the box in place. One 400 drag does
		// not reach −550; a second drag from the box's position does.
		OtherCollider(V(0, 300));
		Drag(V(0, 300), V(-400, 300));
		Assert.Equal(0f, box.localPosition.x);
		Drag(V(0, 0), V(300, 0));
		Assert.Equal(0f, box.localPosition.x);
		Drag(V(0, 0), V(-400, 0));
		Assert.False(Has(Item));
		Drag(box.position, box.position + V(-400, 0));
		Assert.True(Has(Item));
	}

	[Fact]
	public void TvNativeAdShowsWhileTheTvExistsAndHidesWithIt()
	{
		Open(25);
		GameObject tv = Make("Tv", null, typeof(GimmickNativeMovieAdsTvScript));
		// Placing the TV sets the native video ad at once, it plays by 0.2 s, and destroying the
		// TV hides it.
		Host.Step();
		Assert.True(Printed("[ads] native video set tv"));
		Host.Run(0.2f);
		Assert.True(Printed("[ads] native video play"));
		UnityEngine.Object.Destroy(tv);
		Host.Step();
		Assert.True(Printed("[ads] native video hide"));
	}
}
