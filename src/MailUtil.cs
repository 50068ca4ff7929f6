/*
 * Searches PlayRecord's mails on every call for an exact objectId match and returns the first one.
 * A null mail list or no match gives null. Nothing is cached, so newly received mails are found at
 * once.
 */
using UnityEngine;
using System;

/// <summary>
/// 受信済みメール(PlayRecord.mails)をobjectIdで引くクラス
/// </summary>
public class MailUtil : MonoBehaviour
{
	#region Singleton
	protected static MailUtil instance_;
	public static MailUtil Instance
	{
		get
		{
			if (instance_ == null) {
				instance_ = (MailUtil)FindObjectOfType(typeof(MailUtil));
				if (instance_ == null) {
					GameObject go = new GameObject("Mail Util");
					instance_ = go.AddComponent<MailUtil>();
					DontDestroyOnLoad(go);
				}
			}
			return instance_;
		}
	}
	#endregion

	public PlayerMail LookupMailById(string objectId)
	{
		var mails = PlayRecord.Instance.mails;
		if (mails != null) {
			foreach (var mail in mails) {
				if (mail.objectId == objectId) {
					return mail;
				}
			}
		}
		return null;
	}
}
