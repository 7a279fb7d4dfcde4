/*
 * Holds a diagnosis type number and title, both set together by SetDignosisType.
 */
using UnityEngine;

/// <summary>
/// 診断結果をSNSで共有するための名称
/// </summary>
public class SNSScript : MonoBehaviour
{
	public string typeNo;
	public string title;

	public void SetDignosisType(string typeNo, string title)
	{
		this.typeNo = typeNo;
		this.title = title;
	}
}
