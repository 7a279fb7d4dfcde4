using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The kitchen, fridge, rack and cooking gimmicks, placed as their scenes place them.</summary>
public class KitchenTests : GameTest
{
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
}
