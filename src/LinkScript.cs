/*
 * Opens the URL held in the serialized Android field through Application.OpenURL when ClickEvent
 * is invoked.
 */
using UnityEngine;
using UnityEngine.UI;

public class LinkScript : MonoBehaviour 
{
	[SerializeField] private string _androidUrl = string.Empty;
	[SerializeField] private string _iosUrl = string.Empty;

	// Use this for initialization
	void Start () {
		
	}

	public void ClickEvent() 
	{
		Application.OpenURL(_androidUrl);
	}
}
