/*
 * FinishAnim registers the configured event with the EventManager cached in Start. Only if that
 * succeeds does it start the event and destroy this object.
 */
using UnityEngine;

/// <summary>
/// ソファメモ落下
/// </summary>
public class GimmickSofaDropMemoScript : MonoBehaviour {

	[SerializeField] public string eventName = null;
	private EventManager em;

	void Start () {
		em = GameObject.Find( "Manager" ).GetComponent<EventManager>();
	}

	public void FinishAnim(){
		if( em.SetEvent( eventName )){
			em.StartEvent();
			Destroy(gameObject);
		}
	}
}
