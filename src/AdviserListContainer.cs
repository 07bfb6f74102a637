/*
 * Drives the adviser tab: the scroll view, the per-group search buttons with their unread badges,
 * and the detail window. AdviserLetterManager injects the sound, envelope and reward managers
 * through write-only properties. Each Load refills the scroll view and reruns the button and badge
 * setup. Opening an unread adviser marks it read and refreshes the badges.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Envelope;

/**
 * モク一覧と検索ボタンのコンテナGameObjectの制御
 */
public class AdviserListContainer : MonoBehaviour
{
    public SoundManager SoundManager       { private get; set; }
    public AdviserRewardAdManager AdviserRewardAdManager { private get; set; }
    public EnvelopeManager EnvelopeManager           { private get; set; }

    public bool IsDetailWindowShown
    {
        get { return this.adviserDetailCanvas.activeSelf; }
    }

    [SerializeField]
    private GameObject     adviserDetailCanvas;
    [SerializeField]
    private GameObject     adviserSearchButtonContainer;
    [SerializeField]
    private IconBadge      unreadBadge;

    private AdviserScrollView scrollView;
    /// <summary>
    /// Holds the listener added to each group's button so it can be removed before a new one is
    /// added. This keeps one listener per button across repeated setup.
    /// </summary>
    private Dictionary<Adviser.Groups, UnityEngine.Events.UnityAction> buttonCallbacks;
    private Dictionary<Adviser.Groups, int> unreadItemCounts;

    /// <summary>
    /// Set by OpenAdviser and cleared once the ad is shown, so one close shows the ad once.
    /// </summary>
    private bool shouldDisplayVideoAd;

    void Awake ()
    {
        this.buttonCallbacks = new Dictionary<Adviser.Groups, UnityEngine.Events.UnityAction>(6);
    }

    void OnEnable()
    {
 
        Button[] searchButtons = SearchButtons;
 
        this.ConfigureIconBadge(searchButtons);
        this.ConfigureSearchButtons(searchButtons);
    }

    public void Load(IEnumerable<Adviser> advisers)
    {
        this.ScrollView.Load(this.OpenAdviser, advisers);
        // The search buttons and badges are rebuilt from the freshly loaded scroll view.
        this.OnEnable();
    }

    public void CloseDetailWindow()
    {
        this.adviserDetailCanvas.SetActive(false);
        this.SoundManager.PlaySE(SoundManager.SE.BUTTON_CANSEL);

        if(this.shouldDisplayVideoAd)
        {
            this.shouldDisplayVideoAd = false;
            this.AdviserRewardAdManager.Show();
        }
    }

    public void OpenAdviser(int id, bool shouldDisplayVideoAd = false)
    {
        this.shouldDisplayVideoAd = shouldDisplayVideoAd;
        // Single throws InvalidOperationException when no adviser, or more than one, has this id.
        Adviser adv = this.EnvelopeManager.GetAdvisers().Single(a => a.Id == id);
        OpenAdviser(adv, id);
    }

    private void OpenAdviser(Adviser adviser, int id)
    {
        this.adviserDetailCanvas.transform.FindChild("Icon").GetComponent<Image>().sprite = adviser.Icon;
        this.adviserDetailCanvas.transform.FindChild("TitleText").GetComponent<Text>().text = adviser.Title;

        var detail = this.adviserDetailCanvas.transform.GetComponentInChildren<ScrollRect>();
        detail.content.GetComponent<Text>().text = adviser.Detail;
        // Setting y to 0 scrolls the detail text back to the top for each adviser.
        Vector2 v = detail.content.anchoredPosition;
        v.y = 0;
        detail.content.anchoredPosition = v;

        this.adviserDetailCanvas.SetActive(true);

        // Only a first view counts: UNLOCKED becomes READ and the global unread count drops by
        // one, so reopening a read adviser changes nothing here.
        if(adviser.Status == Status.UNLOCKED)
        {
            adviser.Status = Status.READ;
            GlobalConditions.UnreadAdvisers--;
            this.ScrollView.Redraw();
            ConfigureIconBadge(SearchButtons);
        }

        this.SoundManager.PlaySE(SoundManager.SE.BUTTON_OK);
    }

    private AdviserScrollView ScrollView 
    { 
        get 
        {
            if(this.scrollView == null)
            {
                this.scrollView = this.gameObject.transform.GetComponentInChildren<AdviserScrollView>();
            }
            return this.scrollView;
        } 
    }

    private Button[] SearchButtons
    {
        get { return adviserSearchButtonContainer.GetComponentsInChildren<Button>(); }
    }

    private void ConfigureSearchButtons(Button[] searchButtons)
    {
        var table = this.ScrollView.GetFirstAppearTable();
        foreach(var category in table.Keys)
        {
            try
            {
                // Buttons are matched by GameObject name against the group's enum name. If there
                // is no match or more than one, Single throws and that group is skipped.
                var button = searchButtons.Single(b => b.gameObject.name == category.ToString());
                if(this.buttonCallbacks.ContainsKey(category))
                {
                    button.onClick.RemoveListener( this.buttonCallbacks[category] );
                }
                // The id is a fresh local on each pass, so each delegate scrolls to its own
                // group's entry. For example, a group mapped to 12 scrolls to 12.
                int id = table[category];
                this.buttonCallbacks[category] = delegate { this.ScrollView.ScrollTo(id); };

                button.onClick.AddListener(this.buttonCallbacks[category]);
                button.interactable = true;
            }
            catch (System.InvalidOperationException) { } // ボタンがないならばまあいいや
        }
    }

    private void ConfigureIconBadge(Button[] searchButtons)
    { 
        var unreadTable = this.ScrollView.GetUnreadTable();
        // The tab badge shows when the unread counts sum above zero; for example, counts 0 and 2
        // sum to 2.
        unreadBadge.SetVisible(unreadTable.Values.Sum() > 0);

        foreach(Button btn in searchButtons)
        {
            try
            {
                // A button whose name is not a Groups value throws ArgumentException and is left
                // untouched. A group badge shows whenever its key is in the table, whatever its
                // count.
                Adviser.Groups group = (Adviser.Groups) Enum.Parse(typeof(Adviser.Groups), btn.gameObject.name);
                if(unreadTable.ContainsKey(group))
                     btn.GetComponent<IconBadge>().SetVisible(true);
                else
                    btn.GetComponent<IconBadge>().SetVisible(false);
           }
           catch(System.ArgumentException) {}
        }
    }
    
}
