/*
 * A rack puzzle with eight bottles that can each be flipped. Each tap flips one slot in inputOrder
 * and changes the tapped object's sprite between its "out" and "in" forms. Objects whose parent is
 * named "Top" use their own sprite variant. After the flip, all slots are compared with
 * currentOrder. When every slot matches and the event manager accepts eventName, the event starts
 * and this object is destroyed. The manager is looked up in Start, so taps must come after Start
 * has run.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UniRx;

public class GimmickKitchenRackBinScript : MonoBehaviour {

    [SerializeField]
    private GameObject _leftObj;
    [SerializeField]
    private GameObject _rightObj;

    [SerializeField]
    public List<bool> currentOrder = new List<bool>{false,true,false,true,true,true,false,false};
    
    [SerializeField]
    public List<bool> inputOrder = new List<bool>{false,false,false,false,false,false,false,false};

    [SerializeField]
    public int tapCount;

    [SerializeField]
    public string eventName;

    private EventManager em;

    // Use this for initialization
    void Start () {
        em = GameObject.Find( "Manager" ).GetComponent<EventManager>();
    }
	
    /// <summary>
    /// Counts the positions where inputOrder equals currentOrder at the same index, and returns
    /// true only when the count equals the length of inputOrder. currentOrder must have at least as
    /// many entries as inputOrder.
    /// </summary>
    private bool JudgeCurrect() {
        bool ret = false;
        int cnt = 0;
        int matchCnt = 0;
        foreach( bool flg in inputOrder ) {
            if ( flg == currentOrder[cnt] ) matchCnt++;
            cnt++;
        }
        if ( inputOrder.Count == matchCnt ) ret = true;
        else ret = false;
        return ret;
    }

    public void OnTap( GameObject obj ) {
        
        // Tapped objects are named by number, so an object named "3" maps to index 2. A name that
        // is not a number makes int.Parse throw.
        int idx = int.Parse(obj.name) - 1;
        inputOrder[idx] = !inputOrder[idx];
        
        if ( obj.transform.parent.gameObject.name.Equals( "Top" ) ) {
            if ( inputOrder[idx] ) {
                SetAtlasSprite.SetSprite( obj, "Event/KitchenRackAtlas_1", "rack_sake_out_ue" );
            } else {
                SetAtlasSprite.SetSprite( obj, "Event/KitchenRackAtlas_1", "rack_sake_in_ue" );
            }
        } else {
            if ( inputOrder[idx] ) {
                SetAtlasSprite.SetSprite( obj, "Event/KitchenRackAtlas_1", "rack_sake_out" );
            } else {
                SetAtlasSprite.SetSprite( obj, "Event/KitchenRackAtlas_1", "rack_sake_in" );
            }
        }

        if ( JudgeCurrect() ) {
            // If SetEvent returns false, the rack stays in place, and the next tap that keeps the
            // pattern correct tries again.
            if ( em.SetEvent( eventName ) ) {
                em.StartEvent();
                Destroy( this.gameObject );
            }
        }
    }

}
