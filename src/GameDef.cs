/*
 * Reads the game's IDs, store links and message strings from a JSON text asset in Resources, once,
 * when the singleton is first touched, and exposes them as read-only properties. The JSON holds
 * per-platform pairs, and the constructor copies only the Android member of each pair into the
 * single public property.
 */
using System;

using UnityEngine;

/// <summary>
/// ゲーム固有の定数を管理するクラス
/// </summary>
public class GameDef
{
	const string IDS_FILE = "ids";

	/// <summary>
	/// The static initializer builds this, so the asset loads on first access to GameDef. If the
	/// asset is missing, Resources.Load yields null, reading its text throws, and the type fails to
	/// initialize.
	/// </summary>
	static GameDef _instance = new GameDef();

	/// <summary>
	/// JSONデシリアライズ用のデータクラス
	/// </summary>
	[Serializable]
	struct Consts
	{
		/// <summary>
		/// JsonUtility fills these fields by exact name, so each name must match a key in the JSON
		/// text.
		/// </summary>
		public string AD_ADMOB_BANNER_ID_IOS;
		public string AD_ADMOB_BANNER_ID_ANDROID;
		public string AD_ADMOB_VIDEO_ID_IOS;
		public string AD_ADMOB_VIDEO_ID_ANDROID;
		public string AD_NEND_NATIVE_AD_ID_API_KEY_IOS;
		public string AD_NEND_NATIVE_AD_ID_SPOT_ID_IOS;
		public string AD_NEND_NATIVE_AD_ID_API_KEY_ANDROID;
		public string AD_NEND_NATIVE_AD_ID_SPOT_ID_ANDROID;
		public string IGAWORKS_APP_KEY_IOS;
		public string IGAWORKS_HASH_KEY_IOS;
		public string STORE_URL_IOS;
		public string STORE_URL_ANDROID;
		public string ANOTHER_STORE_URL_IOS;
		public string ANOTHER_STORE_URL_ANDROID;
		public string APPS_FLYER_APP_ID_IOS;
		public string APPS_FLYER_APP_ID_ANDROID;
		public string MESSAGE_SNSPOST;
		public string MESSAGE_PERMISSION_INFO_TITLE;
		public string MESSAGE_PERMISSION_INFO_DETAIL;
		public string MESSAGE_PERMISSION_INFO_OK;
		public string MESSAGE_PERMISSION_ERROR_TITLE;
		public string MESSAGE_PERMISSION_ERROR_DETAIL;
		public string MESSAGE_PERMISSION_ERROR_OK;
	}

	/// <summary>
	/// シングルトンのインスタンス
	/// </summary>
	public static GameDef Instance
	{
		get { return _instance; }
	}

	/// <summary>
	/// admob バナー ID
	/// </summary>
	public string AD_ADMOB_BANNER_ID { get; private set; }

	/// <summary>
	/// admob インセンティブ広告 ID
	/// </summary>		
	public string AD_ADMOB_VIDEO_ID { get; private set; }

	/// <summary>
	/// IGAWORKS の アプリキー
	/// </summary>	
	public string IGAWORKS_APP_KEY { get; private set; }

	/// <summary>
	/// IGAWORKS の ハッシュキー
	/// </summary>	
	public string IGAWORKS_HASH_KEY { get; private set; }

	/// <summary>
	/// ストア URL
	/// </summary>	
	public string STORE_URL { get; private set; }

	/// <summary>
	/// ストア URL
	/// </summary>	
	public string ANOTHER_STORE_URL { get; private set; }

	/// <summary>
	/// AFKey
	/// </summary>	
	public string APPS_FLYER_DEV_KEY { get; private set; }

	/// <summary>
	/// AFId
	/// </summary>	
	public string APPS_FLYER_APP_ID { get; private set; }

	/// <summary>
	/// These have no platform variants and are copied as loaded.
	/// </summary>
	public string MESSAGE_SNSPOST { get; private set; }
	public string MESSAGE_PERMISSION_INFO_TITLE { get; private set; }
	public string MESSAGE_PERMISSION_INFO_DETAIL{ get; private set; }
	public string MESSAGE_PERMISSION_INFO_OK{ get; private set; }
	public string MESSAGE_PERMISSION_ERROR_TITLE{ get; private set; }
	public string MESSAGE_PERMISSION_ERROR_DETAIL{ get; private set; }
	public string MESSAGE_PERMISSION_ERROR_OK{ get; private set; }



	/// <summary>
	/// プライベートコンストラクタ
	/// </summary>	
	private GameDef()
	{
		// IDS_FILE is a Resources path without an extension, and the asset must be a TextAsset or
		// the cast gives null.
		var file = Resources.Load(IDS_FILE) as TextAsset;
		var consts = JsonUtility.FromJson<Consts>(file.text);

		MESSAGE_SNSPOST = consts.MESSAGE_SNSPOST;
		MESSAGE_PERMISSION_INFO_TITLE = consts.MESSAGE_PERMISSION_INFO_TITLE;
		MESSAGE_PERMISSION_INFO_DETAIL = consts.MESSAGE_PERMISSION_INFO_DETAIL;
		MESSAGE_PERMISSION_INFO_OK = consts.MESSAGE_PERMISSION_INFO_OK;
		MESSAGE_PERMISSION_ERROR_TITLE = consts.MESSAGE_PERMISSION_ERROR_TITLE;
		MESSAGE_PERMISSION_ERROR_DETAIL = consts.MESSAGE_PERMISSION_ERROR_DETAIL;
		MESSAGE_PERMISSION_ERROR_OK = consts.MESSAGE_PERMISSION_ERROR_OK;

		// Only the Android values are taken; the iOS fields in Consts are read from the JSON but
		// not used here.
		this.AD_ADMOB_BANNER_ID = consts.AD_ADMOB_BANNER_ID_ANDROID;
		this.AD_ADMOB_VIDEO_ID = consts.AD_ADMOB_VIDEO_ID_ANDROID;

		this.STORE_URL = consts.STORE_URL_ANDROID;
		this.ANOTHER_STORE_URL = consts.ANOTHER_STORE_URL_ANDROID;

		this.APPS_FLYER_DEV_KEY = "YOUR_APPSFLYER_DEV_KEY";
		this.APPS_FLYER_APP_ID = consts.APPS_FLYER_APP_ID_ANDROID;
	}


}
