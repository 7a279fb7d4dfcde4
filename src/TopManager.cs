/*
 * Drives the title screen. Start plays the title BGM, sends a TITLE scene event to analytics after
 * one second, and shows the Android button group and the earned medals. Starting the game fades
 * out and, after half a second, loads the stage select scene. The other handlers open the review
 * popup or the portal URL, or reveal a hidden object on the third tap.
 */
using UnityEngine;
using System;
using UniRx;

public class TopManager : MonoBehaviour {

		[SerializeField]
		private GameObject _iosGrp;

		[SerializeField]
		private GameObject _androidGrp;

		[SerializeField]
		private GameObject _hole;
		
		[SerializeField]
		private GameObject _medals;

		/// <summary>
		/// Serialized, so its starting value comes from the inspector.
		/// </summary>
		[SerializeField]
		private int _tapCnt;

		void Start () {
			SoundManager.Instance.PlayRoomBGM (define.SoundTopBGM, 1);
			Observable.Timer (TimeSpan.FromSeconds (1)).Subscribe (_ => {
				GameObject.Find("GAv3").GetComponent<AnalyticsManager>().SendScene("TITLE");
			});
				
			_androidGrp.SetActive (true);

			DispMedals ();
		}

		public void SetGameCeenter(){
		}

		public void OnGameStart(){
			SoundManager.Instance.PlaySE (define.SoundMenuCommon, 1);
			FadeOut ();
		}

		public void OnReview(){
			SoundManager.Instance.PlaySE (define.SoundMenuCommon, 1);
			var popUp = Instantiate(Resources.Load<GameObject>("Prefabs/UI/ReviewPop"), Vector3.zero, Quaternion.identity) as GameObject;
			popUp.transform.SetParent(GameObject.Find("UICanvas").transform, false);
			popUp.name = "ReviewPop";
		}

		public void OnPortal(){
			Application.OpenURL(define.PORTAL_URL);
		}

		public void OnTap(){
			_tapCnt++;
			// Only the tap that brings the count to exactly 3 triggers; later taps do nothing
			// more.
			if (_tapCnt == 3) {
				SoundManager.Instance.PlaySE ("107", 1);
				_hole.SetActive (true);
			}
		}


		/// <summary>
		/// メダルを表示する
		/// </summary>
		private void DispMedals(){
			//　メダル表示
			int cnt = GameData.Instance.GetClearStageCount();
			Debug.Log("clear stage cnt:"+cnt);


			// Medal 3 needs every stage cleared; medals 2 and 1 are checked only then, against the
			// counts of normal and best clears.
			if (define.MaxStageCount == cnt) {
				_medals.transform.FindChild("3").gameObject.SetActive (true);

				if( define.MaxStageCount == GameData.Instance.GetClearStageCount(define.ClearTypeNormal)){
					_medals.transform.FindChild("2").gameObject.SetActive (true);
				}
				if( define.MaxStageCount == GameData.Instance.GetClearStageCount(define.ClearTypeBest)){
					_medals.transform.FindChild("1").gameObject.SetActive (true);
				}
			}
		}
		

		private void FadeOut(){
			// 　フェードアウト開始
			var prefab = Instantiate (Resources.Load<GameObject> ("Prefabs/Common/PREFAB_FADE_OUT"),Vector3.zero,Quaternion.identity)as GameObject;
			prefab.name = "FADE_OUT";
			prefab.transform.SetParent(GameObject.Find("UICanvas").transform, false);
			
			Observable.Timer(TimeSpan.FromSeconds(0.5)).Subscribe(_ =>{
				TransformSelectScene();
			});
		}
		

		private void TransformGameScene(){
		}
		
		private void TransformSelectScene(){
			// Opens the select scene with page argument "1", the same form BackSelectScript builds
			// for stages up to 10.
			GlobalObject.LoadLevelWithString (define.SceneNameSelect, "1");
		}

	
}
