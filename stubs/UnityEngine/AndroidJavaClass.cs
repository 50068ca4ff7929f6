// Stand-in for Unity's Android plugin bridge: keeps the tags LogPush sets and makes up a device token.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject {}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public readonly string className;
		public readonly Dictionary<string, object> tags = new Dictionary<string, object>();
		static readonly string token = Guid.NewGuid().ToString();

		public AndroidJavaClass(string className) { this.className = className; }

		// SetTag(key, value), SetTagWithDate(key, seconds), SetTagWithCurrentTime(key), DeleteTag(key)
		public void CallStatic(string methodName, params object[] args)
		{
			if (methodName == "DeleteTag")
				tags.Remove((string)args[0]);
			else
				tags[(string)args[0]] = args.Length > 1 ? args[1] : DateTime.Now;
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return (ReturnType)(object)(methodName == "GetToken" ? token : null);
		}
	}
}
