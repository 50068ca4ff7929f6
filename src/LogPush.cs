/*
 * Connects push-notification features to a static Android Java class. Static helpers forward tag
 * setting, tag deletion and the token lookup through a lazily created AndroidJavaClass, while two
 * instance callbacks receive the device token and a custom-field JSON string. The received values
 * go into static state shared by every instance. GetDeviceToken can therefore return a cached
 * token without calling Java, and ReceiveCustomField raises OnCustomField and sets a flag for code
 * that checks later.
 */
using System;
using UnityEngine;

public class LogPush : MonoBehaviour {

    /// <summary>
    /// トークンを受信するとこちらが呼ばれる
    /// </summary>
    /// <param name="token"></param>
    public void DeviceToken(string token)
    {
        if (UnityEngine.Debug.isDebugBuild)
        {
            UnityEngine.Debug.Log("DeviceToken token : " + token);
        }
        // Cached in the static field so that later GetDeviceToken calls skip the Java query.
        deviceToken = token;
    }

    /// <summary>
    /// カスタムフィールドを受け取ると、こちらが呼ばれる
    /// </summary>
    public void ReceiveCustomField(string json)
    {
        if (UnityEngine.Debug.isDebugBuild)
        {
            UnityEngine.Debug.Log("ReceiveCustomField json : " + json);
        }
        // The flag is set before any subscriber runs, and a null or empty payload is stored as an
        // empty string.
        IsInitCustomeField = true;
        CustomeField = string.IsNullOrEmpty(json) ? string.Empty : json;
		if(OnCustomField != null) {
            OnCustomField(CustomeField);
		}
    }

	public static Action<string> OnCustomField;
    /// <summary>
    /// カスタムフィールドの取得が終了しているか。
    /// </summary>
    public static bool IsInitCustomeField { get; private set; }
    /// <summary>
    /// カスタムフィールドの取得
    /// </summary>
    public static string CustomeField { get; private set; }

    static private string deviceToken = null;

    private static AndroidJavaClass jc;

    /// <summary>
    /// Androidのプラグイン
    /// </summary>
    static AndroidJavaClass Android
    {
        get
        {
            // The Java class handle is created once and reused by every static call.
            if (jc == null)
            {
                //logpush runtimeクラスを追加しているため合わせる
                jc = new AndroidJavaClass("net.logbk.logpushlib.UnityActivity");
            }
            return jc;
        }
    }

    public static void SetTag(string key, string value = null)
    {
        // A null or empty value is sent as an empty string.
        if (string.IsNullOrEmpty(value))
        {
            value = string.Empty;
        }
        Android.CallStatic("SetTag", key, value);
    }
    public static void SetTag(string key, int value)
    {
        Android.CallStatic("SetTag", key, value.ToString());
    }
    public static void SetTag(string key, double value)
    {
        Android.CallStatic("SetTag", key, value.ToString());
    }

    public static void SetTagWithCurrentTime(string key)
    {
        Android.CallStatic("SetTagWithCurrentTime", key);
    }
    public static void SetTagWithDate(string key, double secondsSince1970)
    {
        Android.CallStatic("SetTagWithDate", key, secondsSince1970);
    }
    public static void DeleteTag(string key)
    {
        Android.CallStatic("DeleteTag", key);
    }

    /// <summary>
    /// 端末トークンの取得
    /// </summary>
    public static string GetDeviceToken()
    {
        // Java is queried only while no token is cached, so a null or empty result makes the next
        // call query again.
        if (string.IsNullOrEmpty(deviceToken))
        {
            deviceToken = Android.CallStatic<string>("GetToken");
        }
        return deviceToken;
    }

}
