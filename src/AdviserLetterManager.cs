/*
 * Scene controller for the adviser and letter tabs. Start collects SoundManager, EnvelopeManager
 * and AdviserRewardAdManager and passes them to the list containers through their injected
 * properties. Tab switches, unseal notifications and reward unseals all reload both lists from
 * EnvelopeManager. A flag in GlobalObject lets the title scene request an ad-paid unseal when this
 * scene opens.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Mirror.Handlers;
using Envelope;

/**
 * スクロールビュー(Group)とWindow(Detail)をコントロールするクラス
 */
public class AdviserLetterManager : MonoBehaviour, IEnvelopeHandler
{
    /// <summary>
    /// SceneManagerのGlobalObjectを使用し、シーン間で動画広告鑑賞でアドバイザーをアンシールするよと通知する
    /// </summary>
    public const string KEY_UNSEAL_BY_AD = "AdviserLetterManager::ShouldUnsealAdviserByAd";
    [SerializeField]
    private AdviserListContainer  adviserListContainer;
    [SerializeField]
    private LetterListContainer    letterListContainer;
    [SerializeField]
    private ToggleButton                adviserToggle;
    [SerializeField]
    private ToggleButton                  letterToggle;
    [SerializeField]
    private GameObject                    rewardDialog;
    private const string CALLBACK_TAG = "AdviserLetterManager";
    private SoundManager soundManager;
    private EnvelopeManager envelopeManager;
    private AdviserRewardAdManager rewardManager;

    void Start ()
    {
        this.soundManager = FindObjectOfType(typeof(SoundManager))  as SoundManager;
        this.envelopeManager = gameObject.GetComponent<EnvelopeManager>();
        this.rewardManager   = gameObject.GetComponent<AdviserRewardAdManager>();
        
        // The managers are injected before any list loads, so clicks on loaded entries can reach
        // EnvelopeManager, SoundManager and the reward manager.
        this.rewardManager.SoundManager = this.soundManager;
        this.adviserListContainer.SoundManager      = this.soundManager;
        this.adviserListContainer.AdviserRewardAdManager = this.rewardManager;
        this.adviserListContainer.EnvelopeManager   = this.envelopeManager;
        this.letterListContainer.SoundManager       = this.soundManager;
        
         // 表示タイミングが重要なので、Startに移動
        this.UpdateListContents();
        
        GlobalObject g = GlobalObject.Instance;

        // タイトルから映像広告を鑑賞して帰ってきたよ場合
        if( g.ContainsKey(KEY_UNSEAL_BY_AD) && (bool)g.Consume(KEY_UNSEAL_BY_AD))
        {
            UnsealByRewardAd();
        }
	}

    // とりあえずタイトルに戻る
	void Update ()
    {
        // Escape closes the open window first: the adviser detail, then the letter detail. Only
        // when neither is open does it leave for Title.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (adviserListContainer.IsDetailWindowShown)
                adviserListContainer.CloseDetailWindow();
            else if (letterListContainer.IsDetailWindowShown)
                letterListContainer.CloseDetailWindow();
            else { 
                SceneManager.LoadScene("Title");
            }
        }
    }

    private void UpdateListContents()
    {
        var unsealed = this.envelopeManager.GetAdvisers();
        this.adviserListContainer.Load(unsealed);

        var letters  = this.envelopeManager.GetLetters();
        this.letterListContainer.Load(letters);
    }

    /**
     * 動画広告でモグ開封
     */
    private void UnsealByRewardAd()
    {
        // Unseal returns the new adviser's id. Passing true makes closing its detail window show
        // the reward ad, and Prepare is then called on the reward manager.
        this.adviserListContainer.OpenAdviser(this.envelopeManager.Unseal(), true);
        this.rewardManager.Prepare();
    }

    public void OnClickTitleBack()
    {
        soundManager.PlaySE(SoundManager.SE.BUTTON_CANSEL);
        SceneManager.LoadScene("Title");
    }

    /// <summary>
    /// モグタブが押されたらモグリストを表示する
    /// </summary>
    public void OnClickAdviserTabButton()
    {
        // Both toggles are set explicitly so that exactly one tab appears selected. The lists are
        // reloaded so the shown tab reflects the latest unseal state.
        adviserToggle.isOn = true;
        letterToggle.isOn  = false;
        adviserListContainer.gameObject.SetActive(true);
        letterListContainer.gameObject.SetActive(false);
        UpdateListContents();
        this.soundManager.PlaySE(SoundManager.SE.PAGE_HELP_SHOP);
    }

    public void OnClickLetterTabButton()
    {
        adviserToggle.isOn = false;
        letterToggle.isOn  = true;
        adviserListContainer.gameObject.SetActive(false);
        letterListContainer.gameObject.SetActive(true);
        UpdateListContents();
        this.soundManager.PlaySE(SoundManager.SE.PAGE_HELP_SHOP);
    }

    public void OnClickBabaFace()
    {
        rewardDialog.SetActive(true);
        soundManager.PlaySE(SoundManager.SE.BUTTON_OK);
    }

    public void OnClickRewardYesButton()
    {
        this.UnsealByRewardAd();
        rewardDialog.SetActive(false);
    }

    public void OnClickRewardNoButton()
    {
        rewardDialog.SetActive(false);
        soundManager.PlaySE(SoundManager.SE.BUTTON_OK);
    }
    

    public void OnUnsealed()
    {
        // IEnvelopeHandler callback that reloads both lists so newly unsealed entries appear.
        UpdateListContents();
    }
}
