/*
 * Sets up a stage when the game scene opens. Start takes the stage number from the scene argument
 * and falls back to GameData.GetSceneNo when it is not numeric. It then shows the number, restarts
 * the game BGM, resets items for that stage and all flags, fades in, hides debug objects and
 * reports the scene.
 */
using UnityEngine;

public class StageMainManager : MonoBehaviour
{
    /// <summary>
    /// ステージ番号
    /// </summary>
    [SerializeField] public int stageNo;
    
    /// <summary>
    /// Analytics gets the raw argument, so a non-numeric option is reported as "STAGE_" plus that
    /// option rather than as the stage number.
    /// </summary>
    private void Start ()
    {
        string args = GlobalObject.getInstance ().StringParam;
        // A scene option instead of a stage number ("top", "newgame", "" from the debug menu) opens
        // the stage of the current scene.
        if (!int.TryParse (args, out stageNo)) {
            stageNo = GameData.Instance.GetSceneNo ();
        }

        GameObject.Find ("UICanvas").GetComponent<UIManager> ().DisplayStageNo (stageNo);

        // stageNo must be settled before this call, because InitHasItem passes it to
        // SetItemDuplicateByStage.
        InitSetting ();
        FadeIn ();

        // 各種表示を非表示にする
        GameObject.Find ("EventCanvas").GetComponent<DebugDeleteGameObject> ().DeleteObject ();

        // アナリティクス送信
        GameObject.Find ("GAv3").GetComponent<AnalyticsManager> ().SendScene ("STAGE_" + args);
    }
    
    /// <summary>
    /// 初期設定を行う
    /// </summary>
    private void InitSetting ()
    {
        // BGM
        SoundManager.Instance.StopRoomBGM ();
        // Stopping first means PlayRoomBGM finds the source idle, so the game BGM always starts
        // from the beginning, even if it was already playing.
        SoundManager.Instance.PlayRoomBGM (define.SoundGameBGM, 1.0f);
        
        // アイテムの初期化
        InitHasItem ();
        
        // 全フラグの初期化
        InitAllFlg ();
    }
    
    /// <summary>
    /// フェードイン
    /// </summary>
    private void FadeIn ()
    {
        GameObject fadeInPrefab = Instantiate (Resources.Load<GameObject> ("Prefabs/Common/PREFAB_FADE_IN"),
                                               Vector3.zero,
                                               Quaternion.identity) as GameObject;
        fadeInPrefab.name = "PREFAB_LONG_FADE_IN";
        // Passing false keeps the prefab's local layout under the canvas.
        fadeInPrefab.transform.SetParent (GameObject.Find ("UICanvas").transform, false);
    }
    
    /// <summary>
    /// タイトルのプレハブを作成する
    /// </summary>
    private void CreateTitlePrefab ()
    {
        GameObject titlePrefab = Instantiate (Resources.Load<GameObject> ("Prefabs/Title/TitlePrefab"),
                                              Vector3.zero,
                                              Quaternion.identity) as GameObject;
        titlePrefab.name = "TitlePrefab";
        titlePrefab.transform.SetParent (GameObject.Find ("UICanvas").transform, false);
    }
    
    /// <summary>
    /// アイテムデータの初期化
    /// </summary>
    private void InitHasItem ()
    {
        // 全アイテム初期化
        GameData.Instance.InitItemData ();

        // 現在のステージNoによって一つ前のステージで取った石PLUS１の処理
        // 重複アイテムのセット
        GameData.Instance.SetItemDuplicateByStage (stageNo);

        // 追加石設定値初期化
        GameData.Instance.SetItem = string.Empty;

        // 石欠片描画
        GameObject.Find ("UICanvas").GetComponent<UIManager> ().DisplayFooter ();
    }
    
    /// <summary>
    /// 全フラグ初期化
    /// </summary>
    private void InitAllFlg ()
    {
        GameData.Instance.InitFlgDataNotTutorial ();
    }
}
