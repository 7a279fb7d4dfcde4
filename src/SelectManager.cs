/*
 * Drives the stage select screen, which shows stages in pages of ten. Start parses the page number
 * from the global string parameter and calls InitSelectStage, which also runs again on each arrow
 * press. InitSelectStage redraws the background and arrows, greys and renumbers every stage
 * button, unlocks stage 1 and each stage whose previous stage has a positive clear value, shows
 * medals, and may play an interstitial movie. Choosing a stage or the title button starts a
 * fade-out. Half a second later it loads the game scene with the stage number, or the title scene
 * with the top option.
 */
using UnityEngine;
using UnityEngine.UI;

using UniRx;

public class SelectManager : MonoBehaviour
{
		[SerializeField] private GameObject bgObj;
		[SerializeField] private GameObject _pager;
		[SerializeField] private GameObject _stageListObj;
		[SerializeField] private GameObject _lineObj;
		[SerializeField] private GameObject _twiObj;
		[SerializeField] private GameObject _uiCanvas;

		/// <summary>
		/// Pages hold ten stages each, so the default is the stage count divided by ten; for
		/// example, 30 stages give 3. A value set in the Inspector replaces this initializer.
		/// </summary>
		[SerializeField] private int _maxPage = define.MaxStageCount / 10;
		[SerializeField] private int _selectNo;

		/// <summary>
		/// One-based page shown now. A child named "3" on page 2 stands for stage 3 + (2 - 1) * 10
		/// = 13. InitBackGround treats pages 1 and 3 as the ends.
		/// </summary>
		[SerializeField] private int _nowPage;
		/// <summary>
		/// Stage picked in OnSelect, held here until the fade-out timer runs TransformGameScene.
		/// </summary>
		[SerializeField] private int _selNo;
	    
	    [SerializeField] private AdfurikunMovieManager _amm;
	    // ムービーを表示する数が違う
        [SerializeField] private int _moviePossibleStage;
        /// <summary>
        /// Spacing of interstitials in StartMovieInter. With 6, the counter plays a movie at 1 and
        /// again at 6, then resets so that every fourth later call plays one.
        /// </summary>
        public int movieCntInterval = 6;

		void Start ()
		{
				string args = GlobalObject.getInstance ().StringParam;
				Debug.Log ("arg;" + args);

	        // The movie manager is found by object name, so an object with exactly that name must
	        // exist when Start runs. It is assigned before InitSelectStage because StartMovieInter
	        // uses it.
	        _amm = GameObject.Find("AdfurikunMovieManager").gameObject.GetComponent<AdfurikunMovieManager>();
	        
				// The argument must be a page number: "2" opens page 2, and int.Parse throws a
				// FormatException on anything non-numeric.
				_nowPage = int.Parse (args);

				InitSelectStage ();
			
				// The line object is shown only when the device language is Japanese.
				if (Application.systemLanguage == SystemLanguage.Japanese) {
						_lineObj.SetActive (true);
				} else {
						_lineObj.SetActive (false);
				}

				// アナリティクス送信
				GameObject.Find ("GAv3").GetComponent<AnalyticsManager> ().SendScene ("SELECT");

	        // ムービーのロード
	        _amm.LoadMovieNativeAdView();
	    }
	    
	    /// <summary>
	    /// Plays the menu sound, adds the tutorial prefab under the UI canvas and sets its event
	    /// flag.
	    /// </summary>
	    public void ShowTutorial () {
		    SoundManager.Instance.PlaySE(define.SoundOpenMenu, 1f);
	        // チュートリアル表示
			GameObject _tutorialPrefab = Instantiate (Resources.Load<GameObject> ("Prefabs/StageLv1/PREFAB_TUTORIAL_4"),
					Vector3.zero,
					Quaternion.identity) as GameObject;
			_tutorialPrefab.name = "PREFAB_TUTORIAL_4";
			// Passing false keeps the prefab's own local position, rotation and scale relative to
			// the canvas.
			_tutorialPrefab.transform.SetParent (_uiCanvas.transform, false);
	 		
	 		// フラグ変更
	 		GameData.Instance.SetEventFlg("FLG_TUTORIAL_4");
	    }

		/// <summary>
		/// Rebuilds the whole page from _nowPage. Start and OnArrow both call this, so every page
		/// view, including a page flip, also advances the movie counter in StartMovieInter.
		/// </summary>
		public void InitSelectStage ()
		{
				InitBackGround ();
				InitStageList ();
				StartMovieInter ();
		}

		public void InitBackGround ()
		{
				// 背景セット
				SetAtlasSprite.SetSprite (bgObj, "UI/SelectAtlas", "stage_bg_"+_nowPage.ToString(), false);

				// Only pages 1 and 3 disable an arrow button, and that is what keeps OnArrow from
				// leaving the range 1 to 3. A middle page enables both arrows and restarts both
				// animations.
				if (_nowPage == 1) {
						// 左矢印
						_pager.transform.FindChild ("Left").gameObject.GetComponent<Button> ().interactable = false;
						// Disabling the Animator stops the unusable arrow from animating.
						_pager.transform.FindChild ("Left").gameObject.GetComponent<Animator> ().enabled = false;
						// 右矢印
						_pager.transform.FindChild ("Right").gameObject.GetComponent<Button> ().interactable = true;
						_pager.transform.FindChild ("Right").gameObject.GetComponent<Animator> ().enabled = true;
						// Play at normalized time 0 on layer 0 restarts the arrow animation from
						// its first frame each time the page is drawn.
						_pager.transform.FindChild ("Right").gameObject.GetComponent<Animator> ().Play ("Anim_select_arrow", 0, 0.0f);
				} else if (_nowPage == 3) {
						// 左矢印
						_pager.transform.FindChild ("Left").gameObject.GetComponent<Button> ().interactable = true;
						_pager.transform.FindChild ("Left").gameObject.GetComponent<Animator> ().enabled = true;
						_pager.transform.FindChild ("Left").gameObject.GetComponent<Animator> ().Play ("Anim_select_arrow", 0, 0.0f);
						// 右矢印
						_pager.transform.FindChild ("Right").gameObject.GetComponent<Button> ().interactable = false;
						_pager.transform.FindChild ("Right").gameObject.GetComponent<Animator> ().enabled = false;
				} else {
						// 左矢印
						_pager.transform.FindChild ("Left").gameObject.GetComponent<Button> ().interactable = true;
						_pager.transform.FindChild ("Left").gameObject.GetComponent<Animator> ().enabled = true;
						_pager.transform.FindChild ("Left").gameObject.GetComponent<Animator> ().Play ("Anim_select_arrow", 0, 0.0f);
						// 右矢印
						_pager.transform.FindChild ("Right").gameObject.GetComponent<Button> ().interactable = true;
						_pager.transform.FindChild ("Right").gameObject.GetComponent<Animator> ().enabled = true;
						_pager.transform.FindChild ("Right").gameObject.GetComponent<Animator> ().Play ("Anim_select_arrow", 0, 0.0f);
				}
		}

		/// <summary>
		/// Makes two passes over the stage buttons. The first resets every button to a grey,
		/// disabled state and draws its number; the second unlocks and whitens the playable ones
		/// and shows medals. Each child's name must be an integer, or int.Parse throws.
		/// </summary>
		public void InitStageList ()
		{
				// 初期化
				// 一度に初期化すると上手くSetSprite出来ないためこのように実装
				foreach (Transform child in _stageListObj.transform) {
						// StageNoImage変更
						SetAtlasSprite.SetSprite (child.gameObject, "UI/MainUIAtlas", "stage_playable", false);
						
						// ボタン無効化
						child.gameObject.GetComponent<Button> ().enabled = false;
						
						// 画像表示
						child.gameObject.transform.FindChild ("Num/10").gameObject.SetActive (true);
						
						// 一旦グレーにして、遊べるステージだけ後で白に戻す
						child.gameObject.transform.FindChild ("TextHole").gameObject.GetComponent<Image> ().color = Color.gray;
						child.gameObject.transform.FindChild ("Num/10").gameObject.GetComponent <Image> ().color = Color.gray;
						child.gameObject.transform.FindChild ("Num/1").gameObject.GetComponent<Image> ().color = Color.gray;

						// For example, child "7" gives 7 on page 1 and 27 on page 3.
						int no = int.Parse (child.gameObject.name) + ((_nowPage - 1) * 10);
						GameObject numObj = child.gameObject.transform.FindChild ("Num").gameObject;
						// Tens digit: 27 gives (27 / 10) % 10 = 2, and 7 gives 0. A 0 tens digit
						// is hidden just below, so single-digit stages show one digit.
						SetAtlasSprite.SetSprite (numObj.transform.FindChild ("10").gameObject, "UI/NumberAtlas_1", "stage_num_" + ((no / 10) % 10), false);
						if (no < 10) {
								Debug.Log("s num:"+no);
								numObj.transform.FindChild ("10").gameObject.SetActive (false);
						}
						// Ones digit: 27 % 10 = 7.
						SetAtlasSprite.SetSprite (numObj.transform.FindChild ("1").gameObject, "UI/NumberAtlas_1", "stage_num_" + (no % 10), false);
				}

				foreach (Transform child in _stageListObj.transform) {
						int no = int.Parse (child.gameObject.name) + ((_nowPage - 1) * 10);
						// Stage 1 is always playable. Any other stage opens only when the stage
						// before it has a clear value above 0; for example, stage 14 checks key
						// "13". Stages that pass neither test keep the grey, disabled state from
						// the first pass.
						if (no == 1) {
								// 1ステージ目のみ有効化
								// StageNoImage変更
								SetAtlasSprite.SetSprite (child.gameObject, "UI/MainUIAtlas", "stage_playable", false);
								// ボタン有効化
								child.gameObject.GetComponent<Button> ().enabled = true;
								// 白に戻す
								child.gameObject.transform.FindChild ("TextHole").gameObject.GetComponent<Image> ().color = Color.white;
						
								child.gameObject.transform.FindChild ("Num/10").gameObject.GetComponent <Image> ().color = Color.white;
								child.gameObject.transform.FindChild ("Num/1").gameObject.GetComponent<Image> ().color = Color.white;
				
						
						// クリア状態があれば上書き
						} else if (0 < GameData.Instance.GetClearStageByNo (""+(no-1))) {
								// StageNoImage変更
								SetAtlasSprite.SetSprite (child.gameObject, "UI/MainUIAtlas", "stage_playable", false);
								// ボタン有効化
								child.gameObject.GetComponent<Button> ().enabled = true;
								// 白に戻す
								child.gameObject.transform.FindChild ("TextHole").gameObject.GetComponent<Image> ().color = Color.white;
						
								child.gameObject.transform.FindChild ("Num/10").gameObject.GetComponent <Image> ().color = Color.white;
								child.gameObject.transform.FindChild ("Num/1").gameObject.GetComponent<Image> ().color = Color.white;
						}
						// クリアしていればメダル表示
						DispClearMedal (no, child.gameObject);
				}
		}

		/// <summary>
		/// Hides both medals, then shows them from the stored clear value of sNo: 3 shows both,
		/// ClearTypeBest shows Best, ClearTypeNormal shows Normal, and any other value leaves both
		/// hidden. The value is read again for each test.
		/// </summary>
		private void DispClearMedal (int sNo, GameObject obj)
		{
				obj.transform.FindChild ("Normal").gameObject.SetActive (false);
				obj.transform.FindChild ("Best").gameObject.SetActive (false);

				if (3 == GameData.Instance.GetClearStageByNo (sNo.ToString ())) {
						if (null != obj.transform.FindChild ("Best")) {
								obj.transform.FindChild ("Best").gameObject.SetActive (true);
						}
						if (null != obj.transform.FindChild ("Normal")) {
								obj.transform.FindChild ("Normal").gameObject.SetActive (true);
						}
				} else if (define.ClearTypeBest == GameData.Instance.GetClearStageByNo (sNo.ToString ())) {
						if (null != obj.transform.FindChild ("Best")) {
								obj.transform.FindChild ("Best").gameObject.SetActive (true);
						}
				} else if (define.ClearTypeNormal == GameData.Instance.GetClearStageByNo (sNo.ToString ())) {
						if (null != obj.transform.FindChild ("Normal")) {
								obj.transform.FindChild ("Normal").gameObject.SetActive (true);
						}
				}
		}

		/// <summary>
		/// The button passes itself, and its name is its index within the page. The index becomes a
		/// stage number as in InitStageList, so "5" on page 2 is stage 15. The number waits in
		/// _selNo until FadeOut's timer fires.
		/// </summary>
		public void OnSelect (GameObject obj)
		{
				int stageNo = int.Parse (obj.name) + ((_nowPage - 1) * 10);
				Debug.Log ("sel stage no : " + stageNo);
				
				_selNo = stageNo;

				// サウンド
				SoundManager.Instance.PlaySE (define.SoundMenuCommon, 1.0f);

				FadeOut ();
		}
		
		/// <summary>
		/// Any non-empty string sends FadeOut down the title branch; the text "Title" itself is
		/// never read.
		/// </summary>
		public void OnTitle ()
		{
				// サウンド
				SoundManager.Instance.PlaySE (define.SoundMenuCommon, 1.0f);
				
				// 遷移
				FadeOut ("Title");
		}
		
		/// <summary>
		/// The page changes with no bounds check here. The arrow buttons disabled in InitBackGround
		/// at pages 1 and 3 keep it in range.
		/// </summary>
		public void OnArrow (bool st)
		{
				// st => false : left
				// st => true : right
				if (false == st) {
						_nowPage--;
				} else {
						_nowPage++;
				}

				// サウンド
				SoundManager.Instance.PlaySE (define.SoundMenuCommon, 1.0f);
				
				// シーン再読込
				InitSelectStage ();
		}

		/// <summary>
		/// Adds the fade-out prefab to the canvas found by the name "UICanvas", then waits 0.5 s on
		/// a UniRx timer before loading the next scene. An empty sc chooses the game scene;
		/// anything else chooses the title scene.
		/// </summary>
		private void FadeOut (string sc = "")
		{
				GameObject fadeOutPrefab = Instantiate (Resources.Load<GameObject> ("Prefabs/Common/PREFAB_FADE_OUT"),
				                                        Vector3.zero,
				                                        Quaternion.identity) as GameObject;
				fadeOutPrefab.name = "FADE_OUT";
				fadeOutPrefab.transform.SetParent (GameObject.Find ("UICanvas").transform, false);

				if (string.IsNullOrEmpty (sc)) {
						Observable.Timer (System.TimeSpan.FromSeconds (0.5)).Subscribe(_ => {
								TransformGameScene ();
						});
				} else {
						// ホームボタンだった場合
						Observable.Timer (System.TimeSpan.FromSeconds (0.5)).Subscribe(_ => {
								TransformTitleScene ();
						});
				}
		}

		/// <summary>
		/// For example, stage 13 stores "SCENE_HOLE_NO_13" and passes "13". StageMainManager.Start
		/// reads that back as its stage number with int.TryParse.
		/// </summary>
		private void TransformGameScene ()
		{
				// データ保存
				GameData.Instance.SceneString = "SCENE_HOLE_NO_" + _selNo.ToString ();

				// ステージ遷移
				GlobalObject.LoadLevelWithString (define.SceneNameGame, _selNo.ToString ());
		}

		private void TransformTitleScene ()
		{
				// SceneOptTop is the argument TitleManager.Start checks before it builds the title
				// screen.
				GlobalObject.LoadLevelWithString (define.SceneNameTop, define.SceneOptTop);
		}

    /// <summary>
    /// Returns before touching the counter while the clear count is at or below
    /// _moviePossibleStage. Otherwise the shared pDispCount decides: 1 plays a movie, and
    /// movieCntInterval or more plays one and resets the count to 2. The count is then raised by
    /// one and stored back. Traced with 6, entries run 1 (play), 2, 3, 4, 5, 6 (play, reset), 3, 4,
    /// 5, 6 (play). A starting 0 plays nothing and becomes 1, so the next call plays.
    /// </summary>
    private void StartMovieInter()
    {
        // 一定数クリアするまではムービーを出さない
        if (_moviePossibleStage >= GameData.Instance.GetClearStageCount())
        {
            return;
        }

        int cnt = GlobalObject.getInstance().pDispCount;
        if (1 == cnt) {
            _amm.PlayAdfurikunMovieInterstitial();
        } else if (movieCntInterval <= cnt) {
			_amm.PlayAdfurikunMovieInterstitial();
			cnt = 2;
		}
		++cnt;
    	
		// Written back so the next call continues from this count.
		GlobalObject.getInstance().pDispCount = cnt;
    	
		Debug.Log ("pdisp count: " + cnt);
    }
}
