/*
 * Shares the app through a native Android plugin. kickSender locks the container's buttons, maps
 * the service name to SNSType, and captures the screen to a PNG in the temporary cache. It then
 * calls a Java class named after that type with the message, the store URL and, if the image was
 * saved, its path. Message and URL come from GameDef at Start, so sending before Start passes
 * nulls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class PostSNS : MonoBehaviour
{
    [SerializeField] private GameObject container;

    private enum SNSType { Twitter, Facebook, Line }
    private string message;
	private string appUrl;

	void Start()
	{
		this.appUrl = GameDef.Instance.STORE_URL;
		this.message = GameDef.Instance.MESSAGE_SNSPOST;
	}

    public void kickSender(string serviceName)
    {
        Button[] buttons = container.GetComponentsInChildren<Button>();
        this.DisableButtons(buttons);
        SNSType serviceType;
        try {
            // This Enum.Parse call is case-sensitive. An unknown name is logged, and the buttons
            // are unlocked again.
            serviceType = (SNSType)Enum.Parse(typeof(SNSType), serviceName);
        }
        catch (ArgumentException) {
            Debug.LogError(string.Format("{0} IS NOT VALID SNS TYPE!", serviceName));
            this.EnableButtons(buttons);
            return;
        }

        var fileName = Path.GetRandomFileName();
        // GetRandomFileName gives a name such as abcdefgh.ijk; cutting at the last dot and
        // appending .png yields abcdefgh.png.
        fileName = fileName.Remove(fileName.LastIndexOf('.'));
        fileName += ".png";
        var shotPath = Path.Combine(Application.temporaryCachePath, fileName);
        StartCoroutine(TakeScreenShot(shotPath, () =>
        {
            try {
                if (File.Exists(shotPath)) {
                    this.kickSenderImpl(serviceType, shotPath);
                }
                else {
                    Debug.LogWarning("Could not save screenshot.");
                    this.kickSenderImpl(serviceType, null);
                }
                this.EnableButtons(buttons);
            }
            catch (NotImplementedException) {
                Debug.LogWarning("FIXME: kickSenderImpl not implemented");
            }
        }));
    }

    private void DisableButtons(Button[] buttons)
    {
        foreach (Button button in buttons) {
            button.interactable = false;
        }
    }

    private void EnableButtons(Button[] buttons)
    {
        foreach (Button button in buttons) {
            button.interactable = true;
        }
    }

    private IEnumerator TakeScreenShot(string dest, Action afterCallback)
    {
        StartCoroutine("DisplayActivityIndicator");
        // ReadPixels must run after the frame is rendered, so the capture waits for the end of the
        // frame.
        yield return new WaitForEndOfFrame();

        var tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        tex.Apply();

        var bytes = tex.EncodeToPNG();
        GameObject.Destroy(tex);

        File.WriteAllBytes(dest, bytes);

        // The indicator is hidden only after the callback returns, so it stays up while the plugin
        // sends the intent.
        afterCallback();
        HideActivityIndicator();
    }

    private IEnumerator DisplayActivityIndicator()
    {
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
        Handheld.StartActivityIndicator();
        yield return new WaitForSeconds(0);
    }

    private void HideActivityIndicator()
    {
        Handheld.StopActivityIndicator();
    }

    private void kickSenderImpl(SNSType classType, string shotPath)
    {
        // The Java class name is the fixed package prefix plus the enum member name, so renaming a
        // member requires a matching plugin class.
        string name = "jp.co.pririmex.mirror.postsns." + classType.ToString();
        using (AndroidJavaObject pluginClass = new AndroidJavaObject(name)) {
            pluginClass.Call("setMessage", this.message);
            pluginClass.Call("setUrl", this.appUrl);

            if (shotPath != null) {
                pluginClass.Call("setImage", shotPath);
            }

            pluginClass.Call("sendIntent");
        }
    }
}
