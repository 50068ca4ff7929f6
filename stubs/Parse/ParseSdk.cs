// Stand-in for the Parse .NET SDK: cloud calls and log-in answered by the in-process cloud code (CloudCode.cs).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Parse
{
	public class ParseException : Exception
	{
		public ParseException(string message) : base(message) {}
	}

	public static class ParseCloud
	{
		// Runs the function at once; the task is already completed or faulted with a ParseException.
		public static Task<T> CallFunctionAsync<T>(string name, IDictionary<string, object> parameters)
		{
			var source = new TaskCompletionSource<T>();
			try {
				source.SetResult((T)(object)CloudCode.Call(name, parameters));
			} catch (ParseException e) {
				source.SetException(e);
			} catch (Exception e) {
				source.SetException(CloudCode.Refuse(141, e.Message));
			}
			return source.Task;
		}
	}

	public class ParseUser
	{
		public static ParseUser CurrentUser { get; private set; }
		public string Username { get; private set; }
		public bool IsAuthenticated { get { return this == CurrentUser; } }

		public static Task<ParseUser> LogInAsync(string username, string password)
		{
			var source = new TaskCompletionSource<ParseUser>();
			if (CloudCode.CanLogIn(username, password)) {
				CurrentUser = new ParseUser { Username = username };
				source.SetResult(CurrentUser);
			} else {
				source.SetException(CloudCode.Refuse(101, "invalid login parameters"));
			}
			return source.Task;
		}
	}

	public class ParseInitializeBehaviour : MonoBehaviour
	{
		public string applicationID;
		public string dotnetKey;

		public virtual void Awake() {}
	}
}
