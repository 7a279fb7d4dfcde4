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
		Assert.True(Printed("[sound] 1 on roomAudioSource"));
		Tap("UICanvas/Android/Start");
		Host.Run(0.6f);
		Assert.Equal("Select", SceneManager.GetActiveScene().name);
		Assert.True(Find("UICanvas/StageList/1").GetComponent<Button>().enabled);
		Assert.False(Find("UICanvas/StageList/2").GetComponent<Button>().enabled);

		Tap("UICanvas/StageList/1");
		Host.Run(0.6f);
		Assert.Equal("Game", SceneManager.GetActiveScene().name);
		Assert.Equal(1, Find("Manager").GetComponent<StageMainManager>().stageNo);
		Assert.Equal("stage_num_1", Find("UICanvas/Header/StageNo/Num/1").GetComponent<Image>().sprite.name);
		Assert.True(Printed("[sound] 2 on roomAudioSource"));
	}
}
