/*
 * Static helpers shared across the UI. String values are saved per tag in one ES2 file with
 * encryption and a fixed password option. Typed records such as video ad history, tutorial state,
 * the fishing result and receipts are stored there as JSON under their own tags. Other members
 * load and decode bundled master data, look up sprites and lures, add client metadata to request
 * arguments, hash strings with MD5 and log field layouts. They also show or hide panels by moving
 * RectTransform anchors, which is what the dialog controllers call in Show and Hide.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class Helper {
	/// <summary>
	/// Created lazily by HashString and reused for every later call.
	/// </summary>
	public static MD5 md5;
	public static float DEFAULT_DIALOG_POSY = 64.0f;

	public static String filename { get { return "p.bytes"; }}
	public static String tagUsername { get { return "u4c4b06b"; }}
	public static String tagPassword { get { return "pf4dcc3b"; }}
	public static String tagNickname { get { return "nickname"; }}
	public static String tagHandover { get { return "handover"; }}
	public static String tagTutorial { get { return "tutorial"; }}
	public static String tagVideoAdHistory { get { return "videoad"; }}

	public static String tagFishingResultSaving { get { return "fishingResultSaving"; }}
	public static String optSavePass { get { return "SAVE_PASSWORD_PLACEHOLDER"; } }

	public static String username { get { return LoadStringFromLocal(Helper.tagUsername); } }
	public static String password { get { return LoadStringFromLocal(Helper.tagPassword); } }

	/// <summary>
	/// Every accessor builds the same query string, so a value is found again only with the same
	/// filename, password option and tag.
	/// </summary>
	public static void SaveStringToLocal(String tag, String val) {
		ES2.Save(val, filename + "?encrypt=true&encryptiontype=obfuscate&password=" + optSavePass + "&tag=" + tag);
	}
	public static String LoadStringFromLocal(String tag) {
		String uri = filename + "?encrypt=true&encryptiontype=obfuscate&password=" + optSavePass + "&tag=" + tag;
		// Returns null when the tag was never saved, so callers can tell a missing value from a
		// stored one.
		return ES2.Exists(uri) ? ES2.Load<String>(uri) : null;
	}
	public static bool HasRegistry(String tag) {
		String uri = filename + "?encrypt=true&encryptiontype=obfuscate&password=" + optSavePass + "&tag=" + tag;
		return ES2.Exists(uri);
	}

	public static String nickname {
		get {
			return LoadStringFromLocal(Helper.tagNickname);
		}
		set {
			SaveStringToLocal(Helper.tagNickname, value);
		}
	}

	public static VideoAdHistory StoredVideoAdHistory {
		get {
			String storedVideoAdHistory = LoadStringFromLocal(tagVideoAdHistory); 
			// A missing or empty entry yields a fresh default object rather than null.
			if (string.IsNullOrEmpty (storedVideoAdHistory)) {
				return new VideoAdHistory ();
			} else {
				return JsonUtility.FromJson<VideoAdHistory> (storedVideoAdHistory);
			}
		}
		set {
			SaveStringToLocal(tagVideoAdHistory, JsonUtility.ToJson(value));
		}
	}

	public static TurorialState StoredTurorialState {
		get {
			String storedTutorialState = LoadStringFromLocal(tagTutorial);
			if (string.IsNullOrEmpty (storedTutorialState)) {
				return new TurorialState ();
			} else {
				return JsonUtility.FromJson<TurorialState> (storedTutorialState);
			}
		}
		set {
			SaveStringToLocal (tagTutorial, JsonUtility.ToJson (value));
		}
	}

	/// <summary>
	/// Overwrites the saved fishing result with a placeholder ("N/A", not succeeded, zero lure and
	/// coin); it is written with LitJson, unlike the JsonUtility records here.
	/// </summary>
	public static void InvalidateFishingResultSaving() {
		FishingResultSaving savedFishingResult = new FishingResultSaving();
		savedFishingResult.conditionId = "N/A";
		savedFishingResult.isSucceeded = false;
		savedFishingResult.lureId = 0;
		savedFishingResult.coin = 0;
		SaveStringToLocal(tagFishingResultSaving, LitJson.JsonMapper.ToJson(savedFishingResult));
	}

	public static void CacheReceipt(String itemId, String receiptId) {
		ReceiptNote receiptNote;
		String storedNote = LoadStringFromLocal("receiptNote"); 
		// Only null starts a new note; otherwise the stored note is read, extended with this
		// receipt and written back whole.
		if (storedNote == null) {
			receiptNote = new ReceiptNote ();
		} else {
			receiptNote = JsonUtility.FromJson<ReceiptNote> (storedNote);
		}
		receiptNote.AddReceipt (itemId, receiptId);
		SaveStringToLocal ("receiptNote", JsonUtility.ToJson (receiptNote));
	}
	/// <summary>
	/// Replaces the stored note with an empty one instead of removing the tag.
	/// </summary>
	public static void InvalidateCachedReceipt() {
		SaveStringToLocal ("receiptNote", JsonUtility.ToJson (new ReceiptNote ()));
	}

	public static byte[] LoadMasterDataAsByteArray(String name) {
		TextAsset asset = Resources.Load<TextAsset>(name);
		// A missing resource gives an empty array instead of null.
		return asset != null ? asset.bytes : new byte[0];
	}

	public static byte[] LoadCompressedMasterDataAsByteArray(String name) {
		// The raw resource bytes are handed to BPE.decode, and its result is returned as is.
		byte[] bytes = LoadMasterDataAsByteArray (name);
		BPE bpe = new BPE ();
		return bpe.decode (bytes);
	}
		
	public static Sprite LookupSpriteByName(Sprite[] spriteSheet, string name) {
		if (null != spriteSheet) {
			foreach (Sprite sprite in spriteSheet) {
				// The first sprite with a matching name is returned; a null sheet or no match
				// gives null.
				if (name.Equals (sprite.name)) {
					return sprite;
				}
			}
		}
		return null;
	}

	public static PlayerLure LookupLure(PlayerLure[] lures, int lureId) {
		for (int i = 0; i < lures.Length; i++) {
			PlayerLure lure = lures [i];
			// Linear scan that returns the first lure with the id, or null.
			if (lure.lureId == lureId) return lure;
		}
		return null;
	}
		
	public static int GetVersionAsNumber() {
		string[] parts = TrackedBundleVersion.Instance.current.version.Split ('.');
		// Expects at least three numeric parts separated by dots; e.g. "1.2.3" gives 1*1000 +
		// 2*100 + 3 = 1203.
		return int.Parse (parts [0]) * 1000 + int.Parse (parts [1]) * 100 + int.Parse (parts [2]);
	}

	public static int GetBundleVersionAsNumber() {
		return TrackedBundleVersion.CurrentAndroidBundleVersionCode;
	}

	public static void SetClientInformation(System.Collections.Generic.IDictionary<String, object> args) {
		// Add throws on an existing key, so the caller must not preset these fixed keys. Only
		// handoverCode may be preset, and a preset value is kept.
		args.Add ("os", "android");
		args.Add ("release", true);
		args.Add ("version", Helper.GetVersionAsNumber ());
		args.Add ("bundleVersion", Helper.GetBundleVersionAsNumber ());
		args.Add ("recoveredStars", PlayRecord.Instance.recoveredStars);
		if (!args.ContainsKey ("handoverCode")) {
			args.Add ("handoverCode", LoadStringFromLocal (tagHandover));
		}
	}

	public static String HashString(String str) {
		// Produces lowercase hex of the MD5 digest of the UTF-8 bytes, always 32 characters.
		md5 = md5 ?? MD5.Create();
		byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
		StringBuilder builder = new StringBuilder ();
		foreach (byte value in hash) {
			builder.Append (value.ToString ("x2"));
		}
		return builder.ToString ();
	}

	public static void WriteFields(Type type, int indent) {
		FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		foreach (FieldInfo f in fields) {
			Debug.Log (String.Empty + new string ('\t', indent) + ":" + f.FieldType.Name + "  " + f.Name);
			// Recurses into every field whose type is a class, one tab deeper per level.
			if (f.FieldType.IsClass) {
				WriteFields (f.FieldType, indent + 1);
			}
		}
	}


	/// <summary>
	/// Stretching the anchors over the whole parent shows the panel. HideContent moves the same box
	/// one parent height up, so offsets stay and only anchors change.
	/// </summary>
	public static void ShowContent(GameObject go) {
		RectTransform rt = go.GetComponent<RectTransform>();
		rt.anchorMin = new Vector2(0.0f, 0.0f);
		rt.anchorMax = new Vector2(1.0f, 1.0f);
	}
	public static void HideContent(GameObject go) {
		RectTransform rt = go.GetComponent<RectTransform>();
		rt.anchorMin = new Vector2(0.0f, 1.0f);
		rt.anchorMax = new Vector2(1.0f, 2.0f);
	}

	public static void HideInGameTarget(GameObject go) {
		RectTransform rt = go.GetComponent<RectTransform>();
		// Anchors to a zero-height line right of the parent, spanning x from 1 to 2 at mid height.
		rt.anchorMin = new Vector2(1.0f, 0.5f);
		rt.anchorMax = new Vector2(2.0f, 0.5f);
	}

	public static void RemovePreviousItems(String tag) {
		GameObject[] olds = GameObject.FindGameObjectsWithTag(tag);
		foreach (GameObject old in olds) {
			// Only active objects are destroyed; inactive objects with the tag are left in place.
			if (old.activeSelf) {
				MonoBehaviour.Destroy (old);
			}
		}
	}

	public static String GetMaintenanceMessageAsJsonText() {
		var body = new System.Collections.Generic.Dictionary<string, object>();
		// Returns a fixed error body with code 901 and the same message under both the message and
		// error keys.
		body.Add ("code", 901);
		body.Add ("message", "サーバーとの接続が確認できませんでした");
		body.Add ("error", "サーバーとの接続が確認できませんでした");
		return LitJson.JsonMapper.ToJson (body);
	}

}
