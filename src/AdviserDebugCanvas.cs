/*
 * Debug-only buttons that act on EnvelopeManager directly. They can unseal one adviser or every
 * adviser, mark everything unlocked as read, or wipe PlayerPrefs and restart from the title scene.
 */
using UnityEngine;
using System.Linq;
using Envelope;
using UnityEngine.SceneManagement;

public class AdviserDebugCanvas : MonoBehaviour
{
    EnvelopeManager envMan;
    AdviserLetterManager man;
    AdviserBabaManager baba;
    
	void Start ()
    {
        // Destroy takes effect at the end of the frame, so the lookups below still run in release
        // builds.
        if (!UnityEngine.Debug.isDebugBuild) Destroy(gameObject);

        envMan = FindObjectOfType(typeof(EnvelopeManager)) as EnvelopeManager;
        man = FindObjectOfType(typeof(AdviserLetterManager)) as AdviserLetterManager;
        baba = FindObjectOfType(typeof(AdviserBabaManager)) as AdviserBabaManager;
	}
    
    // モグが出現する
    public void ReleaseAdviser()
    {
        envMan.Unseal();
    }
    
    // モグが絶滅する
    public void ReleaseAllAdvisers()
    {
        // Unseal is called until every adviser is revealed, and the list is refreshed only when
        // Unseal throws InvalidOperationException.
        try { 
            while(!GlobalConditions.IsAllAdvisersAreRevealed)
                envMan.Unseal();
        }
        catch (System.InvalidOperationException) { RefreshList(); }
    }

    // いいモグばっかり
    public void ReadAllUnlockedAdvisers()
    { 
         foreach (Adviser a in envMan.GetAdvisers().Where(e => e.Status == Status.UNLOCKED))
            a.Status = Status.READ;
        GlobalConditions.UnreadAdvisers = 0;
        foreach  (Letter a in envMan.GetLetters().Where(e => e.Status == Status.UNLOCKED))
            a.Status = Status.READ;
        GlobalConditions.UnreadLetters = 0;
        RefreshList();
    }

    // モグ絶対殺すモグ
    public void PurgePlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
        SceneManager.LoadScene("title");
    }
    
    private void RefreshList()
    {
        // SendMessage reaches UpdateListContents even though that method is private on
        // AdviserLetterManager.
        man.SendMessage("UpdateListContents");
    }
}
