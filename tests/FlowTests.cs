/*
 * Walks the player's path through the Top, Select and Game scenes by tapping UI paths and running
 * the host clock. After each move it checks the active scene, GlobalObject's parameters, the saved
 * flags and clear records, and the printed sound, ad and analytics lines. Boot starts the game
 * before any scene is loaded, and the 0.6 s and 1.1 s runs let each delayed scene change complete
 * before its checks.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Title, stage select and stage start, through the scenes as the example builds them.</summary>
public class FlowTests : GameTest
{
	[Fact]
	public void TitleStartOpensSelectPageOneThenStageOne()
	{
		Boot();
		Load(define.SceneNameTop, "");
		// Top starts room sound 1; only stage 1 is open on a fresh save.
		Assert.True(Printed("[sound] 1 on roomAudioSource"));
		Tap("UICanvas/Android/Start");
		Host.Run(0.6f);
		Assert.Equal("Select", SceneManager.GetActiveScene().name);
		Assert.True(Find("UICanvas/StageList/1").GetComponent<Button>().enabled);
		Assert.False(Find("UICanvas/StageList/2").GetComponent<Button>().enabled);

		Tap("UICanvas/Tutorial");
		// The tutorial button sets FLG_TUTORIAL_4 and opens PREFAB_TUTORIAL_4. The flag is still
		// set after the move to Game.
		Assert.True(GameData.Instance.GetEventFlg("FLG_TUTORIAL_4"));
		Tap("UICanvas/PREFAB_TUTORIAL_4/CloseBtn");
		Assert.Null(GameObject.Find("UICanvas/PREFAB_TUTORIAL_4"));

		Tap("UICanvas/StageList/1");
		Host.Run(0.6f);
		Assert.Equal("Game", SceneManager.GetActiveScene().name);
		Assert.True(GameData.Instance.GetEventFlg("FLG_TUTORIAL_4"));
		Assert.Equal(1, Find("Manager").GetComponent<StageMainManager>().stageNo);
		Assert.Equal("stage_num_1", Find("UICanvas/Header/StageNo/Num/1").GetComponent<Image>().sprite.name);
		Assert.True(Printed("[sound] 2 on roomAudioSource"));
	}

	[Fact]
	public void StageStartHidesTheEventCanvasDebugViews()
	{
		Boot();
		GlobalObject.LoadLevelWithString(define.SceneNameGame, "4");
		Host.Step();
		GameObject view = Make("DebugView", null);
		// The private list is set after the scene has loaded, and the next Step is what hides the
		// view.
		Set(Find("EventCanvas").GetComponent<DebugDeleteGameObject>(), "_debugObjects", new[] { view });
		Host.Step();
		Assert.False(view.activeSelf);
		Assert.True(Printed("[analytics] scene STAGE_4"));
	}

	[Fact]
	public void StageStartGivesTheEarlierStagesItemsAndSkipsAnItemWithoutAStage()
	{
		// The extra ItemData row has no stage. Stage 4 hands out the earlier stage's sponge but
		// neither this row's item nor the driver.
		AddRows("ItemData", new { key = "item_test_note", contents = "古い紙切れ。", name = "紙切れ" });
		Boot();
		Load(define.SceneNameGame, "4");
		Assert.True(Has("item_sponge"));
		Assert.False(Has("item_driver") || Has("item_test_note"));
	}

	[Fact]
	public void ClearedStageOpensTheNextAndBackFromFifteenOpensPageTwo()
	{
		Boot();
		// With stages 1 and 2 cleared, stage 3 opens, and loading Select also shows an
		// interstitial video ad.
		GameData.Instance.SetClearStage("1", 1);
		GameData.Instance.SetClearStage("2", 2);
		Load(define.SceneNameSelect, "1");
		Assert.True(Printed("[ads] interstitial video"));
		Assert.True(Find("UICanvas/StageList/2/Best").activeSelf);
		Tap("UICanvas/StageList/3");
		Host.Run(0.6f);
		Assert.Equal("3", GlobalObject.getInstance().StringParam);
		Assert.Equal("stage_num_3", Find("UICanvas/Header/StageNo/Num/1").GetComponent<Image>().sprite.name);
		Assert.Equal("SCENE_HOLE_NO_3", GameData.Instance.SceneString);

		// Backing out of stage 15 returns to Select page 2, with StringParam "2" and the left
		// pager active.
		Load(define.SceneNameGame, "15");
		Tap("UICanvas/Header/Back");
		Tap("UICanvas/BackSelectPop/Yes");
		Host.Run(1.1f);
		Assert.Equal("Select", SceneManager.GetActiveScene().name);
		Assert.Equal("2", GlobalObject.getInstance().StringParam);
		Assert.Equal("stage_num_5", Find("UICanvas/StageList/5/Num/1").GetComponent<Image>().sprite.name);
		Assert.True(Find("UICanvas/Pager/Left").GetComponent<Button>().interactable);
		Assert.Equal(3, GlobalObject.getInstance().pDispCount);

		// Paging left shows page 1's background, and Title goes back to Top.
		Tap("UICanvas/Pager/Left");
		Assert.Equal("stage_bg_1", Find("UICanvas/Background").GetComponent<Image>().sprite.name);
		Tap("UICanvas/Title");
		Host.Run(0.6f);
		Assert.Equal("Top", SceneManager.GetActiveScene().name);
	}
}
