/*
 * Process-wide key/value store for handing objects between screens. Set overwrites any earlier
 * value, and Consume returns a value once and then removes it.
 */
using System.Collections.Generic;

/// <summary>
/// global なオブジェクトをやり取りするためのクラス
/// （主に画面をまたぐ会おうのデータ参照に利用）
/// </summary>
public class GlobalObject
{
    private static GlobalObject _instance = new GlobalObject();
    private Dictionary<string, object> dict;

    public static GlobalObject Instance
    {
        get { return _instance; }
    }

    private GlobalObject()
    {
        dict = new Dictionary<string, object>();
    }

    public void Set(string key, object val)
    {
        dict[key] = val;
    }

    /// <summary>
    /// Throws KeyNotFoundException for an absent key, so check ContainsKey first.
    /// </summary>
    public object Consume(string key)
	{
        object ret = dict[key];
        dict.Remove(key);

        return ret;
	}

    public bool ContainsKey(string key)
    {
        return dict.ContainsKey(key);
    }
}
