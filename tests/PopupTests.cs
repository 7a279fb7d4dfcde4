/*
 * Opens the stage header popups and the title's review popup from their prefabs, then checks both
 * the immediate UI and what still holds after Restart and a reload. Tests that cross a Restart
 * rely on settings, hints and saves surviving it, while popups are rebuilt from scratch. Output
 * lines such as sound, ads and URL prints stand in for side effects the fact cannot observe
 * directly.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The header's popups in a stage, and the title's review popup, from their prefabs.</summary>
public class PopupTests : GameTest
{
	/// <summary>
	/// Returns the sprite name of the Image at the path.
	/// </summary>
	static string Sprite(string path) { return Find(path).GetComponent<Image>().sprite.name; }

	[Fact]
	public void ConfigTurnsBgmAndSeOffForGood()
	{
		Stage(1);
		Tap("UICanvas/Header/Config");
		Assert.Equal("config_bgm_on", Sprite("UICanvas/ConfigPop/BgmBtn"));
		// Both toggles flip the button sprites to off. Closing the popup removes it after one
		// step.
		Tap("UICanvas/ConfigPop/BgmBtn");
		Tap("UICanvas/ConfigPop/SeBtn");
		Assert.Equal("config_bgm_off", Sprite("UICanvas/ConfigPop/BgmBtn"));
		Assert.Equal("config_se_off", Sprite("UICanvas/ConfigPop/SeBtn"));
		Tap("UICanvas/ConfigPop/CloseBtn");
		Host.Step();
		Assert.Null(GameObject.Find("UICanvas/ConfigPop"));

		Restart();
		// Output is cleared so only lines printed after the reload count. Opening Config then
		// prints no sound, and SE is still off.
		Output.Clear();
		Load(define.SceneNameGame, "1");
		Tap("UICanvas/Header/Config");
		Assert.False(Printed("[sound]"));
		Assert.Equal("config_se_off", Sprite("UICanvas/ConfigPop/SeBtn"));
		// TopBtn switches to the Top scene within about a second.
		Tap("UICanvas/ConfigPop/TopBtn");
		Host.Run(1.05f);
		Assert.Equal("Top", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void HintListShowsStageOneHintsAndAVideoReleasesOneForGood()
	{
		Stage(1);
		Tap("UICanvas/Header/Hint");
		Assert.True(Find("UICanvas/HintPop/HintList/Hint3").activeSelf);
		Assert.Equal("icon_movie", Sprite("UICanvas/HintPop/HintList/Hint1/Btn"));
		// The movie button plays reward video 0. About a second later the row shows the
		// already-released icon.
		Tap("UICanvas/HintPop/HintList/Hint1/Btn");
		Assert.True(Printed("[ads] reward video 0"));
		Host.Run(1.05f);
		Assert.Equal("icon_already_hint", Sprite("UICanvas/HintPop/HintList/Hint1/Btn"));

		// After Restart, hint 2 still needs a video. Hint 1 now opens its content directly,
		// matching GetHintContent("1").
		Restart();
		Load(define.SceneNameGame, "1");
		Tap("UICanvas/Header/Hint");
		Assert.Equal("icon_movie", Sprite("UICanvas/HintPop/HintList/Hint2/Btn"));
		Tap("UICanvas/HintPop/HintList/Hint1/Btn");
		Assert.Equal(GameData.Instance.GetHintContent("1"), Find("UICanvas/HintPop/HintContents/Text").GetComponent<Text>().text);
	}

	[Fact]
	public void AnEventGetsAFileThatTheArchiveListsAndPagesThrough()
	{
		// a gimmick's Inspector event that gets a file and an item
		AddEvents(new object[] { new { name = "EVENT_TEST_FILE" } }, new object[] {
			new { name = "EVENT_TEST_FILE", no = 1, kind = "GET_ITEM", content = "file_memo_1" },
			new { name = "EVENT_TEST_FILE", no = 2, kind = "GET_ITEM", content = "item_bar" } });
		// The memo's eventName names the added event. FinishAnim runs its two GET_ITEM steps,
		// giving the file and the bar.
		Stage(1);
		var memo = Make("Memo", null).AddComponent<GimmickSofaDropMemoScript>();
		memo.eventName = "EVENT_TEST_FILE";
		Host.Step();
		memo.FinishAnim();
		Host.Step();
		Assert.True(Has("item_bar"));
		// The missing-item-flag log line must not appear.
		Assert.False(Printed("アイテムフラグない"));
		Tap("UICanvas/Header/Archive");
		Transform content = Find("UICanvas/ArchivePop/ArchiveList/Content").transform;
		// The archive lists 3 rows. The 2 unowned ones show "????" and cannot be pressed, while
		// the new file shows its title and a New badge.
		Assert.Equal(3, content.childCount);
		Assert.Equal(2, content.Cast<Transform>().Count(t => t.FindChild("Text").GetComponent<Text>().text == "????" && !t.GetComponent<Button>().interactable));
		Assert.Equal("古いメモ", content.FindChild("file_memo_1/Text").GetComponent<Text>().text);
		Assert.True(content.FindChild("file_memo_1/New").GetComponent<Image>().enabled);

		// Opening the file marks it read and hides the badge. NextBtn changes the text and shows
		// page "2/3".
		Tap("UICanvas/ArchivePop/ArchiveList/Content/file_memo_1");
		Assert.True(GameData.Instance.ReadFile("file_memo_1"));
		Assert.False(content.FindChild("file_memo_1/New").GetComponent<Image>().enabled);
		string first = Find("UICanvas/ArchivePop/ArchiveTextDetail(Clone)/Text").GetComponent<Text>().text;
		Tap("UICanvas/ArchivePop/ArchiveTextDetail(Clone)/PageBtn/NextBtn");
		Assert.NotEqual(first, Find("UICanvas/ArchivePop/ArchiveTextDetail(Clone)/Text").GetComponent<Text>().text);
		Assert.Equal("2/3", Find("UICanvas/ArchivePop/ArchiveTextDetail(Clone)/PageBtn/PageNum").GetComponent<Text>().text);
		// Closing the detail shows interstitial 0 and returns to the list.
		Tap("UICanvas/ArchivePop/ArchiveTextDetail(Clone)/CloseBtn");
		Assert.True(Printed("[ads] interstitial 0"));
		Assert.True(Find("UICanvas/ArchivePop/ArchiveList").activeSelf);
	}

	[Fact]
	public void AFileWithACommaButNoPageBreakIsOnePageWithoutNext()
	{
		// Commas alone do not split pages. The file is one page, "1/1", and has neither Next nor
		// Prev.
		AddRows("ArchiveData", new { key = "file_test_1", title = "メモ", contents = "赤, 青, 黄", format = "TEXT" });
		Stage(1);
		GameData.Instance.SetArchiveGet("file_test_1");
		Tap("UICanvas/Header/Archive");
		Tap("UICanvas/ArchivePop/ArchiveList/Content/file_test_1");
		Assert.Equal("赤, 青, 黄", Find("UICanvas/ArchivePop/ArchiveTextDetail(Clone)/Text").GetComponent<Text>().text);
		Assert.Equal("1/1", Find("UICanvas/ArchivePop/ArchiveTextDetail(Clone)/PageBtn/PageNum").GetComponent<Text>().text);
		Assert.Null(GameObject.Find("UICanvas/ArchivePop/ArchiveTextDetail(Clone)/PageBtn/NextBtn"));
		Assert.Null(GameObject.Find("UICanvas/ArchivePop/ArchiveTextDetail(Clone)/PageBtn/PrevBtn"));
	}

	[Fact]
	public void ItemsShowInTheFooterAndPopupAndTheSelectedOneIsMarked()
	{
		Stage(10);
		// Selecting the driver swaps in its _set sprite and scales the row to 1.2; other rows keep
		// their normal icon. Pencil is not held, so it has no Image, and a second tap deselects.
		Tap("UICanvas/ItemFooter/Content/item_driver");
		Assert.Equal("item_driver", GameData.Instance.SetItem);
		Assert.Equal("icon_item_driver_set", Sprite("UICanvas/ItemFooter/Content/item_driver/Image"));
		Assert.Equal(1.2f, Find("UICanvas/ItemFooter/Content/item_driver").transform.localScale.x);
		Assert.Equal("icon_item_sponge", Sprite("UICanvas/ItemFooter/Content/item_sponge/Image"));
		Assert.False(GameObject.Find("UICanvas/ItemFooter/Content/item_pencil/Image") != null);
		Tap("UICanvas/ItemFooter/Content/item_driver");
		Assert.Equal("", GameData.Instance.SetItem);

		// The Item header button opens the popup on the first tap and closes it on the second.
		Tap("UICanvas/Header/Item");
		Assert.Equal("icon_item_driver", Sprite("UICanvas/ItemPop/Content/item_driver"));
		Tap("UICanvas/Header/Item");
		Host.Step();
		Assert.Null(GameObject.Find("UICanvas/ItemPop"));
	}

	[Fact]
	public void SaveButtonShowsForPurchasersAndSavesTheSlot()
	{
		Stage(1);
		// Save is hidden until IsPurchaseAds is true and the scene is reloaded. Yes then writes a
		// slot that LoadSlot can read.
		Assert.Null(GameObject.Find("UICanvas/Header/Save"));

		GameData.Instance.IsPurchaseAds = true;
		Load(define.SceneNameGame, "1");
		Tap("UICanvas/Header/Save");
		Tap("UICanvas/SavePop/Yes");
		Assert.True(GameData.Instance.LoadSlot());
		Host.Step();
		Assert.Null(GameObject.Find("UICanvas/SavePop"));
	}

	[Fact]
	public void ReviewStarsThenCommitThanksOrGoesToTheStore()
	{
		Boot();
		Load(define.SceneNameTop, "");
		Tap("UICanvas/Android/Review");
		// Tapping star 3 fills stars up to 3 with review_star_1, and star 4 keeps review_star_2.
		Tap("UICanvas/ReviewPop/Stars/3");
		Assert.Equal("review_star_1", Sprite("UICanvas/ReviewPop/Stars/3"));
		Assert.Equal("review_star_2", Sprite("UICanvas/ReviewPop/Stars/4"));
		// With 3 stars, Commit changes the description after about half a second and sets
		// IsReview.
		Tap("UICanvas/ReviewPop/CommitBtn");
		string sending = Find("UICanvas/ReviewPop/Description").GetComponent<Text>().text;
		Host.Run(0.55f);
		Assert.NotEqual(sending, Find("UICanvas/ReviewPop/Description").GetComponent<Text>().text);
		Assert.True(GameData.Instance.IsReview);

		Tap("UICanvas/ReviewPop/CloseBtn");
		Host.Step();
		Tap("UICanvas/Android/Review");
		// With 5 stars, Commit opens the store page instead.
		Tap("UICanvas/ReviewPop/Stars/5");
		Tap("UICanvas/ReviewPop/CommitBtn");
		Assert.True(Printed("[url] market://details?id="));
	}
}
