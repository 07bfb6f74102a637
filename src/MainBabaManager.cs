/*
 * Shows a popup character after a delay, in one of two modes, each with its own message, delay and
 * auto-hide time from the Inspector. Initialize records the mode and tap callback, copies that
 * mode's times and starts DisplayBaba. DisplayBaba waits, sets the text, activates the popup and,
 * if the hide time is positive, starts HideBaba to deactivate it later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MainBabaManager : MonoBehaviour
{
    /// <summary>
    /// ババァは二種類出現させる事が出来る
    /// ADVERT – 広告用
    /// UNREAD – 未読アイテムがあるとき伝える用
    /// </summary>
    public enum BabaMode { ADVERT, UNREAD };

    [SerializeField, Range(0, float.MaxValue)]
	float _babaAdvertDisplayTime;

    /// <summary>
    /// A value of -1 or 0 keeps the popup up, because HideBaba only starts for values above zero.
    /// </summary>
    [SerializeField, Range(-1, float.MaxValue)]
	float _babaAdvertHideTime;

    [SerializeField, Range(0, float.MaxValue)]
	float _babaUnreadDisplayTime;

    [SerializeField, Range(-1, float.MaxValue)]
	float _babaUnreadHideTime;

	[SerializeField]
	string _babaAdvertMessage;

	[SerializeField]
	string _babaUnreadMessage;

	[SerializeField]
	GameObject _babaObject;

	[SerializeField]
	Text _babaMessageText;

	BabaMode mode;

    float displayTime;
    float hideTime;
    UnityAction cb;

    /// <summary>
    /// ババァを登場させる
    /// 消えるタイミングを渡してあげれば、登場してから一定時間経過後に消えるババわぁ～に……
    /// タイミングをもっと調整したいときはタイマーを追加してあげてください
    /// </summary>
    /// <param name="mode">babaの表示モード設定</param>
    /// <param name="cb">ババァに触れた時の動作設定</param>
    public void Initialize(BabaMode mode, UnityAction cb)
    {
        // Calling again stops a running display or hide timer, so only the newest one shows the popup.
        StopCoroutine("DisplayBaba");
        StopCoroutine("HideBaba");
        this.mode = mode;
        this.cb = cb;

        switch (mode) {
            case BabaMode.ADVERT:
                hideTime = _babaAdvertHideTime;
                displayTime = _babaAdvertDisplayTime;
                break;
            case BabaMode.UNREAD:
                hideTime = _babaUnreadHideTime;
                displayTime = _babaUnreadDisplayTime;
                break;
        }

        // Started by name so the StopCoroutine calls above can cancel it. For example, a display
        // time of 3 and a hide time of 5 show the popup at 3 s and hide it at 8 s.
        StartCoroutine("DisplayBaba");
    }

    IEnumerator DisplayBaba()
    {
        yield return new WaitForSeconds(displayTime);
        switch (mode) {
            case BabaMode.ADVERT:
			    _babaMessageText.text = _babaAdvertMessage;
			    break;
            case BabaMode.UNREAD:
			    _babaMessageText.text = _babaUnreadMessage;
			    break;
		}
		_babaObject.SetActive(true);

        if (hideTime > 0) {
            StartCoroutine("HideBaba");
        }
    }

    IEnumerator HideBaba()
    {
        yield return new WaitForSeconds(hideTime);
        _babaObject.SetActive(false);
    }

	public void OnClickBaba()
	{
        // Does nothing when no callback was given.
        cb?.Invoke();
	}
}
