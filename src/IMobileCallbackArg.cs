using System;

/// <summary>
/// i-mobile SDK からの通知のJSON
/// </summary>
[Serializable]
public class IMobileCallbackArg
{
	public string spotid;
}
