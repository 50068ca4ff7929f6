/*
 * Logs in with the username and password held by Helper. A faulted task passes its
 * ParseExceptions, collected into a CloudCodeException, to cbOnFailed; a successful one passes the
 * user under "user" to cb.
 */
using UnityEngine;
using Parse;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 保存済みのアカウントでParseにログインする
/// </summary>
public class SigninInvoker : CloudCodeInvoker
{
	public void StartSignIn(IDictionary<string, object> args)
	{
		ParseUser.LogInAsync(Helper.username, Helper.password).ContinueWith(t =>
		{
			if (t.IsFaulted) {
				var exceptions = CloudCodeException.CreateWithParseException();
				foreach (var e in t.Exception.InnerExceptions.OfType<ParseException>()) {
					exceptions.parseExceptions.Add(e);
				}
				cbOnFailed(exceptions);
			} else {
				cb(new Dictionary<string, object> { { "user", t.Result } });
			}
		});
	}
}
