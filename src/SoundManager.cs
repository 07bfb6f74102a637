/*
 * Plays background music and sound effects, each gated by its global setting. Awake attaches one
 * BGM source and eight SE sources to the game object; effects rotate through the SE sources so up
 * to eight one-shots can overlap. Update polls the BGM setting each frame, starting or stopping
 * the looped track to follow it, while SetBGM only swaps the clip. The first instance to reach
 * Start survives scene loads; later ones destroy their own component.
 */
using UnityEngine;

/// <summary> サウンド設定の共時点 </summary>
public class SoundManager : MonoBehaviour
{
  public enum BGM
  {
    MAIN,
    ENDING,
    FEVER,
  }

  // NOTE: SEのインデックス番号はインスペクタから指定しているので、
  //        中間に値を追加する場合は要チェックである。
  public enum SE
  {
    PRIRIMEX,
    BUTTON_OK,
    BUTTON_CANSEL,
    PAGE_HELP_SHOP,
    OPEN_LETTER,
    GATYA_NEW,
  }

  public AudioClip[] BGM_Tbl = new AudioClip[1];
  public AudioClip[] SE_Tbl = new AudioClip[1];

  AudioSource sourceBGM;
  AudioSource[] sourceSE = new AudioSource[SE_MAX];

  int nowSE_Index;
  const int SE_MAX = 8;
  static bool _isInitialized = false;

  bool SeEnabled { get { return GlobalConditions.SeEnabled; } }
  bool BgmEnabled { get { return GlobalConditions.BgmEnabled; } }


  // スクリプトインスタンスがロードされた時に呼び出される。
  void Awake()
  {
    sourceBGM = gameObject.AddComponent<AudioSource>();

    for (int i = 0; i < SE_MAX; ++i)
    {
      sourceSE[i] = gameObject.AddComponent<AudioSource>();
    }
  }

  // 最初のUpdateが行われるtimestepの前に呼び出される。
  void Start()
  {
    if (_isInitialized)
    {
      //二つ目以降はdestroyする。
      Destroy(this);
      return;
    }
    _isInitialized = true;

    // ロードした時にデストロイしないようにする。
    DontDestroyOnLoad(gameObject);
  }

  // 毎フレーム呼ばれる。
  void Update()
  {
    // NOTE: BGM再生ループの始端で再生するようにしてもサウンド切替時にプツっと切れるので…
    ChangeBGMStatus();
  }

  void ChangeBGMStatus()
  {
    if (GlobalConditions.BgmEnabled && !sourceBGM.isPlaying)
    {
      sourceBGM.Play();
    }
    else if (!GlobalConditions.BgmEnabled && sourceBGM.isPlaying)
    {
      sourceBGM.Stop();
    }
  }

  /// <summary> SEを再生する </summary>
  public void PlaySE(SE seIndex)
  {
    if (SeEnabled) PlayOneShot(SE_Tbl[(int)seIndex]);
  }

  void PlayOneShot(AudioClip clip)
  {
    // The index advances after use and wraps to 0 at SE_MAX, so the eighth source at index 7 is
    // followed by index 0.
    sourceSE[nowSE_Index++].PlayOneShot(clip);
    if (nowSE_Index >= SE_MAX) nowSE_Index = 0;
  }

  /// <summary> BGMをセットする </summary>
  public void SetBGM(BGM bgmIndex)
  {
    AudioClip clip = BGM_Tbl[(int)bgmIndex];
    // Returns early when the requested clip is already assigned.
    if (sourceBGM.clip == clip) return;

    sourceBGM.loop = true;
    sourceBGM.clip = clip;
  }

  float previousBgmVolume;
  
  /// <summary> BGMの音量を変更せずにミュートさせる。 </summary>
  public void MuteBGM()
  {
    previousBgmVolume = sourceBGM.volume;
    sourceBGM.volume = 0;
  }

  /// <summary> ミュートを解除して音量を編集前の状態へ戻す </summary>
  public void UnmuteBGM()
  {
    // Restores only while the volume is still zero, so a volume set after muting is kept.
    if (Mathf.Approximately(sourceBGM.volume, 0))
    {
      sourceBGM.volume = previousBgmVolume;
    }
  }
}
