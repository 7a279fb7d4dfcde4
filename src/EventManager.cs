/*
 * Loads all event rows once and maps each row kind to an action. SetEvent checks the event's flag
 * conditions and, if they hold, remembers the name. StartEvent then runs that event's rows as a
 * coroutine in ascending no order. End, delay, jump and conditional-jump rows steer the coroutine
 * itself, and every other kind goes through the effects table. Local flags live only in this
 * component until InitSetting clears them, while other flags are read from GameData.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;

/// <summary>
/// イベントエンジン。"Manager"オブジェクトに付ける
/// SetEventでEventNameDataの条件フラグを確かめて受け付け、StartEventでEventDataの行を no の順に実行する
/// </summary>
public class EventManager : MonoBehaviour
{
	// イベント背景
	[SerializeField] private GameObject _eventBackground;

	// バックボタンで起こすイベント
	public string backBtnEvent = string.Empty;

	/// <summary>
	/// eventRows holds every event's rows together, and GetRows filters them by name each time it
	/// is called.
	/// </summary>
	private List<EventData.Param> eventRows;
	private Dictionary<string, Action<EventData.Param>> effects;
	// 受け付けたイベント
	private string setEventName = string.Empty;
	// シーンの間だけのフラグ
	private HashSet<string> localFlg = new HashSet<string>();

	void Awake()
	{
		eventRows = Resources.Load<EventData>("Xml/Data/EventData").list;

		// Each action receives the whole row. content carries the main key or value, and other
		// carries a second argument such as a canvas, state, atlas or scene option.
		effects = new Dictionary<string, Action<EventData.Param>> {
			{ define.EVE_GET_ITEM, r => {
				// An item key that starts with "file" is recorded as an archive entry instead of
				// an item. Either way the sound plays and the footer is refreshed.
				if (r.content.StartsWith("file")) GameData.Instance.SetArchiveGet(r.content);
				else GameData.Instance.SetItemFlg(r.content);
				SoundManager.Instance.PlaySE(define.SoundGetItem, 1f);
				DisplayFooter();
			} },
			{ define.EVE_DELETE_ITEM, r => DeleteItem(r.content, false) },
			{ define.EVE_ACTIVE_EVENT_FLG, r => GameData.Instance.SetEventFlg(r.content) },
			{ define.EVE_NONACTIVE_EVENT_FLG, r => GameData.Instance.SetNonActiveEventFlg(r.content) },
			{ define.EVE_SET_LOCAL_FLG, r => localFlg.Add(r.content) },
			{ define.EVE_PLAY_SE, r => SoundManager.Instance.PlaySE(r.content, 1f) },
			{ define.EVE_PLAY_BGM, r => SoundManager.Instance.PlayBGM(r.content, 1f) },
			{ define.EVE_STOP_BGM, r => SoundManager.Instance.StopBGM() },
			{ define.EVE_START_ROOM_BGM, r => SoundManager.Instance.PlayRoomBGM(r.content, 1f) },
			{ define.EVE_STOP_ROOM_BGM, r => SoundManager.Instance.StopRoomBGM() },
			{ define.EVE_BGM_FADE_OUT, r => SoundManager.Instance.BGMFadeOut() },
			{ define.EVE_CREATE_PREFAB, r => CreatePrefab(GameData.Instance.GetNowPlaceKey() + "/" + r.content, string.IsNullOrEmpty(r.other) ? "EventCanvas" : r.other) },
			{ define.EVE_SPECIAL_EVENT, r => CreatePrefab(GameData.Instance.GetNowPlaceKey() + "/" + r.content, "SpecialCanvas") },
			{ define.EVE_DESTROY_PREFAB, r => Destroy(GameObject.Find(r.content)) },
			{ define.EVE_FADE_IN, r => CreatePrefab("Common/PREFAB_FADE_IN", "UICanvas") },
			{ define.EVE_FADE_OUT, r => CreatePrefab("Common/PREFAB_FADE_OUT", "UICanvas") },
			{ define.EVE_PLAY_ANIMATION, r => GameObject.Find(r.content).GetComponent<Animator>().Play(r.other, 0, 0f) },
			{ define.EVE_VIBRATE, r => { if (GameData.Instance.IsVIBRATE) Handheld.Vibrate(); } },
			{ define.EVE_STAGE_CLEAR, r => StageClear(int.Parse(r.content)) },
			{ define.EVE_LOAD_SCENE, r => GlobalObject.LoadLevelWithString(r.content, r.other ?? string.Empty) },
			{ define.EVE_ENDING, r => GlobalObject.LoadLevelWithString(define.SceneNameTop, define.SceneOptTop) },
			{ define.EVE_UNLOCK_ACHIEVEMENT, r => UnLockAchievement(r.content, r.other) },
			{ define.EVE_CHANGE_360VIEW_IMMEDIATE, ChangeScene },
			{ define.EVE_CHANGE_SCENE_VALUE, ChangeScene },
			{ define.EVE_MOVE_PLACE, ChangeScene },
			{ define.EVE_CHANGE_360VIEW_FADE, r => {
				// The fade-in prefab is created before the scene value changes.
				CreatePrefab("Common/PREFAB_FADE_IN", "UICanvas");
				ChangeScene(r);
			} },
			{ define.EVE_ROTATE_CAMERA_Y, r => GameObject.Find("CameraObject").transform.localEulerAngles += new Vector3(0f, float.Parse(r.content), 0f) },
			{ define.EVE_SHAKE_CAMERA, r => ShakeCamera() },
			{ define.EVE_SET_EVENT_BACKGROUND_SPRITE, r => {
				// The background is activated before its sprite is set from atlas other and sprite
				// name content.
				_eventBackground.SetActive(true);
				SetAtlasSprite.SetSprite(_eventBackground, r.other, r.content);
			} },
			{ define.EVE_INVISIBLE_EVENT_BACKGROUND_SPRITE, r => _eventBackground.SetActive(false) },
			{ define.EVE_SET_BACK_BTN_EVENT, r => backBtnEvent = r.content },
		};
		// These five kinds must differ from every key above, because Dictionary.Add throws on a
		// duplicate key.
		foreach (string kind in new[] { define.EVE_DISPLAY_TEXT, define.EVE_DISPLAY_EVENT_TEXT, define.EVE_DISPLAY_SPECIAL_TEXT, define.EVE_DISPLAY_TOUCH_TEXT, define.EVE_DISPLAY_FULL_TEXT }) {
			effects.Add(kind, r => DisplayText(r.content));
		}
	}

	/// <summary>
	/// 条件フラグが揃っていればイベントを受け付けてtrueを返す
	/// 行のないテキストイベントはその場でテキストを表示する
	/// </summary>
	public bool SetEvent(string eventName)
	{
		// An empty flag means no condition. For example, with flag "A" and not-flag "B", the event
		// is accepted only while A is on and B is off.
		string flg = GameData.Instance.GetActiveEventFlg(eventName);
		if (!string.IsNullOrEmpty(flg) && !IsFlg(flg)) {
			return false;
		}
		string notFlg = GameData.Instance.GetActiveEventNotFlg(eventName);
		if (!string.IsNullOrEmpty(notFlg) && IsFlg(notFlg)) {
			return false;
		}

		setEventName = eventName;
		// An event with no rows shows its text at once, here at acceptance. A later StartEvent
		// then has no rows to run.
		if (GetRows(eventName).Count == 0) {
			DisplayText(eventName);
		}
		return true;
	}

	/// <summary>
	/// 受け付けたイベントを実行する
	/// </summary>
	public void StartEvent()
	{
		// A refused SetEvent returns before assigning setEventName, so this runs the last event
		// that was accepted.
		StartCoroutine(RunEvent(setEventName));
	}

	private IEnumerator RunEvent(string eventName)
	{
		List<EventData.Param> rows = GetRows(eventName);
		int i = 0;
		// i indexes the sorted list, not the no values. For example, with rows numbered 1, 2 and
		// 5, a conditional jump whose other is "5" sets i to 2, and the row numbered 5 runs next.
		while (i < rows.Count) {
			EventData.Param row = rows[i++];
			if (row.kind == define.EVE_END_EVENT) {
				yield break;
			} else if (row.kind == define.EVE_DELAY) {
				// Rows between delays all run within the same frame.
				yield return new WaitForSeconds(float.Parse(row.content));
			} else if (row.kind == define.EVE_JUMP_EVENT) {
				// A jump replaces the list with another event's rows and starts from that event's
				// first row. Nothing after the jump row in the old event runs.
				rows = GetRows(row.content);
				i = 0;
			} else if ((row.kind == define.EVE_JUMP_EVENT_NO_WHEN_HAS_EVENT_FLG && IsFlg(row.content))
				|| (row.kind == define.EVE_JUMP_EVENT_NO_WHEN_USE_ITEM && GameData.Instance.SetItem.Equals(row.content))
				|| (row.kind == define.EVE_JUMP_EVENT_NO_WHEN_CURRENT_STAGE && GetComponent<StageMainManager>().stageNo.ToString().Equals(row.content))) {
				// The three conditions compare content with a flag, the selected item, or the
				// stage number held by StageMainManager on this object.
				i = rows.FindIndex(r => r.no == int.Parse(row.other));
			} else if (effects.ContainsKey(row.kind)) {
				// Kinds found neither here nor in the branches above are skipped without error.
				effects[row.kind](row);
			}
		}
	}

	private List<EventData.Param> GetRows(string eventName)
	{
		// OrderBy is a stable sort, so rows that share a no keep their data order.
		return eventRows.Where(r => r.name == eventName).OrderBy(r => r.no).ToList();
	}

	private bool IsFlg(string flg)
	{
		// A flag counts as on if it is set either locally or in GameData.
		return localFlg.Contains(flg) || GameData.Instance.GetEventFlg(flg);
	}

	/// <summary>
	/// アイテムを所持品から消す。keepSelectでなければ選択も外す
	/// </summary>
	public void DeleteItem(string itemKey, bool keepSelect)
	{
		GameData.Instance.DeleteItemFlg(itemKey);
		// The selection is cleared only when the deleted item is the selected one.
		if (!keepSelect && GameData.Instance.SetItem.Equals(itemKey)) {
			GameData.Instance.SetItem = string.Empty;
		}
		DisplayFooter();
	}

	public void UnLockAchievement(string no, string option)
	{
		GameObject.Find("GameData").GetComponent<AchievementManager>().UnLockAchievement(no);
	}

	/// <summary>
	/// 配置されているオブジェクトをインタラクティブにする
	/// </summary>
	public void SetMainCamera(bool isActive)
	{
		GameData.Instance.CanTouchFlg = isActive;
	}

	/// <summary>
	/// イベントの初期設定。ローカルフラグを消して背景を戻し、タッチとUIを戻す
	/// </summary>
	public void InitSetting()
	{
		localFlg.Clear();
		SetBackgroundView();
		GameData.Instance.CanTouchFlg = true;
		GameData.Instance.CanPushUIFlg = true;
	}

	/// <summary>
	/// イベント背景を消して今のシーンのビューに戻す
	/// </summary>
	public void SetBackgroundView()
	{
		_eventBackground.SetActive(false);
	}

	/// <summary>
	/// 今のステージのクリアを記録する。通常(1)とベスト(2)は重ねて3になる
	/// </summary>
	private void StageClear(int clearType)
	{
		string no = GetComponent<StageMainManager>().stageNo.ToString();
		// The stored value is combined with a bitwise OR, so repeating a clear type leaves it
		// unchanged. For example, stored 1 with type 2 gives 3, and 3 with type 1 stays 3.
		GameData.Instance.SetClearStage(no, GameData.Instance.GetClearStageByNo(no) | clearType);
	}

	private void ChangeScene(EventData.Param row)
	{
		GameData.Instance.SceneString = row.content;
		// SceneString is set even when no panorama sphere exists to refresh.
		GameObject sphere = GameObject.Find("PanoramaView/InSphere");
		if (sphere != null) {
			sphere.GetComponent<InSphareManager>().SetInSphare();
		}
	}

	private void ShakeCamera()
	{
		Transform cameraObj = GameObject.Find("CameraObject").transform;
		Vector3 origin = cameraObj.localPosition;
		// The original position is captured before the random offset of up to 0.1 units, and it is
		// put back 0.1 seconds later.
		cameraObj.localPosition = origin + UnityEngine.Random.insideUnitSphere * 0.1f;
		Observable.Timer(TimeSpan.FromSeconds(0.1f)).Subscribe(_ => cameraObj.localPosition = origin);
	}

	private void CreatePrefab(string path, string canvasName)
	{
		GameObject obj = Instantiate(Resources.Load<GameObject>("Prefabs/" + path), Vector3.zero, Quaternion.identity) as GameObject;
		// Naming the instance after the last path segment lets EVE_DESTROY_PREFAB find it by that
		// name. For example, "Room1/PREFAB_X" becomes "PREFAB_X".
		obj.name = path.Substring(path.LastIndexOf('/') + 1);
		obj.transform.SetParent(GameObject.Find(canvasName).transform, false);
	}

	private void DisplayText(string textKey)
	{
		string text = GameData.Instance.GetTextEventContext(textKey);
		// A key with empty text creates nothing.
		if (text.Length == 0) {
			return;
		}
		GameObject textObj = new GameObject("EventText");
		textObj.AddComponent<Text>().text = text;
		textObj.transform.SetParent(GameObject.Find("SpecialCanvas").transform, false);
		// The text object is destroyed after define.DisplayTextSec seconds.
		Observable.Timer(TimeSpan.FromSeconds(define.DisplayTextSec)).Subscribe(_ => Destroy(textObj));
	}

	private void DisplayFooter()
	{
		UIManager uim = GameObject.Find("UICanvas").GetComponent<UIManager>();
		// Only the Game scene's UICanvas carries a UIManager, so the footer refresh is skipped
		// when there is none.
		if (uim != null) {
			uim.DisplayFooter();
		}
	}
}
