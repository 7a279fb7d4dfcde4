/*
 * Debug button handler that jumps straight into the game scene. The button's key is set by
 * DBGScript.SetList. On press, it resets all game data, then applies the event flags, archives and
 * items that the DBGData resource lists for that key. It then stops both background music tracks
 * before loading the game scene.
 */
using UnityEngine;

public class DBGList : MonoBehaviour 
{
    public string key;

    public void OnButton()
    {
        // The reset comes first, so only the flags listed for this key are set afterwards.
        GameData.Instance.InitAllData();

        GameData.Instance.SceneString = key;

        var data = (DBGData)Resources.Load("Xml/Data/DBGData");
        foreach (DBGData.Param param in data.list)
        {
            if (key.Equals(param.event_key))
            {
                for (int i = 0; i < param.flg_array.Length; i++)
                {
                    GameData.Instance.SetEventFlg(param.flg_array[i]);
                }

                for (int i = 0; i < param.item_flg_array.Length; i++)
                {
                    // Entries starting with "file" are recorded as archives, and empty strings are
                    // skipped. Any other entry becomes an item flag.
                    if (param.item_flg_array[i].StartsWith("file"))
                    {
                        GameData.Instance.SetArchiveGet(param.item_flg_array[i]);
                    }
                    else if (string.Empty != param.item_flg_array[i])
                    {
                        GameData.Instance.SetItemFlg(param.item_flg_array[i]);
                    }
                }
            }
        }
        
        SoundManager.Instance.StopBGM();
        SoundManager.Instance.StopRoomBGM();

        GlobalObject.LoadLevelWithString(define.SceneNameGame, string.Empty);
    }
}
