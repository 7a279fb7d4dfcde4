/*
 * Checks each room gimmick component by building a small UI tree for it under the test host,
 * wiring its private fields with Set and then driving it with taps, simulated shakes, drags or
 * direct animation-end calls. Each test then checks sprites, active flags, animator parameters,
 * printed sound lines and whether the reward item is owned. Every test enters through Open, which
 * ties the shared test event to the reward, so a gimmick that runs its event shows up as
 * Has(Reward) turning true. Each test calls Host.Step once after wiring and before any input.
 * Where a test checks the reward as absent right after the trigger and present after
 * Host.Run(1.1f), the event fires within that time but not on the same frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The room gimmicks (window to phone), placed as their scenes place them.</summary>
public class RoomTests : GameTest
{
	/// <summary>
	/// Every script under test gets this as its eventName, so completing any gimmick runs the same
	/// event.
	/// </summary>
	const string Ev = "EVENT_ROOM_TEST";
	/// <summary>
	/// The item the test event hands out; Has(Reward) is the sign that a gimmick finished.
	/// </summary>
	const string Reward = "item_lighter";

	/// <summary>Opens a stage whose test event gives the reward; returns the gimmick's object.</summary>
	GameObject Open(string name, int stage = 5)
	{
		// Registered before the stage is entered, so whichever gimmick runs Ev yields Reward;
		// stage defaults to 5 unless a test needs another.
		AddItemEvent(Ev, Reward);
		Stage(stage);
		// A null parent still yields an object that the tests reach as "EventCanvas/" + name,
		// which is why all paths below start with the gimmick's name.
		return Make(name, null);
	}

	/// <summary>One shake of the device: a jolt one frame, its reverse the next, then the device at rest.</summary>
	static void Shake()
	{
		// The x reading swings from +2 to -2 on consecutive frames; two Steps are used so the
		// script sees both halves of the jolt.
		Input.acceleration = new Vector3(2, 0, -1);
		Host.Step();
		Input.acceleration = new Vector3(-2, 0, -1);
		Host.Step();
		// Rest is restored without a Step, so the next Step or Shake starts from a still device.
		Input.acceleration = new Vector3(0, 0, -1);
	}

	/// <summary>Buttons prefix1..prefixN, each wired to the handler with its 0-based index.</summary>
	static List<GameObject> Row(GameObject parent, string prefix, int n, Action<int> onTap)
	{
		var list = new List<GameObject>();
		for (int i = 0; i < n; i++)
		{
			// The for variable is shared across iterations, so each lambda captures its own copy;
			// without it every button would report n.
			int order = i;
			// Names are 1-based and the handler index is 0-based: with prefix "DIAL_", DIAL_1
			// calls onTap(0).
			list.Add(Button(prefix + (i + 1), parent.transform, () => onTap(order)));
		}
		return list;
	}

	/// <summary>A button whose handler takes the button object itself.</summary>
	static GameObject Self(string name, Transform parent, Action<GameObject> onTap)
	{
		// b is declared before the lambda captures it and is read only at tap time, after Button
		// has returned and the assignment is done.
		GameObject b = null;
		b = Button(name, parent, () => onTap(b));
		return b;
	}

	/// <summary>Taps an object under the EventCanvas; whether the last tap reached a button.</summary>
	bool Touch(string path, int times = 1)
	{
		bool hit = false;
		// Only the last tap's result is kept, so a miss on an earlier tap is not reported; times =
		// 0 returns false.
		for (int i = 0; i < times; i++) hit = Tap("EventCanvas/" + path);
		return hit;
	}

	static GameObject On(string path) { return Find("EventCanvas/" + path); }

	/// <summary>
	/// The null-conditional returns null when the Image has no sprite, instead of throwing.
	/// </summary>
	static string SpriteOf(string path) { return On(path).GetComponent<Image>().sprite?.name; }

	[Fact]
	public void WindowDropsTheLighterOnTheSecondShake()
	{
		GameObject window = Open("Window");
		var script = window.AddComponent<GimmickWindowShakeScript>();
		script.eventName = Ev;
		Animator robot = Make("Robot", window.transform, typeof(Animator)).GetComponent<Animator>();
		// Left disabled so that the script enabling it marks the moment the drop starts.
		robot.enabled = false;
		Set(script, "_robotObj", robot.gameObject);
		Host.Step();

		Shake();
		Shake(); // within the 2 s cooldown: not counted
		// Waits out the cooldown so the next shake counts as the second.
		Host.Run(2.5f);
		Assert.Equal(1, script.ShakeCount);
		Assert.False(robot.enabled);

		Shake();
		Assert.True(robot.enabled);
		Assert.True(Printed("[sound] 136"));
		Assert.False(Has(Reward));
		Host.Run(1.1f);
		Assert.True(Has(Reward));
		// Unity's overloaded == reports a destroyed object as null, so this checks the window was
		// destroyed after the drop.
		Assert.True(window == null);
	}

	[Fact]
	public void WindowAlphaTakesOneShakeOnlyOnceOpen()
	{
		GameObject window = Open("Window");
		var script = window.AddComponent<GimmickWindowShakeAlphaScript>();
		script.eventName = Ev;
		GameObject open = Hidden("Open", window.transform);
		Set(script, "_openObj", open);
		Host.Step();

		// While _openObj is inactive a shake is ignored, even after the 2 s wait.
		Shake();
		Host.Run(2f);
		Assert.Equal(0, script.ShakeCount);

		open.SetActive(true);
		// Once the window is open a single shake is enough.
		Shake();
		Assert.Equal(1, script.ShakeCount);
		Assert.False(Has(Reward));
		Host.Run(1.1f);
		Assert.True(Has(Reward));
	}

	[Fact]
	public void CurtainTogglesAndShowsTheHintOnTheThirdTap()
	{
		GameObject window = Open("Window");
		var script = window.AddComponent<GimmickTapCurtainScript>();
		script.completeCount = 3;
		GameObject hint = Hidden("Hint", window.transform);
		// The button calls script.OnTap and is also stored as _curtain, so the script changes the
		// sprite of the very object being tapped.
		Set(script, "_curtain", Button("Curtain", window.transform, script.OnTap));
		Set(script, "_hintObj", hint);
		Host.Step();

		// The sprite alternates on each tap, so after two taps it reads curtain_close and the
		// third gives curtain_open along with the hint.
		Touch("Window/Curtain", 2);
		Assert.Equal("curtain_close", SpriteOf("Window/Curtain"));
		Assert.False(hint.activeSelf);
		Touch("Window/Curtain");
		Assert.Equal("curtain_open", SpriteOf("Window/Curtain"));
		Assert.True(hint.activeSelf);
		Assert.True(Printed("[sound] 113"));
	}

	[Fact]
	public void WindowOpensOnceAndTheOtherHandlerToggles()
	{
		GameObject window = Open("Window");
		var script = window.AddComponent<GimmickTapWindowOpenCloseScript>();
		GameObject close = Make("Close", window.transform, typeof(Image));
		GameObject open = Hidden("Open", window.transform, typeof(Image));
		GameObject tap = Button("Tap", window.transform, script.OnTap);
		Button("Toggle", window.transform, script.OnTapMalti);
		Set(script, "_closeObj", close);
		Set(script, "_openObj", open);
		Set(script, "_tapObj", tap);
		// The sound string is set per instance; the printed line carries exactly this value.
		Set(script, "_seStr", "117");
		Host.Step();

		// OnTap swaps close for open and hides its own tap object, so it can fire only once.
		Touch("Window/Tap");
		Assert.False(close.activeSelf);
		Assert.True(open.activeSelf);
		Assert.False(tap.activeSelf);
		Assert.True(Printed("[sound] 117"));

		// OnTapMalti flips the pair back, and it works after the one-shot handler has hidden its
		// button.
		Touch("Window/Toggle");
		Assert.True(close.activeSelf);
		Assert.False(open.activeSelf);
	}

	[Fact]
	public void LightsSolveAtLeftLeftRightLeftOnly()
	{
		GameObject lights = Open("Lights");
		var script = lights.AddComponent<GimmickTapLightOrderScript>();
		script.eventName = Ev;
		// The bool picks the side: false for left, true for right.
		Set(script, "_leftLight", Button("L", lights.transform, () => script.OnTap(false)));
		Set(script, "_rightLight", Button("R", lights.transform, () => script.OnTap(true)));
		Host.Step();

		// Four wrong taps do not lock the gimmick; the correct sequence afterwards still solves
		// it.
		foreach (char side in "LLLL") Touch("Lights/" + side);
		Assert.False(Has(Reward));
		foreach (char side in "LLRL") Touch("Lights/" + side);
		Assert.True(Has(Reward));
		Assert.True(Printed("[sound] 108"));
	}

	[Fact]
	public void NightTableRobotClearsOnTheThirdShake()
	{
		GameObject table = Open("NightTable");
		var script = table.AddComponent<GimmickNightTableShakeScript>();
		script.eventName = Ev;
		Animator robot = Make("Robot", table.transform, typeof(Animator)).GetComponent<Animator>();
		Set(script, "_robotObj", robot.gameObject);
		Host.Step();

		Shake();
		Shake(); // within the 3 s cooldown: not counted
		// The animator's status follows the counted shakes: one after the first shake, because the
		// second fell inside the cooldown.
		Assert.Equal(1, robot.GetInteger("status"));
		// Each wait of 3.1 s clears the cooldown so the next shake counts, taking status to 3 on
		// the third counted shake.
		Host.Run(3.1f);
		Shake();
		Host.Run(3.1f);
		Shake();
		Assert.Equal(3, robot.GetInteger("status"));
		Assert.True(Printed("[sound] 114"));
		Assert.False(Has(Reward));
		Host.Run(1.1f);
		Assert.True(Has(Reward));
	}

	[Fact]
	public void ClockDialsTurnAndClearAtTheirHours()
	{
		GameObject clock = Open("Clock");
		var script = clock.AddComponent<GimmickNightTableClockScript>();
		script.eventName = Ev;
		script.correctList = new List<int> { 3, 9 };
		script.inputOrder = new List<int> { 12, 12 };
		// The row passes indices 0 and 1, which match the positions in correctList and inputOrder.
		Row(clock, "DIAL_", 2, script.OnTap);
		GameObject dummy = Hidden("Dummy", clock.transform);
		Set(script, "_dummy", dummy);
		Host.Step();

		// Each tap advances one hour and 12 wraps to 1.
		Touch("Clock/DIAL_1", 3); // 12 wraps to 1, then 2, 3
		// DIAL_2 goes from 12 to 8 in eight taps, one short of its target of 9.
		Touch("Clock/DIAL_2", 8);
		// Hour 3 is a quarter turn, which Unity's localEulerAngles reports as 270 (the same as
		// -90), compared to one decimal place.
		Assert.Equal(270f, On("Clock/DIAL_1").transform.localEulerAngles.z, 1);
		Assert.False(dummy.activeSelf);
		// The ninth tap brings DIAL_2 to 9 with DIAL_1 already at 3; the dummy shows at once while
		// the reward follows after a delay.
		Touch("Clock/DIAL_2");
		Assert.True(dummy.activeSelf);
		Assert.False(Has(Reward));
		Host.Run(1.1f);
		Assert.True(Has(Reward));
	}

	[Fact]
	public void KokeshiDialsOpenAtThreeThreeTwo()
	{
		GameObject box = Open("Kokeshi");
		var script = box.AddComponent<GimmickRotateKokeshiScript>();
		script.eventName = Ev;
		List<GameObject> dials = Row(box, "DIAL_", 3, script.OnTap);
		Set(script, "_leftDial", dials[0]);
		Set(script, "_centerDial", dials[1]);
		Set(script, "_rightDial", dials[2]);
		Host.Step();

		// The dials start at 1 and move one step per tap, so two taps give 3, as the sprite check
		// below shows.
		Touch("Kokeshi/DIAL_1", 2);
		Touch("Kokeshi/DIAL_2", 2);
		Assert.Equal("shoes_box_kokeshi_3", SpriteOf("Kokeshi/DIAL_1"));
		Assert.False(Has(Reward));
		// One tap brings the right dial to 2, completing 3, 3, 2, and the reward arrives on the
		// same tap with no wait.
		Touch("Kokeshi/DIAL_3");
		Assert.True(Has(Reward));
	}

	[Fact]
	public void KokeshiGaugesResetPastSevenAndClearAtTheirTarget()
	{
		GameObject gauges = Open("Gauges");
		var script = gauges.AddComponent<GimmickEntranceKokeshiBtnScript>();
		script.eventName = Ev;
		// Targets per part in Left, Center, Right order; inputOrder holds the current progress and
		// starts at zero.
		script.currentOrder = new List<int> { 5, 2, 1 };
		script.inputOrder = new List<int> { 0, 0, 0 };
		foreach (string side in new[] { "Left", "Center", "Right" })
		{
			GameObject part = Make(side, gauges.transform);
			// The handler receives the button itself, so the script can work out from its parent
			// which gauge to raise.
			Self("Btn", part.transform, script.OnTapBtn);
			Transform gauge = Make("Gauge", part.transform).transform;
			// Each gauge has seven Image children named 1 to 7, the indicators whose sprites are
			// checked.
			for (int n = 1; n <= 7; n++) Make(n.ToString(), gauge, typeof(Image));
			// Builds _leftObj, _centerObj and _rightObj from the side name.
			Set(script, "_" + side.ToLower() + "Obj", part);
		}
		Host.Step();

		// After three taps indicator 6 is lit and 7 is not.
		Touch("Gauges/Left/Btn", 3);
		Assert.Equal("tv_on", SpriteOf("Gauges/Left/Gauge/6"));
		Assert.Equal("tv_off", SpriteOf("Gauges/Left/Gauge/7"));
		Touch("Gauges/Left/Btn"); // first gauge 8: all three reset
		// The reset clears all three parts, not only the one that overflowed.
		Assert.Equal(new List<int> { 0, 0, 0 }, script.inputOrder);
		Assert.Equal("tv_off", SpriteOf("Gauges/Left/Gauge/1"));

		// After the reset, two Left taps, one Right and finally one Center reach the {5, 2, 1}
		// targets; the reward comes on that last tap with no wait.
		Touch("Gauges/Left/Btn", 2);
		Touch("Gauges/Right/Btn");
		Assert.False(Has(Reward));
		Touch("Gauges/Center/Btn");
		Assert.True(Has(Reward));
	}

	[Fact]
	public void ShoesBoxTapHidesTheDoor()
	{
		GameObject box = Open("ShoesBox");
		var script = box.AddComponent<GimmickTapShoesBoxScript>();
		GameObject door = Make("Door", box.transform, typeof(Image));
		Set(script, "_doorObj", door);
		Button("Box", box.transform, script.OnTap);
		Host.Step();

		Touch("ShoesBox/Box");
		Assert.False(door.activeSelf);
		Assert.True(Printed("[sound] 116"));
	}

	[Fact]
	public void ShoesBoxDoorOpensOnlyOnce()
	{
		GameObject box = Open("ShoesBox");
		var script = box.AddComponent<GimmickTapShoesBoxDoorScript>();
		GameObject door = Button("Door", box.transform, script.OnTap);
		// The tapped button is the script's own _tapObj, so the script hides the thing that was
		// just tapped.
		Set(script, "_tapObj", door);
		Host.Step();

		Assert.True(Touch("ShoesBox/Door"));
		Assert.False(door.activeSelf);
		Assert.True(Printed("[sound] 116"));
		// Host.Tap on the now inactive door reports no hit, so the door cannot open twice.
		Assert.False(Host.Tap(door));
	}

	[Fact]
	public void SofaButtonRowsKeepOnePushedAndClearAtTheirValues()
	{
		GameObject sofa = Open("Sofa");
		var script = sofa.AddComponent<GimmickTapSofaBtnScript>();
		script.eventName = Ev;
		script.correctList = new List<int> { 2, 3, 1 };
		script.inputOrder = new List<int> { 0, 0, 0 };
		for (int row = 1; row <= 3; row++)
		{
			GameObject line = Make(row.ToString(), sofa.transform);
			// Each value button has a hidden PUSHED child; the handler gets the button so it can
			// tell row and value from the hierarchy.
			for (int v = 1; v <= 3; v++) Hidden("PUSHED", Self(v.ToString(), line.transform, script.OnTap).transform);
			if (row == 1) script.line1 = line;
		}
		Host.Step();

		Touch("Sofa/1/3");
		// Pushing 2 after 3 in the same row releases 3, leaving one pushed button per row.
		Touch("Sofa/1/2");
		Assert.False(On("Sofa/1/3").transform.Find("PUSHED").gameObject.activeSelf);
		Assert.True(On("Sofa/1/2").transform.Find("PUSHED").gameObject.activeSelf);
		// Rows 1 and 2 now hold 2 and 3; row 3 is still unset.
		Touch("Sofa/2/3");
		Assert.False(Has(Reward));
		// Row 3 at 1 completes {2, 3, 1}, and the reward arrives on the same tap with no wait.
		Touch("Sofa/3/1");
		Assert.True(Has(Reward));
	}

	[Fact]
	public void SofaSmallBoxOpensAtOneFourThreeFive()
	{
		GameObject box = Open("SmallBox");
		var script = box.AddComponent<GimmickSofaSmallBoxScript>();
		script.eventName = Ev;
		List<GameObject> btns = Row(box, "BTN_", 4, script.OnTap);
		for (int i = 0; i < 4; i++)
		{
			// Each button shows its value in a Text child.
			Make("Text", btns[i].transform, typeof(Text));
			// Fields _btn1 to _btn4 are wired by building their names.
			Set(script, "_btn" + (i + 1), btns[i]);
		}
		Host.Step();

		// Values start at 1: BTN_1 stays 1, BTN_2 goes to 4 after three taps and BTN_3 to 3 after
		// two.
		Touch("SmallBox/BTN_2", 3);
		Touch("SmallBox/BTN_3", 2);
		Touch("SmallBox/BTN_4", 3);
		Assert.Equal("4", On("SmallBox/BTN_2/Text").GetComponent<Text>().text);
		Assert.False(Has(Reward));
		// BTN_4 reaches 5 on its fourth tap, giving 1, 4, 3, 5.
		Touch("SmallBox/BTN_4");
		Assert.True(Has(Reward));
	}

	[Fact]
	public void SofaMemoDropEndRunsTheEvent()
	{
		GameObject memo = Open("Memo");
		var script = memo.AddComponent<GimmickSofaDropMemoScript>();
		script.eventName = Ev;
		Host.Step();

		script.FinishAnim(); // the drop animation's last frame
		Host.Step();
		Assert.True(Has(Reward));
		// Unity's == treats the destroyed memo as null, so finishing also removes the gimmick.
		Assert.True(memo == null);
	}

	/// <summary>A calendar's flip effect, its page button and the object it reveals (the given field).</summary>
	static GameObject Calendar(MonoBehaviour script, Action onTap, string revealField)
	{
		// The flip effect starts hidden; the first page turn shows it.
		Set(script, "_mekuri", Hidden("Mekuri", script.transform, typeof(Image)));
		Set(script, "_paper", Button("Paper", script.transform, onTap));
		GameObject hidden = Hidden("Hidden", script.transform, typeof(Image));
		// The revealed object's field name differs per script, so the caller passes it.
		Set(script, revealField, hidden);
		// Steps once so the calendar is set up before the caller taps.
		Host.Step();
		return hidden;
	}

	[Fact]
	public void CalendarShowsTheNumberOnNovemberAndLocksOnDecember()
	{
		var script = Open("Calendar").AddComponent<GimmickCalendarNumberScript>();
		GameObject number = Calendar(script, script.OnTap, "_number");

		// Each tap turns one page; the first gives calendar_10.
		Touch("Calendar/Paper");
		Assert.Equal("calendar_10", SpriteOf("Calendar/Paper"));
		Assert.True(On("Calendar/Mekuri").activeSelf);
		Assert.False(number.activeSelf);
		// The second tap, on page 11, shows the number.
		Touch("Calendar/Paper");
		Assert.True(number.activeSelf);
		// The third tap reaches page 12 and hides the number again.
		Touch("Calendar/Paper");
		Assert.Equal("calendar_12", SpriteOf("Calendar/Paper"));
		Assert.False(number.activeSelf);
		// On the last page the paper no longer takes taps, so the tap reaches no button.
		Assert.False(Touch("Calendar/Paper"));
		Assert.True(Printed("[sound] 124"));
	}

	[Fact]
	public void CalendarRevealsTheHoleOnDecember()
	{
		var script = Open("Calendar").AddComponent<GimmickCalendarCardgameScript>();
		GameObject hole = Calendar(script, script.OnTap, "_hole");

		// Two taps give page 11, and the hole stays hidden.
		Touch("Calendar/Paper", 2);
		Assert.Equal("calendar_11", SpriteOf("Calendar/Paper"));
		Assert.False(hole.activeSelf);
		Touch("Calendar/Paper");
		Assert.True(hole.activeSelf);
		// As with the number calendar, the last page no longer takes taps.
		Assert.False(Touch("Calendar/Paper"));
	}

	[Fact]
	public void PianoClearsOnItsMelodyAndAWrongOneStartsOver()
	{
		GameObject piano = Open("Piano");
		var script = piano.AddComponent<GimmickPianoPlayScript>();
		script.eventName = Ev;
		script.correctList = new List<int> { 3, 1, 2 };
		// Key k plays _noteSeStr[k - 1], so key 3 prints sound 127.
		script._noteSeStr = new List<string> { "124", "125", "127" };
		GameObject keys = Make("Keys", piano.transform);
		// Each key gets an Animator and passes itself to OnTapKey.
		for (int k = 1; k <= 3; k++) Self(k.ToString(), keys.transform, script.OnTapKey).AddComponent<Animator>();
		Set(script, "_keyGroup", keys);
		Host.Step();
		// The keys are made fully transparent once the scene starts.
		Assert.Equal(0f, On("Piano/Keys/1").GetComponent<Image>().color.a);

		// A wrong three-note melody plays every note, then empties inputOrder so the next try
		// starts over.
		foreach (char k in "123") Touch("Piano/Keys/" + k);
		Assert.True(Printed("[sound] 127"));
		Assert.Empty(script.inputOrder);
		Assert.False(Has(Reward));
		// The right melody gives the reward on its last key with no wait.
		foreach (char k in "312") Touch("Piano/Keys/" + k);
		Assert.True(Has(Reward));
	}

	[Fact]
	public void PianoPowerOnPlaysTheNotesUntilTheAnimationEnds()
	{
		GameObject piano = Open("PianoPower");
		piano.AddComponent<Animator>();
		var script = piano.AddComponent<GimmickPianoPowerOnScript>();
		script._noteSeStr = new List<string> { "124", "125", "127" };
		GameObject layer = Hidden("Layer", piano.transform);
		Set(script, "_layerObj", layer);
		Set(script, "_keyGroup", Make("Keys", piano.transform));
		Set(script, "_switch", Button("Switch", piano.transform, script.OnSwitch));
		Host.Step();

		// The switch shows the layer, sets the animator's status bool and plays the first note at
		// once.
		Touch("PianoPower/Switch");
		Assert.True(layer.activeSelf);
		Assert.True(piano.GetComponent<Animator>().GetBool("status"));
		Assert.True(Printed("[sound] 124"));
		// The other two notes follow within 2.2 s.
		Host.Run(2.2f);
		Assert.True(Printed("[sound] 125") && Printed("[sound] 127"));

		script.FinishAnim(); // the animation's last frame
		// Clearing the log means the check below sees only lines printed after the animation
		// ended.
		Output.Clear();
		// Two seconds with no sound line confirms the note playback stopped with the animation.
		Host.Run(2f);
		Assert.False(layer.activeSelf);
		Assert.False(piano.GetComponent<Animator>().GetBool("status"));
		Assert.DoesNotContain(Output, l => l.StartsWith("[sound]"));
	}

	[Fact]
	public void PianoPanelNeedsTheDriverForItsScrews()
	{
		GameObject panel = Open("PianoPanel");
		var script = panel.AddComponent<GimmickPianoPowerOffScript>();
		script.eventName = Ev;
		GameObject lid = Button("Lid", panel.transform, script.OnTapLid);
		GameObject inside = Make("InsideLid", panel.transform, typeof(Image));
		// The screws start hidden and each passes itself to OnTapNeji.
		GameObject screws = Hidden("Screws", panel.transform);
		for (int i = 1; i <= 4; i++) Self("Neji" + i, screws.transform, script.OnTapNeji);
		Set(script, "_lid", lid);
		Set(script, "_insideLid", inside);
		Set(script, "_nejiGroup", screws);
		Set(script, "_switch", Button("Switch", panel.transform, script.OnSwitch));
		Host.Step();

		Touch("PianoPanel/Lid");
		// The lid moves to this position and then stops responding to taps.
		Assert.Equal(new Vector3(60, 260, 0), lid.transform.localPosition);
		Assert.False(Touch("PianoPanel/Lid"));
		Assert.True(Printed("[sound] 105"));
		Touch("PianoPanel/Screws/Neji1");
		Assert.True(On("PianoPanel/Screws/Neji1").activeSelf); // no driver selected

		GameData.Instance.SetItemFlg("item_driver");
		// The driver must be both owned and selected before a screw responds.
		GameData.Instance.SetItem = "item_driver";
		for (int i = 1; i <= 3; i++) Touch("PianoPanel/Screws/Neji" + i);
		// Three screws out still leave the inside lid in place.
		Assert.True(inside.activeSelf);
		// The fourth screw removes the inside lid, after which the switch runs the event.
		Touch("PianoPanel/Screws/Neji4");
		Assert.False(inside.activeSelf);
		Touch("PianoPanel/Switch");
		Assert.True(Has(Reward));
	}

	[Fact]
	public void MetronomeClearsWhenStoppedUpright()
	{
		GameObject metro = Open("Metronome");
		Animator anim = metro.AddComponent<Animator>();
		var script = metro.AddComponent<GimmickMetronomeScript>();
		script.eventName = Ev;
		GameObject needle = Make("Needle", metro.transform, typeof(Image));
		GameObject start = Button("StartBtn", metro.transform, script.OnTap);
		Set(script, "_needle", needle);
		Set(script, "_startBtn", start);
		Host.Step();
		// The animator's speed is 0 when the scene starts, so the metronome begins still.
		Assert.Equal(0f, anim.speed);

		Touch("Metronome/StartBtn");
		Assert.Equal(1f, anim.speed);
		// The ticking sound prints within 1.1 s of starting.
		Host.Run(1.1f);
		Assert.True(Printed("[sound] 121"));
		needle.transform.localEulerAngles = new Vector3(0, 0, 20); // where the swing stands at the stop
		// Stopping at 20 degrees fails: the start button stays and no reward is given.
		Touch("Metronome/StartBtn");
		Assert.Equal(0f, anim.speed);
		Assert.True(start.activeSelf);
		Assert.False(Has(Reward));

		Touch("Metronome/StartBtn");
		// Unity reads -2 back as 358, so the accepted stopping angles include readings just below
		// 360.
		needle.transform.localEulerAngles = new Vector3(0, 0, -2);
		// Stopping near upright hides the start button and gives the reward at once.
		Touch("Metronome/StartBtn");
		Assert.False(start.activeSelf);
		Assert.True(Has(Reward));
	}

	[Fact]
	public void ChairCushionLiftEndRunsTheEvent()
	{
		GameObject chair = Open("Chair");
		Animator anim = chair.AddComponent<Animator>();
		var script = chair.AddComponent<GimmickChairManageScript>();
		script.eventName = Ev;
		Set(script, "_chair", Button("Cushion", chair.transform, script.LeftUpChair));
		Host.Step();

		// An animation end before the lift does not run the event.
		script.FinishAnim(); // not lifted yet
		Host.Step();
		Assert.False(Has(Reward));
		Touch("Chair/Cushion");
		// The tap sets the animator's status to 3.
		Assert.Equal(3, anim.GetInteger("status"));
		Assert.True(Printed("[sound] 120"));
		script.FinishAnim(); // the lift animation's last frame
		Host.Step();
		Assert.True(Has(Reward));
	}

	[Fact]
	public void PosterPanelOpensAtBrownBlueRedYellowPurple()
	{
		GameObject poster = Open("Poster");
		var script = poster.AddComponent<GimmickPosterPanelScript>();
		script.eventName = Ev;
		// An empty prefix names the slots "1" to "5".
		List<GameObject> slots = Row(poster, "", 5, script.OnTap);
		for (int i = 0; i < 5; i++) Set(script, "_StarBtn" + (i + 1), slots[i]);
		Host.Step();

		// Taps per slot are 4, 1, 0, 2, 2, so slot 3 keeps its starting colour.
		Touch("Poster/1", 4);
		Touch("Poster/2", 1);
		Touch("Poster/4", 2);
		Touch("Poster/5", 2);
		// The colour's red channel is compared to three decimal places.
		Assert.Equal(0.4392157f, slots[0].GetComponent<Image>().color.r, 3); // brown
		Assert.False(Has(Reward));
		// The third tap on slot 5 completes the colours, and the reward arrives on the same tap
		// with no wait.
		Touch("Poster/5");
		Assert.True(Has(Reward));
	}

	[Fact]
	public void DustBoxLidAnimationToggles()
	{
		GameObject bin = Open("DustBox");
		Animator anim = bin.AddComponent<Animator>();
		var script = bin.AddComponent<GimmickDustBoxAnimScript>();
		Button("Lid", bin.transform, script.OnTap);
		Host.Step();

		Touch("DustBox/Lid");
		// Each tap flips the animator's status bool.
		Assert.True(anim.GetBool("status"));
		Touch("DustBox/Lid");
		Assert.False(anim.GetBool("status"));
		Assert.True(Printed("[sound] 124"));
	}

	[Fact]
	public void DustBoxOpensAndEnablesThePaper()
	{
		GameObject bin = Open("DustBox");
		var script = bin.AddComponent<GimmickTapDustBoxScript>();
		GameObject tap = Button("Tap", bin.transform, script.OnTap);
		GameObject lid = Hidden("Lid", bin.transform, typeof(Image));
		bool picked = false;
		// The paper is not wired through Set, so its name alone links it to the script; a
		// different name would leave it disabled.
		GameObject paper = Button("EVENT_STAGE_16_TAP_DUSTPAPER", bin.transform, () => picked = true);
		// Its Button starts disabled, so the tap below does not reach it.
		paper.GetComponent<Button>().enabled = false;
		Set(script, "_tapObj", tap);
		Set(script, "_lidObj", lid);
		Host.Step();

		Assert.False(Host.Tap(paper));
		Touch("DustBox/Tap");
		Assert.False(tap.activeSelf);
		Assert.True(lid.activeSelf);
		Assert.True(Printed("[sound] 105"));
		// After the lid opens the paper's Button is enabled and its handler runs.
		Assert.True(Host.Tap(paper) && picked);
	}

	[Fact]
	public void MultiTapClearsOnItsCount()
	{
		GameObject obj = Open("Multi");
		var script = obj.AddComponent<GimmickTapMultiTapScript>();
		script.eventName = Ev;
		script.completeCount = 3;
		script.tapObj = Button("Tap", obj.transform, script.OnTap);
		Host.Step();

		// Two taps are one short of completeCount.
		Touch("Multi/Tap", 2);
		Assert.False(Has(Reward));
		Touch("Multi/Tap");
		Assert.True(Has(Reward));
	}

	[Fact]
	public void RobotSlidesDownAndStopsPastItsLimit()
	{
		GameObject robot = Open("Robot");
		// The swipe script needs a camera object named UICamera for the drag to work.
		new GameObject("UICamera").AddComponent<Camera>();
		// The collider is what the drag starts on, centred on the robot.
		robot.AddComponent<BoxCollider>().size = new Vector3(200, 200, 1);
		robot.AddComponent<GimmickSwipeRobotScript>();
		Host.Step();

		Drag(V(0, 0), V(0, 200)); // above its start: the drag ends, the robot stays
		Assert.Equal(0f, robot.transform.localPosition.y);
		// A drag that starts on another collider leaves the robot where it is.
		OtherCollider(V(300, 0));
		Drag(V(300, 0), V(300, -400));
		Assert.Equal(0f, robot.transform.localPosition.y);
		Drag(V(0, 0), V(0, -400));
		// A 400-unit drag down is clamped, leaving the robot between -360 and -321.
		Assert.InRange(robot.transform.localPosition.y, -360f, -321f);
	}

	GimmickInputSmartPhoneScript Phone(int stage)
	{
		GameObject phone = Open("Phone", stage);
		var script = phone.AddComponent<GimmickInputSmartPhoneScript>();
		script.eventName = Ev;
		script.padGroup = Make("Pad", phone.transform);
		// Twelve keys, '#', the digits and '-', each passing itself to OnTap.
		foreach (char key in "#0123456789-") Self(key.ToString(), script.padGroup.transform, script.OnTap);
		script.formObj = Make("Form", phone.transform, typeof(Text));
		script.returnBtn = Button("Commit", phone.transform, script.OnTapCommit);
		Host.Step();
		return script;
	}

	void Enter(string keys)
	{
		// Taps each key in turn and then commits the form.
		foreach (char key in keys) Touch("Phone/Pad/" + key);
		Touch("Phone/Commit");
	}

	[Fact]
	public void PhoneClearsOnItsNumberAndAWrongOneClearsTheForm()
	{
		var script = Phone(5);
		// A wrong number empties the form and plays sound 114.
		Enter("#87#");
		Assert.Equal("", script.formObj.GetComponent<Text>().text);
		Assert.False(Has(Reward));
		Assert.True(Printed("[sound] 114"));
		Enter("#872#");
		Assert.True(Has(Reward));
	}

	[Fact]
	public void PhoneOnStage39TakesADash()
	{
		var script = Phone(39);
		GameData.Instance.DeleteItemFlg(Reward); // stage 39 opens owning the earlier stages' items
		// On this stage the number that completes stage 5 is not enough.
		Enter("#872#");
		Assert.False(Has(Reward));
		// A further '-' and commit completes it, and the component is destroyed, which Unity's ==
		// reports as null.
		Enter("-");
		Assert.True(Has(Reward));
		Assert.True(script == null);
	}
}
