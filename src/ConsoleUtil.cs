/*
 * Loads a UI sprite sheet from Resources/Textures/Console the first time it is asked for and
 * caches its sprites by sheet name. Each getter turns an id into a sprite name and searches the
 * sheet through Helper.LookupSpriteByName. The instance is found in the scene, or created on its
 * own object that is kept across scene loads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// UI画像(Textures/Console/*)をシート単位でキャッシュして名前で引くクラス
/// </summary>
public class ConsoleUtil : MonoBehaviour
{
	#region Singleton
	protected static ConsoleUtil instance_;
	public static ConsoleUtil Instance
	{
		get
		{
			if (instance_ == null) {
				instance_ = (ConsoleUtil)FindObjectOfType(typeof(ConsoleUtil));
				if (instance_ == null) {
					GameObject go = new GameObject("Console Util");
					instance_ = go.AddComponent<ConsoleUtil>();
					DontDestroyOnLoad(go);
				}
			}
			return instance_;
		}
	}
	#endregion

	private Dictionary<string, Sprite[]> spriteSheets = new Dictionary<string, Sprite[]>();

	private Sprite LookupSprite(string ssName, string name)
	{
		// Each sheet is loaded once; a path with no sprites still caches an empty array, so it is
		// not loaded again.
		if (!spriteSheets.ContainsKey(ssName)) {
			var sheet = Resources.LoadAll<Sprite>("Textures/Console/" + ssName);
			spriteSheets.Add(ssName, sheet);
		}
		return Helper.LookupSpriteByName(spriteSheets[ssName], name);
	}

	public Sprite GetSprite(string name)
	{
		return LookupSprite("Console01", name);
	}

	public Sprite GetLureIcon(int lureId)
	{
		// Ids are padded to at least two digits: lure 7 gives "lure-icon07", and lure 123 gives
		// "lure-icon123".
		return LookupSprite("Lure01", string.Format("lure-icon{0:D2}", lureId));
	}

	public Sprite GetSdLureImage(int lureId)
	{
		return LookupSprite("Lure01", string.Format("lure-sd{0:D2}", lureId));
	}

	public Sprite GetNamePlate(int lureId)
	{
		return LookupSprite("Lure01", string.Format("lure-name{0:D2}", lureId));
	}

	public Sprite GetMissionModeLureName(int lureId)
	{
		return LookupSprite("Lure01", string.Format("mission-name{0:D2}", lureId));
	}

	public Sprite GetFishImage(string fishType)
	{
		return LookupSprite("Fish01", "fish-" + fishType);
	}
}
