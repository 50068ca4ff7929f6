/*
 * Sends events and float variables to a PlayMakerFSM on the same object, picked by FSM name. The
 * first FSM with that name is used, and an unknown name does nothing.
 */
using UnityEngine;

/// <summary>
/// 同じオブジェクトのPlayMakerFSMへ名前を指定してイベントや変数を送る
/// </summary>
public class FsmEventIgniter : MonoBehaviour
{
	// { FSM名, イベント名 }
	public void Ignite(string[] fsmAndEvent)
	{
		var fsm = FindFsm(fsmAndEvent[0]);
		if (fsm != null) {
			fsm.SendEvent(fsmAndEvent[1]);
		}
	}

	public void SetFloat(string fsmName, string variable, float value)
	{
		var fsm = FindFsm(fsmName);
		if (fsm != null) {
			fsm.SetFloat(variable, value);
		}
	}

	private PlayMakerFSM FindFsm(string fsmName)
	{
		foreach (var fsm in GetComponents<PlayMakerFSM>()) {
			if (fsm.FsmName == fsmName) {
				return fsm;
			}
		}
		return null;
	}
}
