/*
 * Confirmation popup on the title screen. Yes asks TitleManager to start a new game, and both
 * buttons play a sound and close the popup.
 */
using UnityEngine;

public class NewGameLoadScript : MonoBehaviour {
    
    public void OnNewGame()
    {
        SoundManager.Instance.PlaySE(define.SoundOpenMenu, 1.0f);
        GameObject.Find("Manager").GetComponent<TitleManager>().StartNewGame();
        Destroy(this.gameObject);
    }

    public void OnNo()
    {
        SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1.0f);
        Destroy(this.gameObject);
    }
}
