/*
 * Yes plays a sound, opens the game's store page through a market: URL and closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReviewStoreScript : MonoBehaviour {

    public void OnYes()
    {
        SoundManager.Instance.PlaySE(define.SoundOpenMenu, 1.0f);
        Application.OpenURL("market://details?id=app.example.playroom");
        Destroy(this.gameObject);
    }
}
