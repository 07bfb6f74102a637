/*
 * Hosts the letter list. Load fills the child LetterScrollView, tapping a letter opens it in the
 * detail canvas, and the container's badge tracks whether any letter is still unread. Opening an
 * unread letter marks it READ, lowers the global unread count, redraws the list and refreshes the
 * badge.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class LetterListContainer : MonoBehaviour
{
    [SerializeField] private GameObject detailCanvas;
    [SerializeField] private IconBadge unreadBadge;
    private LetterScrollView scrollView;

    /// <summary>
    /// Must be assigned before a letter is opened or the detail window is closed, since both play
    /// sounds through it.
    /// </summary>
    public SoundManager SoundManager { private get; set; }

    private LetterScrollView ScrollView
    {
        // 毎回GetComponentをコールするのはコストが高い
        get {
            if (scrollView == null) {
                scrollView = this.gameObject.transform.GetComponentInChildren<LetterScrollView>();
            }

            return scrollView;
        }
    }

    public bool IsDetailWindowShown
    {
        get { return detailCanvas.activeSelf; }
    }

    public void Load(IEnumerable<Envelope.Letter> letters)
    {
        ScrollView.Load(OpenLetter, letters);
        ConfigureIconBadge();
    }

    public void CloseDetailWindow()
    {
        detailCanvas.SetActive(false);
        SoundManager.PlaySE(SoundManager.SE.BUTTON_CANSEL);
    }

    private void OpenLetter(Envelope.Letter letter, int id)
    {
        var sr = detailCanvas.transform.Find("ScrollView").GetComponent<ScrollRect>();
        this.AssignLetter(sr, letter.Image);

        detailCanvas.SetActive(true);

        // Any status other than READ counts here. The status becomes READ right away, so opening
        // the same letter again does not lower the count a second time.
        if (letter.Status != Envelope.Status.READ) {
            GlobalConditions.UnreadLetters--;
            letter.Status = Envelope.Status.READ;
            ScrollView.Redraw();
            ConfigureIconBadge();
        }

        SoundManager.PlaySE(SoundManager.SE.OPEN_LETTER);
    }

    /// <summary>
    /// 投函されたお手紙を表示する
    /// </summary>
    /// <param name="scrollRect">お手紙を表示するScrollRect</param>
    /// <param name="letterImage">お手紙の画像</param>
    private void AssignLetter(ScrollRect scrollRect, Sprite letterImage)
    {
        var content = scrollRect.content;
        content.GetComponent<RectTransform>().localPosition = Vector3.zero; // 初期位置に移動
        var letterTrans = content.Find("LetterImage");
        letterTrans.GetComponent<Image>().sprite = letterImage;
    }

    private void ConfigureIconBadge()
    {
        // Reads the cached field directly, and the ScrollView getter fills that field during Load,
        // so Load must run first.
        unreadBadge.SetVisible(scrollView.HaveUnreadLetter());
    }
}
