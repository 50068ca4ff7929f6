/*
 * Loads the mission master into a list once, when the instance is first resolved, and answers
 * lookups by linear search. It can give all missions of a lure in master order, or the one mission
 * with a given lure id and mission id. The instance is found in the scene, or created and kept
 * across scene loads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using net.dallelin.luregirlsconverter.model;

/// <summary>
/// ミッションマスタ(MasterDatas/MissionMasterSerialized.bytes)を引くクラス
/// </summary>
public class MissionUtil : MonoBehaviour
{
	#region Singleton
	protected static MissionUtil instance_;
	public static MissionUtil Instance
	{
		get
		{
			if (instance_ == null) {
				instance_ = (MissionUtil)FindObjectOfType(typeof(MissionUtil));
				if (instance_ == null) {
					GameObject go = new GameObject("Mission Util");
					instance_ = go.AddComponent<MissionUtil>();
					DontDestroyOnLoad(go);
				}
				instance_.LoadMasterData();
			}
			return instance_;
		}
	}
	#endregion

	private List<MissionMasterClientSide> missionMasterArray_ = null;

	private void LoadMasterData()
	{
		// FlatBufferからListへ変換しておく
		missionMasterArray_ = new List<MissionMasterClientSide>();
		FlatBuffers.ByteBuffer bb = new FlatBuffers.ByteBuffer(Helper.LoadMasterDataAsByteArray("MasterDatas/MissionMasterSerialized.bytes"));
		var missions = MissionMasterClientSideList.GetRootAsMissionMasterClientSideList(bb);
		for (int i = 0; i < missions.DocumentsLength; ++i) {
			missionMasterArray_.Add(missions.GetDocuments(i));
		}
	}

	public List<MissionMasterClientSide> LookupMissionsByLureId(int lureId)
	{
		var missions = new List<MissionMasterClientSide>();
		foreach (var mission in missionMasterArray_) {
			// A lure with no missions gives an empty list, not null.
			if (mission.LureId == lureId) {
				missions.Add(mission);
			}
		}
		return missions;
	}

	public MissionMasterClientSide LookupMissionById(int lureId, int missionId)
	{
		foreach (var mission in missionMasterArray_) {
			// A mission id is matched only within the given lure; the first match wins, and no
			// match gives null.
			if (mission.LureId == lureId && mission.MissionId == missionId) {
				return mission;
			}
		}
		return null;
	}
}
