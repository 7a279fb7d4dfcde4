/*
 * Debug panel for the top scene. It builds a scrollable list of scene-jump buttons from the
 * SceneData resource, each button carrying its scene key into DBGList. Other buttons lower, raise
 * or max out the cleared stage count, clear two tutorial flags and turn off the review flag. The
 * stage label is refreshed from GameData on Start in the top scene and after each single-step
 * stage change.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DBGScript : MonoBehaviour 
{
    [SerializeField]
    private RectTransform prefab;

    [SerializeField]
    private GameObject scroll;

    [SerializeField]
    private GameObject sLabel;

	void Start()
	{
        if (SceneManager.GetActiveScene().name.Equals(define.SceneNameTop))
        {
            InitStage();
        }
    }

    public void SetList()
    {
        scroll.SetActive(true);

        var data = (SceneData)Resources.Load("Xml/Data/SceneData");
        // Dictionary.Add throws on a repeated key, so SceneData keys must be unique or the list
        // stops building partway.
        Dictionary<string, SceneData.Param> dict = new Dictionary<string, SceneData.Param>(); 
        foreach (SceneData.Param param in data.list )
	    {
            dict.Add(param.key, param);
	    }

        foreach (string key in dict.Keys)
        {
            RectTransform rect = Instantiate(prefab) as RectTransform;
            // Passing false keeps the prefab's local layout values instead of preserving its world
            // position under the viewport content.
            rect.SetParent(scroll.transform.FindChild("Viewport/Content").transform, false);

            rect.GetComponent<DBGList>().key = key;
            var text = rect.GetComponentInChildren<Text>();
            text.text = dict[key].contents;
        }
    }

    public void OnArchive()
    {
    }
  
    // DEBUG//
    public void StageDown()
    {
        if (GameData.Instance.GetClearStageCount() == 0)
        {
            return;
        }

        // Writes clear type 0 to the stage numbered by the current count. For example, with three
        // stages cleared, stage "3" is written. The zero guard above keeps stage "0" from being
        // written.
        GameData.Instance.SetClearStage(GameData.Instance.GetClearStageCount().ToString(), 0);

        InitStage();
    }
    public void StageUp()
    {
        if (define.MaxStageCount == GameData.Instance.GetClearStageCount())
        {
            return;
        }

        // Marks the next stage, count plus one, as a normal clear. For example, a count of 3
        // writes stage "4"; the guard stops at define.MaxStageCount.
        GameData.Instance.SetClearStage((GameData.Instance.GetClearStageCount() + 1).ToString(), define.ClearTypeNormal);

        InitStage();
    }
    public void CompleteBestClear()
    {
        // Stage keys run from "1" through MaxStageCount inclusive.
        for (int i = 1; i <= define.MaxStageCount; i++ )
        {
            GameData.Instance.SetClearStage(i.ToString(), define.ClearTypeBest);
        }
    }
    // DEBUG
    public void InitStage()
    {
        sLabel.GetComponent<Text>().text = GameData.Instance.GetClearStageCount().ToString();
    }

    public void RemoveTutorialFlg()
    {
        GameData.Instance.SetNonActiveEventFlg("FLG_TUTORIAL_1");
        GameData.Instance.SetNonActiveEventFlg("FLG_TUTORIAL_4");
    }
    public void ReviewOff()
    {
        GameData.Instance.IsReview = false;
    }
}
