/*
 * A two-step memo gimmick. Tapping the corner hides the corner, reveals the tap area and swaps the
 * memo to its lifted sprite. Tapping the memo then does nothing unless the pencil item is
 * selected. With the pencil selected, it shows pencilMap and, 0.5 seconds later, registers and
 * starts the configured event. This object is not destroyed afterwards.
 */
using UnityEngine;
using UniRx;
using System;

/// <summary>
/// 鉛筆メモ
/// </summary>
public class GimmickShelfPencilMemoScript : MonoBehaviour {

	[SerializeField] public GameObject cernerObj = null;
	[SerializeField] public GameObject memoObj = null;
	[SerializeField] public GameObject tapObj = null;
	[SerializeField] public GameObject pencilMap = null;
	
	[SerializeField] public string eventName = null;
	private EventManager em;

	void Start () {
		em = GameObject.Find( "Manager" ).GetComponent<EventManager>();
	}
	
    public void OnTapCorner()
    {
        cernerObj.SetActive(false);
        tapObj.SetActive(true);
        // メモ上げる
        SetAtlasSprite.SetSprite(memoObj, "Event/ShelfAtlas_1", "shelf_memo_up_02", false);
        SoundManager.Instance.PlaySE(define.SoundPage, 1.0f);
    }
	
	public void OnTapMemo(){
		if( !GameData.Instance.SetItem.Equals("item_pencil" )){ return;  } // 鉛筆がセットされていない場合はなにもしない
		tapObj.SetActive(false);
		pencilMap.SetActive(true);
		if( !string.IsNullOrEmpty( _seTapStr )){ SoundManager.Instance.PlaySE(_seTapStr, 1.0f); }
		// 0.5秒後にクリア
		Observable.Timer(TimeSpan.FromSeconds(0.5)).Subscribe(_ => 
		{ 
			// Runs once, on the timer's single emission, half a second after the pencil tap.
			ClearPencil();
		}
		);
	}
	public void ClearPencil(){
		// The event starts only if SetEvent accepts eventName. Nothing is hidden or destroyed
		// here.
		if( em.SetEvent( eventName )){
			em.StartEvent();
		}
	}
	
    /// <summary>
    /// The optional tap sound name. When it is empty, OnTapMemo plays no sound.
    /// </summary>
    [SerializeField]
    private string _seTapStr;

	
}
