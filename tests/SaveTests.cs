/*
 * Each test boots the game, changes GameData.Instance, then calls Restart to check what storage
 * gives back without any explicit save. LoadSlot restores progress only; magatama, MAGATAMA_
 * flags, hint releases and settings keep their latest values. Spending uses free magatama before
 * paid ones.
 */
using UnityEngine;
using Xunit;

/// <summary>The save: every change is written at once, the slot, and the magatama counts.</summary>
public class SaveTests : GameTest
{
	[Fact]
	public void FlagsItemsAndSettingsSurviveARestart()
	{
		Boot();
		GameData.Instance.SetEventFlg("FLG_STAGE23_PLAY_PC_MUSIC");
		GameData.Instance.SetItemFlg("item_pencil");
		GameData.Instance.IsBGM = false;

		Restart();
		Assert.True(GameData.Instance.GetEventFlg("FLG_STAGE23_PLAY_PC_MUSIC"));
		Assert.True(Has("item_pencil"));
		Assert.False(GameData.Instance.IsBGM);
		// IsSE was never touched, so it starts true.
		Assert.True(GameData.Instance.IsSE);
	}

	[Fact]
	public void LoadSlotBringsProgressBackButKeepsMagatamaHintsAndSettings()
	{
		Boot();
		// No slot has been saved yet, so loading reports false.
		Assert.False(GameData.Instance.LoadSlot());
		GameData.Instance.SetEventFlg("FLG_STAGE29_WATCH_WASHED_SHIRT");
		GameData.Instance.SetItemFlg("item_honey");
		GameData.Instance.AddFreeMagatama(10);
		GameData.Instance.SaveSlot();

		GameData.Instance.SetNonActiveEventFlg("FLG_STAGE29_WATCH_WASHED_SHIRT");
		GameData.Instance.DeleteItemFlg("item_honey");
		GameData.Instance.SetClearStage("2", 1);
		GameData.Instance.ReduceMagatama(7);
		GameData.Instance.SetEventFlg("MAGATAMA_CLEAR_BLOCK_PUZZLE");
		GameData.Instance.SetHintRelease("1");
		GameData.Instance.IsSE = false;

		Restart();
		Assert.True(GameData.Instance.LoadSlot());
		Assert.True(GameData.Instance.GetEventFlg("FLG_STAGE29_WATCH_WASHED_SHIRT"));
		Assert.True(Has("item_honey"));
		// Stage 2 was cleared after the save, so loading the slot returns it to 0.
		Assert.Equal(0, GameData.Instance.GetClearStageByNo("2"));
		// 10 free minus 7 spent leaves 3, and loading does not bring back the saved 10.
		Assert.Equal(3, GameData.Instance.GetAllMagatama());
		Assert.True(GameData.Instance.GetEventFlg("MAGATAMA_CLEAR_BLOCK_PUZZLE"));
		Assert.True(GameData.Instance.IsHintRelease("1"));
		Assert.False(GameData.Instance.IsSE);
		Restart();
		// The loaded slot itself stays stored after another restart.
		Assert.True(Has("item_honey"));
	}

	[Fact]
	public void MagatamaSpendsFreeFirstAndTellsTheServerOnlyOfPaidChanges()
	{
		Boot();
		GameData.Instance.AddFreeMagatama(3);
		GameData.Instance.AddPayMagatama(10);
		GameData.Instance.ReduceMagatama(3);
		Assert.False(Printed("[server]"));
		Assert.Equal(10, GameData.Instance.GetAllMagatama());

		// Free magatama are gone, so all 4 come from the 10 paid ones, leaving 6, which is sent to
		// the server.
		GameData.Instance.ReduceMagatama(4);
		Assert.True(Printed("[server] set magatama count 6"));
		Assert.Equal("6", Client.GetInstance().magatamaCount);

		// Seven exceeds the 6 left, so nothing is spent.
		GameData.Instance.ReduceMagatama(7);
		Assert.Equal(6, GameData.Instance.GetPayMagatama());
		Restart();
		Assert.Equal(6, GameData.Instance.GetPayMagatama());
	}
}
