using UnityEngine;

/// <summary>
/// 激しくゆれるGimmickを再現
/// </summary>
public class GimmickShake2DScript : MonoBehaviour {
	// 初期位置
	private Vector3 originPosition;
	// 揺れの強さ
	public float shake_intensity;

	/// <summary>
	/// ゆれる
	/// </summary>
	void Update () {
		// Runs every frame while the intensity is above 0. Nothing here lowers it, so the shaking
		// continues until something else sets it to 0 or below.
		if( shake_intensity > 0 ){
			transform.GetComponent<RectTransform>().position = originPosition + Random.insideUnitSphere * shake_intensity;
		}
	}

	/// <summary>
	/// ゆれ開始
	/// </summary>
	public void Shake(){
		// Offsets are taken around the position held when Shake is called. Each frame moves up to
		// 0.2 units from it in any direction.
		originPosition = transform.GetComponent<RectTransform>().position;
		shake_intensity = 0.2f;
	}
}
