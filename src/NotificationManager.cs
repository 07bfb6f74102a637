/*
 * Schedules one Android local notification a day ahead, with its message picked at random from a
 * JSON resource list. Awake loads the candidate messages only once into a static array shared by
 * all instances. Start and every return from pause then make a fresh reservation one day from that
 * moment. The reservation time is saved in PlayerPrefs, and nothing is scheduled while pushes are
 * disabled or every adviser is revealed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary> push_messages の中身 </summary>
[Serializable]
class Messages
{
  public List<string> body;
}

/// <summary>
/// 起動時のプッシュ通知登録などの、トップシーンでしか必要ないであろう処理を持ってくる
/// </summary>
public class NotificationManager : MonoBehaviour
{
  const string application_name = "おばあちゃん鏡"; // 元のアプリケーション名
  const string MESSAGES_ASSET = "push_messages"; // push_messagesが置いてあるリソースフォルダを含めたパス
  const string MESSAGE_PREF_KEY = "notificate_date"; // 通知予約時点時刻の、PlayerPrefsキー

  /// <summary> 通知メッセージの候補 </summary>
  static string[] NotificationMessages { get; set; }

  DateTime ReservedAt
  {
    get
    {
      // With no saved key, the getter returns DateTime.MinValue.
      var ret = DateTime.MinValue;

      if (PlayerPrefs.HasKey(MESSAGE_PREF_KEY))
      {
        string str = PlayerPrefs.GetString(MESSAGE_PREF_KEY);
        ret = DateTime.Parse(str, GlobalConditions.dateFormat);
      }

      return ret;
    }

    set { PlayerPrefs.SetString(MESSAGE_PREF_KEY, value.ToString(GlobalConditions.dateFormat)); }
  }

  void Awake()
  {
    // プッシュの候補を読み込んでおく
    if (NotificationMessages == null)
    {
      TextAsset textAsset = Resources.Load(MESSAGES_ASSET) as TextAsset;
      Messages messages = JsonUtility.FromJson<Messages>(textAsset.text);
      NotificationMessages = messages.body.ToArray();
    }
  }

  void Start()
  {
    ReserveNotification();
  }

  string GetNotificationMessage()
  {
    // The int overload of Random.Range excludes its upper bound, so i always stays below the array
    // length.
    int i = UnityEngine.Random.Range(0, NotificationMessages.Length);
    return NotificationMessages[i];
  }

  void OnApplicationPause(bool pauseStatus)
  {
    // アプリがポーズから起動した
    if (!pauseStatus)
    {
      ReserveNotification();
    }
  }

  public void ReserveNotification()
  {
    if (!GlobalConditions.PushEnabled || GlobalConditions.IsAllAdvisersAreRevealed) return;

    // １日後に再通知するよう予約し
    var date = DateTime.Now.AddDays(1);
    ReservedAt = date;
    string message = GetNotificationMessage();

    ReserveNotificationImpl(date, message);
  }

  public void CancelNotification()
  {
    RevokeNotification();
  }


  /// <summary> 通知登録 </summary>
  void ReserveNotificationImpl(DateTime reserved_at, string message)
  {
    var diff = reserved_at - DateTime.Now;
    // DateTime.Now was read earlier, so diff is just under one day and truncation gives 86399
    // seconds.
    int interval = (int)diff.TotalSeconds;

    using (var android_obj = new AndroidJavaObject(LOCALNOTIFICATION_CLASS))
    {
      // The notification id is always 0.
      android_obj.Call("setNotificationId", 0);
      android_obj.Call("setTitle", application_name);
      android_obj.Call("setMessage", message);
      android_obj.Call("setInterval", interval);
      android_obj.Call("registerNotification");
    }
  }

  /// <summary> 通知解除 </summary>
  void RevokeNotification()
  {
    using (var android_obj = new AndroidJavaObject(LOCALNOTIFICATION_CLASS))
    {
      android_obj.Call("cancelNotification");
    }
  }

  const string LOCALNOTIFICATION_CLASS = "jp.co.pririmex.localnotification.LocalNotification";
}
