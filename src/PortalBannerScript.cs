/*
 * Shows a randomly chosen portal banner and opens the portal page when tapped.
 */
using UnityEngine;

public class PortalBannerScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // The integer overload of Random.Range excludes its upper bound, so rand is 1, 2 or 3.
        int rand = Random.Range(1, 4);
        SetAtlasSprite.SetSprite(this.gameObject, "UI/TutorialAtlas", "portal_banner_0" + rand, false);
    }
	
	public void ClickEvent()
    {
        System.Uri uri;
        uri = new System.Uri("http://game-studio.example/portal/public/index/?ctg=3&from=hole2");
        Application.OpenURL(uri.AbsoluteUri);
    }
}
