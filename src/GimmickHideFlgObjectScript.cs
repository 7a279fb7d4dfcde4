/*
 * At start, an object of kind 0 is hidden once its event flag is set. Any other kind is shown and
 * has its Image enabled when the flag is set. An unset flag leaves the object as authored.
 */
using UnityEngine;
using UnityEngine.UI;

public class GimmickHideFlgObjectScript : MonoBehaviour {
	[SerializeField]
	public string flgName;

	[SerializeField]
	public int kind;

	/// <summary>
	/// 開始時処理
	/// </summary>
	void Start() {
		if(kind == 0) {
			if(GameData.Instance.GetEventFlg(flgName)==true) {
				this.gameObject.SetActive(false);
			}
		} else {
			if(GameData.Instance.GetEventFlg(flgName)==true) {
				this.gameObject.SetActive(true);
                this.gameObject.GetComponent<Image>().enabled = true;
            }
        }
	}
}
