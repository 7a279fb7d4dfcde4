/*
 * Builds the kitchen, fridge, rack and cooking gimmicks by hand, wires their buttons to the
 * gimmick's handlers, and plays each puzzle through with taps, drags, held items and simulated
 * time. Each test registers the events it needs, loads the stage, builds the objects and fields
 * the gimmick reads, and calls Host.Step. It then checks sprites, texts, visibility, event flags,
 * sound lines and whether the item was given. The path helpers are relative to EventCanvas. Shown
 * relies on GameObject.Find skipping inactive objects, so it is false for hidden and destroyed
 * parts alike.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The kitchen, fridge, rack and cooking gimmicks, placed as their scenes place them.</summary>
public class KitchenTests : GameTest
{
	/// <summary>
	/// Each tap turns a dial by one digit. After 2, 4 and 7 taps the magnet is not given. DIAL_3's
	/// angle of 108 is -252 taken modulo 360, which is -36 degrees per digit times 7. One more tap
	/// makes 2,4,8 and gives the magnet with sound 106.
	/// </summary>
	[Fact]
	public void FridgeDialOpensAtTwoFourEightOnly()
	{
		AddItemEvent("EVENT_FRIDGE_DIAL", "item_magnet");
		Stage(5);
		GameObject dial = Make("Dial", null);
		var script = dial.AddComponent<GimmickFridgeDialScript>();
		script.eventName = "EVENT_FRIDGE_DIAL";
		var buttons = new List<GameObject>();
		for (int i = 0; i < 3; i++)
		{
			// order copies i so that each dial's lambda keeps its own index instead of the loop's
			// final value.
			int order = i;
			buttons.Add(Button("DIAL_" + (i + 1), dial.transform, () => script.OnTap(order)));
		}
		Set(script, "_leftDial", buttons[0]);
		Set(script, "_centerDial", buttons[1]);
		Set(script, "_rightDial", buttons[2]);
		Host.Step();

		for (int t = 0; t < 2; t++) Tap("EventCanvas/Dial/DIAL_1");
		for (int t = 0; t < 4; t++) Tap("EventCanvas/Dial/DIAL_2");
		for (int t = 0; t < 7; t++) Tap("EventCanvas/Dial/DIAL_3");
		Assert.False(Has("item_magnet"));
		// digit 7 sits at -252 degrees
		Assert.Equal(108f, Find("EventCanvas/Dial/DIAL_3").transform.localEulerAngles.z, 1);

		Tap("EventCanvas/Dial/DIAL_3");
		Assert.True(Has("item_magnet"));
		Assert.True(Printed("[sound] 106"));
	}

	// A gimmick's object under the EventCanvas (or parent), its eventName set as the Inspector sets it.
	static T Place<T>(string name, string eventName, Transform parent = null) where T : Component
	{
		T script = Make(name, parent).AddComponent<T>();
		// A null eventName leaves the field as it is, for gimmicks that give nothing.
		if (eventName != null) Set(script, "eventName", eventName);
		return script;
	}

	/// <summary>Taps an object under the EventCanvas, a number of times.</summary>
	void Press(string path, int times = 1) { for (int t = 0; t < times; t++) Tap("EventCanvas/" + path); }

	static bool Shown(string path) { return GameObject.Find("EventCanvas/" + path) != null; }

	static string TextOf(string path) { return Find("EventCanvas/" + path).GetComponent<Text>().text; }

	static string SpriteOf(string path) { return Find("EventCanvas/" + path).GetComponent<Image>().sprite?.name; }


	/// <summary>
	/// The script is added after its button, so the button's lambda reads the script variable at
	/// tap time. A tap without item_honey leaves the juice sprite empty. Three taps with it show
	/// drink_04, set the three-honey flag and play 127. The kitchen view's hidden juice is shown at
	/// start while the drink flag is unset.
	/// </summary>
	[Fact]
	public void ShakerTakesThreeHoneysAShakeAndATap()
	{
		Stage(27);
		Transform kitchen = Make("Kitchen", null).transform;
		GimmickKitchenShakerScript script = null;
		GameObject shaker = Button("Shaker", kitchen, () => script.OnTap());
		Animator anim = shaker.AddComponent<Animator>();
		anim.enabled = false;
		script = shaker.AddComponent<GimmickKitchenShakerScript>();
		Set(script, "_juiceObj", Make("Juice", shaker.transform, typeof(Image)));
		Set(script, "_awaObj", Hidden("Awa", shaker.transform, typeof(Image)));
		Set(script, "_holeObj", Hidden("Hole", shaker.transform, typeof(Image)));
		Set(script, "_bottleObj", Make("Bottle", shaker.transform, typeof(Image)));
		var mng = Place<GimmickKitchenShakerMngScript>("PREFAB_STAGE_27_KITCHEN", null, kitchen);
		GameObject kitchenJuice = Hidden("Juice", mng.transform, typeof(Image));
		Set(mng, "_juiceObj", kitchenJuice);
		Host.Step();
		Assert.True(kitchenJuice.activeSelf);

		Press("Kitchen/Shaker"); // no honey selected
		Assert.Null(SpriteOf("Kitchen/Shaker/Juice"));
		Hold("item_honey");
		Press("Kitchen/Shaker", 3);
		Assert.Equal("kitchen_shaker_up_drink_04", SpriteOf("Kitchen/Shaker/Juice"));
		Assert.True(GameData.Instance.GetEventFlg("FLG_STAGE27_USE_HONEY_THREE_TIMES"));
		Assert.True(Printed("[sound] 127"));

		// Reversing the acceleration stands for a shake. The Animator turns on at once, but the
		// shake flag is only set after a second. The final tap then sets the drink flag, shows the
		// hole and hides both juices.
		Input.acceleration = Input.acceleration * -1f;
		Host.Step();
		Assert.True(anim.enabled);
		Assert.False(GameData.Instance.GetEventFlg("FLG_STAGE27_SHAKE_COMPLETE"));
		Host.Run(1f);
		Assert.True(GameData.Instance.GetEventFlg("FLG_STAGE27_SHAKE_COMPLETE"));
		Assert.True(Shown("Kitchen/Shaker/Awa"));

		Press("Kitchen/Shaker");
		Assert.True(GameData.Instance.GetEventFlg("FLG_STAGE27_DRINK_SHAKER"));
		Assert.True(Shown("Kitchen/Shaker/Hole"));
		Assert.False(Shown("Kitchen/Shaker/Juice"));
		Assert.False(kitchenJuice.activeSelf);
	}

	/// <summary>
	/// With FLG_STAGE27_DRINK_SHAKER already set, the manager hides its juice at start.
	/// </summary>
	[Fact]
	public void ShakerKitchenViewHidesTheJuiceOnceTheDrinkIsMade()
	{
		Stage(27);
		GameData.Instance.SetEventFlg("FLG_STAGE27_DRINK_SHAKER");
		var mng = Place<GimmickKitchenShakerMngScript>("PREFAB_STAGE_27_KITCHEN", null);
		Set(mng, "_juiceObj", Make("Juice", mng.transform, typeof(Image)));
		Host.Step();
		Assert.False(Shown("PREFAB_STAGE_27_KITCHEN/Juice"));
	}

	/// <summary>
	/// The faucet shows its water with 148. With item_sponge held, tapping Water wets the sponge
	/// and one Stain tap rubs, taking the stain's alpha to 0.5. A second rub without rewetting is
	/// ignored, so rubCnt stays 1. Wetting again and rubbing once more shows Japan; the item
	/// follows half a second later, the gimmick is destroyed and 146 plays.
	/// </summary>
	[Fact]
	public void SpongeClearsTheStainAfterTwoWetRubs()
	{
		AddItemEvent("EVENT_SPONGE", "item_bar");
		Stage(27);
		var script = Place<GimmickKitchenSpongeScript>("Sink", "EVENT_SPONGE");
		Transform t = script.transform;
		Button("Faucet", t, script.OnTapFaucet);
		Button("Water", t, script.OnTapWater);
		Button("Stain", t, script.OnTapStain);
		Set(script, "_waterObj", Hidden("FaucetWater", t, typeof(Image)));
		Set(script, "_stainObj", Find("EventCanvas/Sink/Stain"));
		Set(script, "_japanObj", Hidden("Japan", t, typeof(Image)));
		Host.Step();

		Press("Sink/Faucet");
		Assert.True(Shown("Sink/FaucetWater"));
		Assert.True(Printed("[sound] 148"));
		Hold("item_sponge");
		Press("Sink/Water");
		Press("Sink/Stain");
		Press("Sink/Stain"); // the sponge is dry again: no rub
		Assert.Equal(0.5f, Find("EventCanvas/Sink/Stain").GetComponent<Image>().color.a, 3);
		Assert.Equal(1, script.rubCnt);
		Press("Sink/Water");
		Press("Sink/Stain");
		Assert.True(Shown("Sink/Japan"));
		Assert.False(Has("item_bar"));
		Host.Run(0.5f);
		Assert.True(Has("item_bar"));
		Assert.True(script == null);
		Assert.True(Printed("[sound] 146"));
	}

	/// <summary>
	/// Without the sponge, Oke leaves tapCnt at 0. Each Oke tap with a dry sponge counts one load
	/// and shows the next water image. The sponge must then be wrung at Sink (fade-out animation,
	/// 154) before another load counts. The third load shows Dummy, and the item arrives half a
	/// second later.
	/// </summary>
	[Fact]
	public void RemoveWaterTakesThreeLoadsWrungOutBetween()
	{
		AddItemEvent("EVENT_REMOVE_WATER", "item_bar");
		Stage(27);
		var script = Place<GimmickKitchenRemoveWaterScript>("Bucket", "EVENT_REMOVE_WATER");
		Transform t = script.transform;
		Button("Oke", t, script.OnTapOke);
		Button("Sink", t, script.OnTapSink);
		GameObject water = Make("WaterGrp", t);
		Make("1", water.transform, typeof(Image));
		Hidden("2", water.transform, typeof(Image));
		Hidden("3", water.transform, typeof(Image));
		Set(script, "_waterGrp", water);
		Set(script, "_sinkObj", Hidden("SinkWater", t, typeof(Image), typeof(Animator)));
		Set(script, "dummy", Hidden("Dummy", t));
		Host.Step();

		Press("Bucket/Oke"); // no sponge selected
		Assert.Equal(0, script.tapCnt);
		Hold("item_sponge");
		Press("Bucket/Oke");
		Press("Bucket/Oke"); // still wet: ignored
		Assert.Equal(1, script.tapCnt);
		Assert.True(Shown("Bucket/WaterGrp/2"));
		Press("Bucket/Sink");
		Assert.True(Printed("[anim] SinkWater: Anim_fadeout_water"));
		Assert.True(Printed("[sound] 154"));
		Press("Bucket/Oke");
		Assert.True(Shown("Bucket/WaterGrp/3"));
		Press("Bucket/Sink");
		Press("Bucket/Oke");
		Assert.True(Shown("Bucket/Dummy"));
		Host.Run(0.5f);
		Assert.True(Has("item_bar"));
		Assert.True(script == null);
	}

	/// <summary>
	/// The illustration starts inactive, so tapping it fails. Two faucet taps turn the water on
	/// (148) and off (147). The illustration stays tappable after the water stops, and tapping it
	/// clears at once and destroys the gimmick.
	/// </summary>
	[Fact]
	public void SinkFaucetRevealsTheIllustrationThatClears()
	{
		AddItemEvent("EVENT_SINK", "item_bar");
		Stage(27);
		var script = Place<GimmickKitchenSinkScript>("Sink", "EVENT_SINK");
		Transform t = script.transform;
		Button("Faucet", t, script.OnTapFaucet);
		Set(script, "_waterObj", Hidden("FaucetWater", t, typeof(Image)));
		GameObject illust = Button("Irust", t, script.ClearStain);
		illust.SetActive(false);
		Set(script, "_irustObj", illust);
		Host.Step();

		Assert.False(Host.Tap(illust)); // hidden until the water runs
		Press("Sink/Faucet");
		Press("Sink/Faucet");
		Assert.False(Shown("Sink/FaucetWater"));
		Assert.True(Printed("[sound] 148") && Printed("[sound] 147"));
		Press("Sink/Irust");
		Assert.True(Has("item_bar"));
		Assert.True(script == null);
	}

	/// <summary>
	/// Without item_driver a screw stays. With it, screws 1 to 3 go, and the fourth gives the item
	/// with 119.
	/// </summary>
	[Fact]
	public void DriverBoxOpensAfterTheFourthScrew()
	{
		AddItemEvent("EVENT_DRIVER_BOX", "item_bar");
		Stage(27);
		var script = Place<GimmickKitchenDriverBoxScript>("Box", "EVENT_DRIVER_BOX");
		GameObject group = Make("Neji", script.transform);
		for (int i = 1; i <= 4; i++)
		{
			GameObject neji = null;
			neji = Button(i.ToString(), group.transform, () => script.OnTapNeji(neji));
		}
		Set(script, "_nejiGroup", group);
		Host.Step();

		Press("Box/Neji/1"); // no driver selected
		Assert.True(Shown("Box/Neji/1"));
		Hold("item_driver");
		for (int i = 1; i <= 3; i++) Tap("EventCanvas/Box/Neji/" + i);
		Assert.False(Shown("Box/Neji/3"));
		Assert.False(Has("item_bar"));
		Press("Box/Neji/4");
		Assert.True(Has("item_bar"));
		Assert.True(Printed("[sound] 119"));
	}

	/// <summary>
	/// Two taps on BTN_1 show center_2, five on BTN_3 reach 5, and two on BTN_4 reach 2, tinted
	/// red. Against 2,0,5,3 that gives nothing. A third BTN_4 tap makes 3 and plays 104, and the
	/// item follows half a second later.
	/// </summary>
	[Fact]
	public void EntranceKnobOpensOnItsThreeDigitsAndColour()
	{
		AddItemEvent("EVENT_ENTRANCE_KNOB", "item_bar");
		Stage(27);
		var script = Place<GimmickKitchenEntranceKnobScript>("Knob", "EVENT_ENTRANCE_KNOB");
		script.correctList = new List<int> { 2, 0, 5, 3 };
		script.inputOrder = new List<int> { 0, 0, 0, 0 };
		Transform group = Make("Group", script.transform).transform;
		for (int i = 0; i < 4; i++)
		{
			int order = i;
			Make("Num", Button("BTN_" + (i + 1), group, () => script.OnTap(order)).transform, typeof(Image));
		}
		Set(script, "_dummy", Hidden("Dummy", script.transform));
		Host.Step();

		Press("Knob/Group/BTN_1", 2);
		Press("Knob/Group/BTN_3", 5);
		Press("Knob/Group/BTN_4", 2);
		Assert.Equal("kitchen_enter_close_dial_1_center_2", SpriteOf("Knob/Group/BTN_1/Num"));
		Assert.Equal(new Color(1, 0, 0), Find("EventCanvas/Knob/Group/BTN_4/Num").GetComponent<Image>().color); // red
		Host.Run(0.5f);
		Assert.False(Has("item_bar"));
		Press("Knob/Group/BTN_4"); // pink
		Assert.True(Printed("[sound] 104"));
		Host.Run(0.5f);
		Assert.True(Has("item_bar"));
		Assert.True(script == null);
	}

	/// <summary>
	/// Up and Down step each dial's letter and write it to its Text. Two Ups on dial 1 and six
	/// Downs on dials 2 and 3 leave U on both, with no item. One more Down on dial 3 gives T,
	/// spelling CUT, and shows Dummy. The item arrives a second later with 109.
	/// </summary>
	[Fact]
	public void ShoesBoxOpensOnCut()
	{
		AddItemEvent("EVENT_SHOES_BOX", "item_bar");
		Stage(27);
		var script = Place<GimmickKitchenShoesBoxScript>("ShoesBox", "EVENT_SHOES_BOX");
		for (int i = 1; i <= 3; i++)
		{
			Transform dial = Make(i.ToString(), script.transform).transform;
			GameObject up = null, down = null;
			up = Button("Up", dial, () => script.OnTap(up));
			down = Button("Down", dial, () => script.OnTap(down));
			Make("Text", dial, typeof(Text));
		}
		Set(script, "_dummy", Hidden("Dummy", script.transform));
		Set(script, "_lid", Make("Lid", script.transform, typeof(Image)));
		Host.Step();

		Press("ShoesBox/1/Up", 2);
		Press("ShoesBox/2/Down", 6); // A wraps to Z
		Press("ShoesBox/3/Down", 6);
		Assert.Equal("U", TextOf("ShoesBox/2/Text"));
		Assert.Equal("U", TextOf("ShoesBox/3/Text"));
		Host.Run(1f);
		Assert.False(Has("item_bar"));
		Press("ShoesBox/3/Down");
		Assert.True(Shown("ShoesBox/Dummy"));
		Host.Run(1f);
		Assert.True(Has("item_bar"));
		Assert.True(Printed("[sound] 109"));
	}

	[Fact]
	public void RackBinOpensWithBottlesTwoFourFiveSixOut()
	{
		AddItemEvent("EVENT_RACK_BIN", "item_bar");
		Stage(27);
		var script = Place<GimmickKitchenRackBinScript>("Rack", "EVENT_RACK_BIN");
		for (int i = 1; i <= 8; i++)
		{
			GameObject bottle = null;
			// Bottles 1 to 4 go under Top and 5 to 8 under Bottom; the ?? creates each shelf only
			// on its first use.
			Transform shelf = script.transform.Find(i <= 4 ? "Top" : "Bottom") ?? Make(i <= 4 ? "Top" : "Bottom", script.transform).transform;
			bottle = Button(i.ToString(), shelf, () => script.OnTap(bottle));
		}
		Set(script, "_leftObj", Make("Left", script.transform));
		Set(script, "_rightObj", Make("Right", script.transform));
		Host.Step();

		// A tap toggles a bottle out, and top bottles use the _ue sprite. With 1,2,4,5,6 out
		// nothing opens; putting 1 back leaves exactly 2,4,5,6 out and opens.
		Press("Rack/Top/1");
		foreach (string n in new[] { "Top/2", "Top/4", "Bottom/5", "Bottom/6" }) Tap("EventCanvas/Rack/" + n);
		Assert.Equal("rack_sake_out_ue", SpriteOf("Rack/Top/2"));
		Assert.Equal("rack_sake_out", SpriteOf("Rack/Bottom/6"));
		Assert.False(Has("item_bar")); // bottle 1 is out too
		Press("Rack/Top/1");
		Assert.True(Has("item_bar"));
		Assert.True(script == null);
	}

	/// <summary>
	/// Without item_lighter a candle's alpha stays 0. With it, each tap toggles a candle. The honey
	/// shows exactly while 2 and 4 are the lit set: lighting 1 as well hides it, and putting 1 out
	/// shows it again.
	/// </summary>
	[Fact]
	public void RackCakeShowsTheHoneyWithCandlesTwoAndFourLit()
	{
		Stage(27);
		var script = Place<GimmickKitchenRackCakeScript>("Cake", null);
		GameObject fires = Make("Fire", script.transform);
		for (int i = 1; i <= 4; i++)
		{
			GameObject candle = null;
			candle = Button(i.ToString(), fires.transform, () => script.OnTap(candle));
		}
		Set(script, "_fireGrp", fires);
		Set(script, "_honeyObj", Button("Honey", script.transform, () => { }));
		Set(script, "_seTapStr", define.SoundLighter);
		Host.Step();
		Assert.False(Shown("Cake/Honey"));

		Press("Cake/Fire/2"); // no lighter selected
		Assert.Equal(0f, Find("EventCanvas/Cake/Fire/2").GetComponent<Image>().color.a);
		Hold("item_lighter");
		Press("Cake/Fire/2");
		Press("Cake/Fire/4");
		Assert.Equal(1f, Find("EventCanvas/Cake/Fire/4").GetComponent<Image>().color.a);
		Assert.True(Printed("[sound] 142"));
		Assert.True(Shown("Cake/Honey"));
		Press("Cake/Fire/1");
		Assert.False(Shown("Cake/Honey"));
		Press("Cake/Fire/1");
		Assert.True(Shown("Cake/Honey"));
	}

	/// <summary>
	/// Builds one microwave view under the given name, sharing EVENT_MICROWAVE, with the door
	/// closed and the start text hidden. A second call models coming back, since the new view reads
	/// the same flags.
	/// </summary>
	GimmickKitchenRackMicrowaveScript Microwave(string name)
	{
		var script = Place<GimmickKitchenRackMicrowaveScript>(name, "EVENT_MICROWAVE");
		Transform t = script.transform;
		Set(script, "_closeObj", Make("Close", t, typeof(Image)));
		Set(script, "_openObj", Hidden("Open", t, typeof(Image)));
		Set(script, "_tapObj", Button("Door", t, script.OnTapMalti));
		Button("Power", t, script.OnTapPower);
		Set(script, "_startText", Hidden("Start", t, typeof(Text)));
		Host.Step();
		return script;
	}

	/// <summary>
	/// The event gives item_bar, then sets the used flag. The door toggles open with 150. Power
	/// with the door open does nothing; with it closed, Power shows Start and runs the event, and
	/// while running the door ignores taps.
	/// </summary>
	[Fact]
	public void MicrowaveStartsOnlyClosedAndOnlyOnce()
	{
		AddEvents(new object[] { new { name = "EVENT_MICROWAVE" } }, new object[] {
			new { name = "EVENT_MICROWAVE", no = 1, kind = "GET_ITEM", content = "item_bar" },
			new { name = "EVENT_MICROWAVE", no = 2, kind = "ACTIVE_EVENT_FLG", content = "FLG_STAGE40_RACK_USE_MICROWAVE" } });
		Stage(40);
		Microwave("Microwave");

		Press("Microwave/Door");
		Assert.True(Shown("Microwave/Open"));
		Assert.True(Printed("[sound] 150"));
		Press("Microwave/Power"); // the door is open
		Assert.False(Has("item_bar"));
		Press("Microwave/Door");
		Press("Microwave/Power");
		Assert.True(Shown("Microwave/Start"));
		Assert.True(Has("item_bar"));
		Press("Microwave/Door"); // running: the door stays shut
		Assert.False(Shown("Microwave/Open"));

		// Coming back: the used flag keeps a new view's microwave off.
		Microwave("Again");
		Press("Again/Power");
		Assert.False(Shown("Again/Start"));
	}

	/// <summary>
	/// Each rack shows one image per height and starts at 1. Taps raise the height to 6 and then
	/// bounce it down, so five taps on Rack_6 reach 6 and five more return it to 1. Racks 1, 3, 4
	/// and 5 are set to 2, 3, 2 and 3 with no item. The last tap on Rack_5 makes 2,1,3,2,4,1 and
	/// opens.
	/// </summary>
	[Fact]
	public void RackDishOpensAtHeightsTwoOneThreeTwoFourOne()
	{
		AddItemEvent("EVENT_RACK_DISH", "item_bar");
		Stage(27);
		var script = Place<GimmickSelectRackDishScript>("Dish", "EVENT_RACK_DISH");
		GameObject group = Make("Grp", script.transform);
		for (int i = 1; i <= 6; i++)
		{
			GameObject rack = null;
			rack = Button("Rack_" + i, group.transform, () => script.OnTap(rack));
			for (int d = 1; d <= 6; d++) Make(d.ToString(), rack.transform, typeof(Image));
		}
		script.dishGrp = group;
		Host.Step();
		Assert.False(Shown("Dish/Grp/Rack_1/2"));

		Press("Dish/Grp/Rack_6", 5); // up to 6
		Assert.True(Shown("Dish/Grp/Rack_6/6"));
		Press("Dish/Grp/Rack_6", 5); // bounces back down to 1
		Assert.False(Shown("Dish/Grp/Rack_6/2"));
		Press("Dish/Grp/Rack_1");
		Press("Dish/Grp/Rack_3", 2);
		Press("Dish/Grp/Rack_4");
		Press("Dish/Grp/Rack_5", 2);
		Assert.False(Has("item_bar"));
		Press("Dish/Grp/Rack_5");
		Assert.True(Has("item_bar"));
		Assert.True(script == null);
	}

	/// <summary>
	/// BTN_1 goes from 0 to 1 in one tap, and three taps take BTN_2 from 5 to 8. BTN_3 already sits
	/// at 12 after its seven taps. The fourth BTN_2 tap reaches 9, matching 1,9,12; it plays 104,
	/// and the item follows half a second later.
	/// </summary>
	[Fact]
	public void FridgeBoxPanelOpensOnItsLetters()
	{
		AddItemEvent("EVENT_FRIDGE_BOX", "item_bar");
		Stage(5);
		var script = Place<GimmickFridgeBoxPanelScript>("Panel", "EVENT_FRIDGE_BOX");
		script.correctList = new List<int> { 1, 9, 12 }; // T E N
		script.inputOrder = new List<int> { 0, 5, 10 }; // S A L
		for (int i = 0; i < 3; i++)
		{
			int order = i;
			Make("Image", Button("BTN_" + (i + 1), script.transform, () => script.OnTap(order)).transform, typeof(Image));
		}
		Set(script, "_dummy", Hidden("Dummy", script.transform));
		Host.Step();

		Press("Panel/BTN_3", 7); // M N O P, wraps to L, then M N
		Assert.Equal("kitchen_refrigerator_hako_alpha_12", SpriteOf("Panel/BTN_3/Image"));
		Press("Panel/BTN_1");
		Press("Panel/BTN_2", 3);
		Host.Run(0.5f);
		Assert.False(Has("item_bar"));
		Press("Panel/BTN_2");
		Assert.True(Printed("[sound] 104"));
		Host.Run(0.5f);
		Assert.True(Has("item_bar"));
		Assert.True(script == null);
	}

	/// <summary>
	/// The ball sits at x 100 with a 200 by 200 collider. A drag without the magnet, or one that
	/// starts on another collider, leaves x at 100. OnDown lifts the ball 80 to y -120, and OnUp
	/// drops it back to -200. A 150 drag leaves x between 200 and 290, still locked, and a further
	/// 200 carries it past 290, which unlocks with 127 and 119.
	/// </summary>
	[Fact]
	public void FridgeBallSlidRightPast290WithTheMagnetUnlocks()
	{
		AddItemEvent("EVENT_FRIDGE_BALL", "item_bar");
		Stage(5);
		Scene.Make("UICamera", null, typeof(Camera));
		Transform box = Make("FridgeBox", null).transform;
		var ball = Place<GimmickSwipeFridgeBoxBallScript>("Ball", "EVENT_FRIDGE_BALL", box);
		ball.gameObject.AddComponent<Image>();
		ball.gameObject.AddComponent<BoxCollider>().size = new Vector3(200, 200, 1);
		ball.transform.localPosition = new Vector3(100, -200, 0);
		Host.Step();

		Drag(V(100, -200), V(420, -200)); // no magnet selected
		Assert.Equal(100f, ball.transform.localPosition.x);
		Hold("item_magnet");
		OtherCollider(V(100, 200));
		Drag(V(100, 200), V(420, 200));
		Assert.Equal(100f, ball.transform.localPosition.x);
		ball.OnDown(); // the EventTrigger's pointer down
		Assert.Equal(-120f, ball.transform.localPosition.y);
		Drag(V(100, -200), V(250, -200));
		ball.OnUp();
		Assert.Equal(-200f, ball.transform.localPosition.y);
		Assert.InRange(ball.transform.localPosition.x, 200f, 290f);
		Assert.False(Has("item_bar"));

		float x = ball.transform.localPosition.x;
		Drag(V(x, -200), V(x + 200, -200));
		Assert.True(ball.transform.localPosition.x > 290f);
		Assert.True(Has("item_bar"));
		Assert.True(Printed("[sound] 127") && Printed("[sound] 119"));
	}

	[Fact]
	public void CookCakeWinsOnExactlyNineteen()
	{
		AddItemEvent("EVENT_COOK_CAKE", "item_bar");
		Stage(27);
		var script = Place<GimmickCookCakeScript>("Stove", "EVENT_COOK_CAKE");
		Transform t = script.transform;
		GameObject left = null, right = null;
		script.leftObj = left = Button("TapLeft", t, () => script.OnTap(left));
		script.rightObj = right = Button("TapRight", t, () => script.OnTap(right));
		Hidden("Cake", left.transform, typeof(Image));
		Hidden("Cake", right.transform, typeof(Image));
		// Each count's Text sits on a child, while the field is given the parent object.
		foreach (string ui in new[] { "_uiCake", "_uiFuel" })
			Set(script, ui, Make("Text", Make(ui, t).transform, typeof(Text)).transform.parent.gameObject);
		GameObject dish = Make("Dish", t);
		for (int i = 1; i <= 20; i++) Hidden(i.ToString(), dish.transform, typeof(Image));
		Set(script, "_dish", dish);
		Set(script, "_fireLeft", Hidden("FireLeft", t, typeof(Image)));
		Set(script, "_fireRight", Hidden("FireRight", t, typeof(Image)));
		Host.Step();
		Assert.Equal("×8", TextOf("Stove/_uiFuel/Text"));

		// Fuel starts at ×8, and the first left tap lights the left fire. After nine right taps
		// the cake count reads 16 with 1 fuel left, and Dish images are shown up to 16. One more
		// right tap completes the count, gives the item and destroys the gimmick.
		Press("Stove/TapLeft");
		Assert.True(Shown("Stove/FireLeft"));
		Press("Stove/TapLeft", 3); // collect, light, collect
		Press("Stove/TapRight", 9);
		Assert.Equal("×16", TextOf("Stove/_uiCake/Text"));
		Assert.Equal("×1", TextOf("Stove/_uiFuel/Text"));
		Assert.True(Shown("Stove/Dish/16"));
		Assert.False(Shown("Stove/Dish/17"));
		Assert.False(Has("item_bar"));
		Press("Stove/TapRight");
		Assert.True(Has("item_bar"));
		Assert.True(script == null);
	}

	[Fact]
	public void CookCurryLightsAfterTheLidAtTheKnobsAnswer()
	{
		AddItemEvent("EVENT_COOK_CURRY", "item_bar");
		Stage(27);
		var script = Place<GimmickCookCurryScript>("Stove", "EVENT_COOK_CURRY");
		Transform t = script.transform;
		script.correctList = new List<int> { 3 };
		script.inputOrder = new List<int> { 1 };
		Set(script, "_dialObj", Button("Knob", t, script.OnTapStove));
		Set(script, "_lidObj", Button("Lid", t, script.OnTapLid));
		Set(script, "_dummy", Hidden("Dummy", t));
		Set(script, "_fire", Hidden("Fire", t, typeof(Image)));
		Host.Step();

		// Knob taps are ignored while the lid is shut. The lid moves to (-250,100,0) and its
		// button then stops responding. Knob taps step inputOrder[0] from 1 toward 3. The second
		// reaches the answer, turns the knob to 135 degrees, shows the fire and gives the item,
		// with sounds 105 and 109.
		Press("Stove/Knob"); // the lid is shut
		Assert.Equal(1, script.inputOrder[0]);
		Assert.True(Tap("EventCanvas/Stove/Lid"));
		Assert.Equal(new Vector3(-250, 100, 0), Find("EventCanvas/Stove/Lid").transform.localPosition);
		Assert.False(Tap("EventCanvas/Stove/Lid")); // opened once: its button is off
		Press("Stove/Knob");
		Assert.False(Has("item_bar"));
		Press("Stove/Knob");
		Assert.Equal(135f, Find("EventCanvas/Stove/Knob").transform.localEulerAngles.z, 1); // -225
		Assert.True(Shown("Stove/Fire"));
		Assert.True(Has("item_bar"));
		Assert.True(Printed("[sound] 105") && Printed("[sound] 109"));
	}
}
