/*
 * Provides one audio player for the whole game. The first instance registers itself as Instance
 * and survives scene loads, and later copies are destroyed. Every clip under Resources/Audio is
 * loaded into a dictionary keyed by clip name, and the play methods look clips up there. The two
 * music sources keep playing a requested track and restart only when a different name arrives; the
 * one-shot sources let sounds overlap. Both fades share one volume counter and stop all coroutines
 * first, so only one fade runs at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// 音楽とSE関連のクラス
/// </summary>
public class SoundManager : MonoBehaviour {
	
	/// <summary>
	/// インスタンス
	/// </summary>
	static SoundManager instance = null;

    /// <summary>
    /// BGM用AudioSource
    /// </summary>
    [SerializeField]
    private AudioSource roomAudioSource;

    /// <summary>
    /// SE用AudioSource
    /// </summary>
    [SerializeField]
    private AudioSource seAudioSource;

    /// <summary>
    /// BGM用AudioSource
    /// </summary>
    [SerializeField]
    private AudioSource bgmAudioSource;

	/// <summary>
	/// Random SE用AudioSource
	/// </summary>
	[SerializeField]
	private AudioSource randomAudioSource;


	/// <summary>
	/// Fade step, counting down from 100 to 0, shared by Fadeout and BGMFadeout.
	/// </summary>
	int volume = 100;
    
    /// <summary>
    /// オーディオクリップ格納用ハッシュテーブル
    /// </summary>
    Dictionary<string, AudioClip> audioClips = new Dictionary<string, AudioClip>();
    
    /// <summary>
    /// インスタンスゲッター
    /// </summary>
    /// <value>The instance.</value>
    public static SoundManager Instance {
        get {
            return SoundManager.instance;
        }
    }
    
    void Awake () {
        // インスタンスチェック
        if (instance == null) {
            instance = this;
            DontDestroyOnLoad (gameObject);
        } else {
            // Destroy takes effect at the end of the frame, so the clip loading below still runs
            // on the copy.
            Destroy (gameObject);
        }
        // オーディオクリップの登録
        audioClips = new Dictionary<string, AudioClip>();
        Object[] loadedClips = Resources.LoadAll("Audio");
        // foreach casts each loaded asset, so every asset in the folder must be an AudioClip or
        // the cast throws. When clips share a name, the last one loaded is kept.
        foreach (AudioClip ac in loadedClips) {
            audioClips[ac.name] = ac;
        }
    }

	// Use this for initialization
	void Start () {
	}

	void Update () {
	}

    /// <summary>
    /// BGMを流す
    /// </summary>
    /// <param name="bgmData">再生したいBGMの名前。</param>
    public void PlayRoomBGM (string bgmName, float vol) {
        // Accepted names are a known clip, the empty string, which clears the clip, and "stop",
        // which keeps the current clip. Any other name is logged and ignored.
        if (string.Empty != bgmName && !bgmName.Equals("stop") && !audioClips.ContainsKey (bgmName)) {
            Debug.Log (bgmName + "という名前のBGMがありません");
            return;
        }

		// A volume of 0 leaves the source's current volume unchanged.
		if (vol != 0) {
			roomAudioSource.volume = vol;
		}

        // シーン遷移しても止まらないようにする SEも
        if (!roomAudioSource.isPlaying) {
            if (string.Empty != bgmName) {
                if (!bgmName.Equals("stop")) {
                    roomAudioSource.clip = audioClips[bgmName];
                }
			} else {
                roomAudioSource.clip = null;
            }			
            if (GameData.Instance.IsBGM) {
                roomAudioSource.Play ();
            }
        } else if (roomAudioSource.clip.name != bgmName) {
            if (string.Empty == bgmName) {
                roomAudioSource.clip = null;
            } else if (!bgmName.Equals("stop")) {
                roomAudioSource.clip = audioClips[bgmName];
            }
            if (GameData.Instance.IsBGM) {
                roomAudioSource.Play ();
            }
        }
    }    
    
    /// <summary>
    /// BGMを止める
    /// </summary>
    public void StopRoomBGM () {
        roomAudioSource.Stop ();
    }    
    
    /// <summary>
    /// SEを流す
    /// </summary>
    /// <param name="seData">再生したいSEの名前。</param>
    public void PlaySE (string seName, float vol = 1f) {
        // Volume is set before the name check, so even an unknown name changes the SE volume.
        // PlayOneShot lets calls overlap on this one source.
        seAudioSource.volume = vol;
        if (!audioClips.ContainsKey (seName)) {
            Debug.Log (seName + "という名前のSEがありません");
            return;
        }

        if (GameData.Instance.IsSE) {
            seAudioSource.PlayOneShot (audioClips [seName]);
        }
    }
    
    /// <summary>
    /// BGMを流す
    /// </summary>
    /// <param name="bgmData">再生したいBGMの名前。</param>
    public void PlayBGM (string bgmName, float vol) {
		// nullは処理中に作られた名前、つまり処理中に作られたBGM名はスルー?

        if (!bgmName.Equals("stop") && !bgmName.Equals("null") && string.Empty != bgmName && !audioClips.ContainsKey (bgmName)) {
            Debug.Log (bgmName + "という名前のBGMがありません");
            return;
        }

		if (vol != 0) {
			bgmAudioSource.volume = vol;
		}

        // シーン遷移しても止まらないようにする SEも
        if (!bgmAudioSource.isPlaying) {
            if (string.Empty != bgmName) {
				if (bgmName.Equals("null")) {
					bgmAudioSource.clip = null;
				} else if (!bgmName.Equals("stop")) {
                    bgmAudioSource.clip = audioClips[bgmName];
                }
            } else {
                bgmAudioSource.clip = null;
            }
            if (GameData.Instance.IsBGM) {
                bgmAudioSource.Play ();
            }
        } else if (bgmAudioSource.clip.name != bgmName) {
			if (string.Empty == bgmName) {
				bgmAudioSource.clip = null;
			} else if (bgmName.Equals("null")) {
                bgmAudioSource.clip = null;
			} else if (!bgmName.Equals("stop")) {
                bgmAudioSource.clip = audioClips[bgmName];
            }

            if (GameData.Instance.IsBGM) {
                bgmAudioSource.Play ();
            }
        }
    }    
    
    /// <summary>
    /// BGMを止める
    /// </summary>
    public void StopBGM () {
        bgmAudioSource.Stop ();
    }    

    /// <summary>
    /// ランダムSEを流す
    /// </summary>
    /// <param name="bgmData">再生したいBGMの名前。</param>
    public void PlayRandomSE (string seName, float vol) {
        // SEはすぐ消えるので音楽ならないとしても流す

        randomAudioSource.volume = vol;
        if (!audioClips.ContainsKey (seName)) {
            Debug.Log (seName + "という名前のSEがありません");
            return;
        }
        
        // Not gated by IsSE, unlike PlaySE.
        randomAudioSource.PlayOneShot (audioClips[seName]);
    }    

    /// <summary>
    /// フェードアウト
    /// </summary>
    public void FadeOut () {
        // Stopping all coroutines also cancels a running BGM fade; like BGMFadeOut, this fade
        // starts from 100 again.
        StopAllCoroutines ();
        volume = 100;
        StartCoroutine ("Fadeout");
    }

    /// <summary>
    /// Lowers the room source by 1/100 per frame, from 1.0 down to 0.01, so the fade lasts 100
    /// frames, about 1.7 s at 60 fps. The source keeps playing at volume 0, and a later PlayRoomBGM
    /// with a non-zero vol restores it.
    /// </summary>
    IEnumerator Fadeout () {
        while (volume > 0) {
            roomAudioSource.volume = volume / 100f;
            yield return null;
            volume--;
        }

        roomAudioSource.volume = 0;
	}

    /// <summary>
    /// BGMフェードアウト
    /// </summary>
    public void BGMFadeOut () {
        StopAllCoroutines ();
        volume = 100;
        StartCoroutine ("BGMFadeout");
    }

    /// <summary>
    /// Applies the same 100-frame ramp to the BGM source.
    /// </summary>
    IEnumerator BGMFadeout () {
        while (volume > 0) {
            bgmAudioSource.volume = volume / 100f;
            yield return null;
            volume--;
        }

		bgmAudioSource.volume = 0;
	}
}
