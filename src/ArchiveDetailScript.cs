/*
 * Fills a detail popup for one archive entry. SetDetail loads the entry's picture from one of two
 * atlases. It then shows the text whole or, if the text contains a comma, splits it into pages
 * that OnPrev and OnNext step through. These three methods share the page fields, and SetPageBtn
 * hides Prev on the first page and Next on the last, so the step handlers index textArray without
 * their own bounds checks. OnCloseBtn tells the parent ArchiveScript to restore its list, shows an
 * interstitial ad and destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;


public class ArchiveDetailScript : MonoBehaviour {
    [SerializeField]
    private GameObject PageBtnObj;

    [SerializeField]
    private GameObject PrevBtnObj;

    [SerializeField]
    private GameObject NextBtnObj;


    /// <summary>
    /// Pages of the split text; page is the zero-based index on screen and maxPage the page count.
    /// </summary>
    private string[] textArray;
    private int    page;
    private int    maxPage;

    public void SetDetail(string text, string fileName){
        GameObject image = transform.FindChild ("Image").gameObject;
        // The sprite is looked up in the first atlas and, only if that fails, in the second.
        if(!SetAtlasSprite.SetSprite (image, "UI/FileAtlas1", fileName, true)){
            SetAtlasSprite.SetSprite (image, "UI/FileAtlas2", fileName, true);
        }

        if (text.Contains (",")) {

            PageBtnObj.SetActive(true);
            // For example, "a,\nb,\nc" gives three pages. A comma that is not followed by a
            // newline still turns paging on, and then there is one page, without Prev or Next.
            textArray = text.Split (new string[] { ",\n" }, System.StringSplitOptions.None);
            maxPage = textArray.Length;

            // The counter is one-based, so page 0 of 3 reads "1/3".
            PageBtnObj.GetComponentInChildren<Text>().text = (page+1).ToString() +"/"+ maxPage.ToString() ;
            // The body text goes to the first Text component found under this object.
            GetComponentInChildren<Text>().text = textArray[page];

            SetPageBtn();
            
        } else {
            GetComponentInChildren<Text>().text = text;
        }

    }

    private void SetPageBtn(){

        // Page 0 is checked first. With one page, Next is hidden too.
        if (page == 0) {
            PrevBtnObj.SetActive(false);
            NextBtnObj.SetActive(maxPage > 1);
        } else if(maxPage == page +1) {
            PrevBtnObj.SetActive(true);
            NextBtnObj.SetActive(false);
        }else { 
            PrevBtnObj.SetActive(true);
            NextBtnObj.SetActive(true);
        }

    }


    public void OnPrev(){

        SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1);

        // Prev is hidden on page 0, so this decrement does not take page below zero.
        page--;
        PageBtnObj.GetComponentInChildren<Text>().text = (page+1).ToString() +"/"+ maxPage.ToString() ;

        GetComponentInChildren<Text>().text = textArray[page];

        SetPageBtn();
    }

    public void OnNext(){

        SoundManager.Instance.PlaySE(define.SoundMenuCommon, 1);

        // Next is hidden on the last page, so page stays below maxPage.
        page++;
        PageBtnObj.GetComponentInChildren<Text>().text = (page+1).ToString() +"/"+ maxPage.ToString() ;

        GetComponentInChildren<Text>().text = textArray[page];

        SetPageBtn();



    }
    public void OnCloseBtn(){

        // ArchiveScript parents this popup to its own transform, which is why the parent lookup
        // finds it.
        transform.parent.GetComponent<ArchiveScript>().CloseArchiveDetail();
        GameObject.Find("AdfurikunUtility").GetComponent<AdfurikunManager>().ShowAdfurikunIntersAd(0, String.Empty);


        Destroy(this.gameObject);
    }
}
