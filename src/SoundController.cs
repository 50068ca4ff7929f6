/*
 * Keeps sound state without playing audio: each play call records its id and prints it. Volume
 * settings are loaded from local storage on Awake and written back only by SaveSettings. Numbered
 * calls turn 0-based numbers into padded ids. In-game calls come from FlatBuffers master data that
 * is read once, on first lookup.
 */
using UnityEngine;
using net.dallelin.luregirlsconverter.model;

/// <summary>
/// 効果音の識別子
/// </summary>
public class SE
{
	public const int BUTTON = 0;
}

/// <summary>
/// BGM・効果音・ボイスの再生を管理する (再生中のIDを保持してログに出す)
/// </summary>
public class SoundController : MonoBehaviour
{
	#region Singleton
	protected static SoundController instance_;
	public static SoundController Instance
	{
		get
		{
			if (instance_ == null) {
				instance_ = (SoundController)FindObjectOfType(typeof(SoundController));
				if (instance_ == null) {
					GameObject go = new GameObject("Sound Controller");
					instance_ = go.AddComponent<SoundController>();
					DontDestroyOnLoad(go);
				}
			}
			return instance_;
		}
	}
	#endregion

	/// <summary>
	/// Inside SoundController, SE names this nested class, not the top-level SE.
	/// </summary>
	public class SE
	{
		public const int SOUND_GENERIC_BUTTON = 0;
	}

	private const string TAG_SETTINGS = "soundSettings";

	public SoundSettings settings;
	public string currentBgm;
	public string lastSe;
	public string lastVoice;

	private InGameCallList inGameCalls_;

	void Awake()
	{
		var json = Helper.LoadStringFromLocal(TAG_SETTINGS);
		// With no saved JSON the volumes default to 1; the volume handlers change settings in
		// memory only, until SaveSettings.
		settings = string.IsNullOrEmpty(json) ? new SoundSettings() : JsonUtility.FromJson<SoundSettings>(json);
	}

	public void SaveSettings()
	{
		Helper.SaveStringToLocal(TAG_SETTINGS, JsonUtility.ToJson(settings));
	}

	public void OnBgmVolumeChanged(float value)
	{
		settings.volumeBgm = value;
	}

	public void OnSeVolumeChanged(float value)
	{
		settings.volumeSe = value;
	}

	public void OnVoiceVolumeChanged(float value)
	{
		settings.volumeVoice = value;
	}

	public void PlaySE(int n)
	{
		// n is 0-based: PlaySE(0) gives "se01" and PlaySE(9) gives "se10".
		PlaySEById(string.Format("se{0:D2}", n + 1));
	}

	public void PlaySEById(string id)
	{
		lastSe = id;
		print("SE " + id);
	}

	public void PlayBGM(int n)
	{
		PlayBGMById(string.Format("bgm{0:D2}", n + 1));
	}

	// 再生中の曲は頭から鳴らし直さない
	public void PlayBGMById(string id)
	{
		// After StopBGM clears currentBgm, the same id plays again.
		if (id != currentBgm) {
			currentBgm = id;
			print("BGM " + id);
		}
	}

	public void StopBGM()
	{
		currentBgm = null;
	}

	// 新しいボイスは前のボイスを止める
	public void PlayVoiceById(string id)
	{
		// Only the id is recorded and printed; StopVoice only prints.
		lastVoice = id;
		print("Voice " + id);
	}

	public void StopVoice()
	{
		print("Voice stopped");
	}

	public InGameCall LookupInGameCallByLureId(int lureId)
	{
		// The table is read once and kept; each lookup scans it for the first entry with the lure
		// id, or gives null.
		if (inGameCalls_ == null) {
			var bytes = Helper.LoadMasterDataAsByteArray("MasterDatas/InGameCallSerialized.bytes");
			inGameCalls_ = InGameCallList.GetRootAsInGameCallList(new FlatBuffers.ByteBuffer(bytes));
		}
		for (int i = 0; i < inGameCalls_.DocumentsLength; ++i) {
			var call = inGameCalls_.GetDocuments(i);
			if (call.LureId == lureId) {
				return call;
			}
		}
		return null;
	}
}
