/*
 * Scans every sprite loaded from atlasPath and sets the first one whose name matches on the
 * target's Image. If nothing matches, the Image is left unchanged and the method returns false.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// アトラスからスプライトを探してImageに設定する
/// </summary>
public static class SetAtlasSprite
{
	/// <summary>
	/// 見つかった時だけ設定してtrueを返す。isNativeSizeならネイティブサイズにする
	/// </summary>
	public static bool SetSprite(GameObject target, string atlasPath, string spriteName, bool isNativeSize = false)
	{
		foreach (Sprite sprite in Resources.LoadAll<Sprite>(atlasPath)) {
			if (sprite.name == spriteName) {
				Image image = target.GetComponent<Image>();
				image.sprite = sprite;
				if (isNativeSize) {
					image.SetNativeSize();
				}
				return true;
			}
		}
		return false;
	}
}
