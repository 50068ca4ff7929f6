using UnityEngine.Events;
using System;

/// <summary>
/// 広告からの通知 (引数はSpotId)
/// </summary>
[Serializable]
public class AdCallback : UnityEvent<string>
{
}
