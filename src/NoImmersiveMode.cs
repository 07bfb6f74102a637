using UnityEngine;

/// <summary> Android歩兵。 </summary>
/// <remarks>
/// EssentialKit使うとImmersiveモードで起動するようになる。
/// その分を無効化するためのScriptableObject。<br />
/// EssentialKitWrapper.asset を作ってその中に突っ込む。
/// </remarks>
[CreateAssetMenu]
public class NoImmersiveMode : ScriptableObject
{
  /// <summary> NoImmersiveModeが有効になる瞬間 </summary>
  void OnEnable()
  {
    // Runs when the asset loads: leaves full screen and shows the status bar.
    UnityEngine.Screen.fullScreen = false;
    ApplicationChrome.statusBarState = ApplicationChrome.States.Visible;
  }
}
