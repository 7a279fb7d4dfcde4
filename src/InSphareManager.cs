using UnityEngine;

/// <summary>
/// 360°ビューの球の内側
/// </summary>
public class InSphareManager : MonoBehaviour
{
	/// <summary>
	/// 今のシーンのビューを表示する
	/// </summary>
	public void SetInSphare()
	{
		SetAtlasSprite.SetSprite(gameObject, "Event/InSphereAtlas", GameData.Instance.GetSceneSpriteNo());
	}
}
