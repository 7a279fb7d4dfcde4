/*
 * Runs the event engine end to end. Each test writes an event table and its rows with AddEvents,
 * opens a stage, and fires one event through a sofa-drop memo gimmick whose FinishAnim starts its
 * eventName. The results are read back from the inventory, the flags, the active scene and the
 * printed lines. Memo steps one frame after adding the gimmick, and Em looks the manager up by
 * path on every use rather than holding it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The event engine: acceptance by the event's flags, and the rows it runs, through a stage's gimmick.</summary>
public class EventManagerTests : GameTest
{
	/// <summary>
	/// Property names are the row's column names; content and other stay null for kinds that take
	/// no argument.
	/// </summary>
	static object Row(string name, int no, string kind, string content = null, string other = null)
	{
		return new { name, no, kind, content, other };
	}

	GimmickSofaDropMemoScript Memo(string eventName)
	{
		var memo = Make("Memo", null).AddComponent<GimmickSofaDropMemoScript>();
		memo.eventName = eventName;
		Host.Step();
		return memo;
	}

	static EventManager Em { get { return Find("Manager").GetComponent<EventManager>(); } }

	[Fact]
	public void EventRunsOnlyWhenItsFlagIsSetAndOnlyOnce()
	{
		// EVENT_T needs FLG_TUTORIAL_1 and refuses to run while FLG_MENU_VIEW_GHOULIAN is set. Its
		// own row 2 sets that flag, so once it has run it can never run again. The rows are listed
		// out of order of no.
		AddEvents(new object[] { new { name = "EVENT_T", conditionFlg = "FLG_TUTORIAL_1", conditionFlgInNothing = "FLG_MENU_VIEW_GHOULIAN" } },
			new object[] {
				Row("EVENT_T", 2, "ACTIVE_EVENT_FLG", "FLG_MENU_VIEW_GHOULIAN"),
				Row("EVENT_T", 1, "GET_ITEM", "item_sponge"),
				Row("EVENT_T", 3, "PLAY_SE", "104"),
			});
		Stage(3);
		var memo = Memo("EVENT_T");

		// Without FLG_TUTORIAL_1 the finish is refused: the memo stays and no item is given.
		memo.FinishAnim();
		Host.Step();
		Assert.False(memo == null);
		Assert.False(Has("item_sponge"));

		GameData.Instance.SetEventFlg("FLG_TUTORIAL_1");
		memo.FinishAnim();
		Host.Step();
		// Unity's overloaded equality makes a destroyed object compare equal to null, so this
		// checks that the memo was removed after its event ran.
		Assert.True(memo == null);
		Assert.True(Has("item_sponge"));
		Assert.True(Find("UICanvas/ItemFooter/Content/item_sponge/Image").activeSelf);
		Assert.True(GameData.Instance.GetEventFlg("FLG_MENU_VIEW_GHOULIAN"));
		// Sound 106 is printed besides the row's own 104.
		Assert.True(Printed("[sound] 106") && Printed("[sound] 104"));

		// Refused now because row 2 set the flag named in conditionFlgInNothing.
		Assert.False(Em.SetEvent("EVENT_T"));
	}

	[Fact]
	public void DelayAndJumpsChooseWhichRowsRun()
	{
		// Trace on stage 2 with FLG_TUTORIAL_4 set. Row 1 jumps to 3, so the driver is skipped.
		// Row 3 does not jump because honey is not being used, so row 4 gives the magnet. Row 5
		// matches stage 2 and jumps to 7, skipping the pencil. Row 7 waits 1 s, then row 8 moves
		// to EVENT_C, whose END_EVENT stops the event before the lighter; row 9 of EVENT_B never
		// runs.
		AddEvents(new object[0], new object[] {
			Row("EVENT_B", 1, "JUMP_EVENT_NO_WHEN_HAS_EVENT_FLG", "FLG_TUTORIAL_4", "3"),
			Row("EVENT_B", 2, "GET_ITEM", "item_driver"),
			Row("EVENT_B", 3, "JUMP_EVENT_NO_WHEN_USE_ITEM", "item_honey", "5"),
			Row("EVENT_B", 4, "GET_ITEM", "item_magnet"),
			Row("EVENT_B", 5, "JUMP_EVENT_NO_WHEN_CURRENT_STAGE", "2", "7"),
			Row("EVENT_B", 6, "GET_ITEM", "item_pencil"),
			Row("EVENT_B", 7, "DELAY", "1"),
			Row("EVENT_B", 8, "JUMP_EVENT", "EVENT_C"),
			Row("EVENT_B", 9, "GET_ITEM", "item_scissors"),
			Row("EVENT_C", 1, "GET_ITEM", "item_spanner"),
			Row("EVENT_C", 2, "END_EVENT"),
			Row("EVENT_C", 3, "GET_ITEM", "item_lighter"),
		});
		Stage(2);
		GameData.Instance.SetEventFlg("FLG_TUTORIAL_4");
		Memo("EVENT_B").FinishAnim();

		Assert.False(Has("item_driver"));
		Assert.True(Has("item_magnet"));
		Assert.False(Has("item_pencil"));
		Assert.False(Has("item_spanner"));
		// Just past the 1 s DELAY, so the rows after it have run.
		Host.Run(1.05f);
		Assert.True(Has("item_spanner"));
		Assert.False(Has("item_scissors") || Has("item_lighter"));
	}

	[Fact]
	public void StageClearOpensTheNextStageAndShowsItsMedals()
	{
		// Stage 2 is cleared twice, with 2 and then 1, and ends up recorded as 3. The Select page
		// then shows both the Best and the Normal mark and opens stage 3 only. Running 0.6 s
		// outlasts the 0.5 s DELAY before LOAD_SCENE.
		AddEvents(new object[0], new object[] {
			Row("EVENT_CLEAR", 1, "STAGE_CLEAR", "1"),
			Row("EVENT_CLEAR", 2, "DELAY", "0.5"),
			Row("EVENT_CLEAR", 3, "LOAD_SCENE", "Select", "1"),
			Row("EVENT_BEST", 1, "STAGE_CLEAR", "2"),
		});
		Stage(2);
		Memo("EVENT_BEST").FinishAnim();
		Memo("EVENT_CLEAR").FinishAnim();
		Host.Run(0.6f);

		Assert.Equal("Select", SceneManager.GetActiveScene().name);
		Assert.Equal(3, GameData.Instance.GetClearStageByNo("2"));
		Assert.True(Find("UICanvas/StageList/3").GetComponent<Button>().enabled);
		Assert.False(Find("UICanvas/StageList/4").GetComponent<Button>().enabled);
		Assert.True(Find("UICanvas/StageList/2/Best").activeSelf && Find("UICanvas/StageList/2/Normal").activeSelf);
	}

	[Fact]
	public void LocalFlagsItemsPrefabsAndTextsFollowTheRows()
	{
		// SET_LOCAL_FLG sets the flag that the event's conditionFlgInNothing names, so the event
		// refuses a second run on this stage. DELETE_ITEM also empties the held item.
		AddEvents(new object[] {
			new { name = "EVENT_ONCE_HERE", conditionFlgInNothing = "LOCAL_DONE" },
			new { name = "TEXT_T", contexts = "a note" },
		}, new object[] {
			Row("EVENT_ONCE_HERE", 1, "SET_LOCAL_FLG", "LOCAL_DONE"),
			Row("EVENT_ONCE_HERE", 2, "DELETE_ITEM", "item_sponge"),
			Row("EVENT_ONCE_HERE", 3, "CREATE_PREFAB", "PREFAB_TUTORIAL_4", "SpecialCanvas"),
			Row("EVENT_ONCE_HERE", 4, "DISPLAY_TEXT", "TEXT_T"),
			Row("EVENT_ONCE_HERE", 5, "VIBRATE"),
			Row("EVENT_ONCE_HERE", 6, "DELAY", "1"),
			Row("EVENT_ONCE_HERE", 7, "DESTROY_PREFAB", "PREFAB_TUTORIAL_4"),
		});
		Stage(5);
		GameData.Instance.SetItem = "item_sponge";
		Assert.True(Has("item_sponge"));
		Memo("EVENT_ONCE_HERE").FinishAnim();

		Assert.False(Has("item_sponge"));
		Assert.Equal("", GameData.Instance.SetItem);
		Assert.True(Find("SpecialCanvas/PREFAB_TUTORIAL_4") != null);
		Assert.Equal("a note", Find("SpecialCanvas/EventText").GetComponent<Text>().text);
		Assert.True(Printed("[vibrate]"));
		Assert.False(Em.SetEvent("EVENT_ONCE_HERE"));
		// By 3.05 s, row 7 has destroyed the prefab (after the 1 s DELAY) and the text has gone as
		// well.
		Host.Run(3.05f);
		Assert.Null(GameObject.Find("SpecialCanvas/PREFAB_TUTORIAL_4"));
		Assert.Null(GameObject.Find("SpecialCanvas/EventText"));

		// A text-only event with contexts can be set directly and shows its text again.
		Assert.True(Em.SetEvent("TEXT_T"));
		Assert.True(GameObject.Find("SpecialCanvas/EventText") != null);
	}

	[Fact]
	public void ARoomBgmRowWithNoNameSilencesThePlayingRoomMusic()
	{
		// An empty content stops the room music that stage 1 started and also clears its clip.
		AddEvents(new object[0], new object[] { Row("EVENT_QUIET", 1, "START_ROOM_BGM", "") });
		Stage(1);
		AudioSource room = Find("SoundManager/roomAudioSource").GetComponent<AudioSource>();
		Assert.True(room.isPlaying);
		Memo("EVENT_QUIET").FinishAnim();
		Assert.False(room.isPlaying);
		Assert.Null(room.clip);
	}
}
