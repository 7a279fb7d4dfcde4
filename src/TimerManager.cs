using UnityEngine;

/// <summary>
/// 広告表示を調整するためのタイマー
/// </summary>
public class TimerManager : MonoBehaviour
{
    /// <summary>
    /// 回復時間
    /// </summary>
    private float RECOVERY_TIME = 300f;

    /// <summary>
    /// 経過時間
    /// </summary>
    [SerializeField] private float second;

    /// <summary>
    /// 開始時間
    /// </summary>
    private float start_time;

    /// <summary>
    /// 計算中フラグ
    /// </summary>
    [SerializeField] private bool isCalculate = false;

    private void Start ()
    {
        start_time = Time.time;

        // 経過時間を数えてGameData.Instance.IsDisplayAdsをTrueにする
        CalculateRocoveryTime ();
    }

    /// <summary>
    /// second is -1 once ads are re-enabled, which stops further counting until SetRecoveryTime
    /// resets it.
    /// </summary>
    private void Update()
    {
		if (false == isCalculate) {
			return;
		}
		if(-1 != second){
	        // Counts from start_time in play time, so time spent before this scene is only
	        // accounted for by CalculateRocoveryTime.
	        second = Time.time - start_time;
    	
	        if (RECOVERY_TIME < second) {
	            GameData.Instance.IsDisplayAds = true;
	            second = -1;
	        }
		}
    }

    /// <summary>
    /// 広告消去タイマー開始
    /// </summary>
    public void SetRecoveryTime ()
    {
        // Restarting sets second to 0, leaving the -1 done state and starting a new five-minute
        // wait.
        start_time = Time.time;
        second = Time.time - start_time;
    }

    /// <summary>
    /// 回復時間を数えてGameData.Instance.IsDisplayAdsをTrueにする
    /// </summary>
    private void CalculateRocoveryTime ()
    {
        // データが残ってたら計算する
        second = (float)(System.DateTime.Now - GameData.Instance.ADsTime).TotalSeconds;
        // Update counts on from the saved time.
        start_time = Time.time - second;
        
        if (RECOVERY_TIME < second) {
            GameData.Instance.IsDisplayAds = true;
            second = -1;
        }

        // Enabled last so Update does not overwrite second before the saved-time check has run.
        isCalculate = true;
    }
}
