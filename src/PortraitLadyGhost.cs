/*
 * Each frame, once the camera's yaw lies strictly between 210 and 250 degrees, starts the lady
 * ghost event.
 */
using UnityEngine;

public class PortraitLadyGhost : MonoBehaviour
{
	GameObject cameraObj;

	// Use this for initialization
	void Start () {
		cameraObj = GameObject.Find("CameraObject");
	}
	
	// Update is called once per frame
	void Update () {
		if (null == cameraObj) {
			return;
		}
		// カメラの位置
		if (210.0f < cameraObj.transform.localEulerAngles.y) {
			if (cameraObj.transform.localEulerAngles.y < 250.0f) {
				if (GameObject.Find("Manager").GetComponent<EventManager>().SetEvent("EVENT_BACK_LADY_GHOST")) {
					GameObject.Find("Manager").GetComponent<EventManager>().StartEvent();
				}
				// Destroy(this) removes only this component, so the check stops while the
				// GameObject stays.
				Destroy(this);
			}
		}
	}
}
