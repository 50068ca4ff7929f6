/*
 * Maps experience totals to levels using experience tables stored as FlatBuffers data.
 * LureExpHelperFunc does the table lookups on any ByteBuffer whose root is a LureSkillExpList.
 * LureExpUtil is a scene singleton that loads the level and skill master files on first use,
 * caches their bytes, and wraps the cached array in a new ByteBuffer on each call. The level
 * methods read the level file and the skill methods read the skill file, and both files are parsed
 * with the same LureSkillExpList schema.
 */
using UnityEngine;
using net.dallelin.luregirlsconverter.model;

public class LureExpHelperFunc {
    /// <summary>
    /// Scans from the last entry backwards and returns the level of the first entry whose threshold
    /// exp reaches. For a table with ascending thresholds, this is the highest level reached.
    /// Example: thresholds 0, 100 and 250 for levels 1, 2 and 3 with exp 180 give level 2. When no
    /// entry matches, the result is 1.
    /// </summary>
    public static int CurrentLevel(FlatBuffers.ByteBuffer fbb, int exp) {
        var docs = LureSkillExpList.GetRootAsLureSkillExpList(fbb);
        for (int i = docs.DocumentsLength - 1; i >= 0; --i) {
            var item = docs.GetDocuments(i);
            if (exp >= item.SkillExp) {
                return item.SkillLevel;
            }
        }
        return 1 /* default lowest level*/;
    }
    
    /// <summary>
    /// Linear search for the entry of this level, returning its threshold, or 0 when the level is
    /// not in the table.
    /// </summary>
    public static int StartExpAtCurrentLevel(FlatBuffers.ByteBuffer fbb, int currentLevel) {
        var docs = LureSkillExpList.GetRootAsLureSkillExpList(fbb);
        for (int i = 0, n = docs.DocumentsLength; i < n; ++i) {
            var item = docs.GetDocuments(i);
            if (item.SkillLevel == currentLevel) {
                return item.SkillExp;
            }
        }
        return 0;
    }
    
    /// <summary>
    /// Returns the threshold of level currentLevel + 1. When that level is not in the table, as at
    /// the top level, it falls back to the last entry's threshold.
    /// </summary>
    public static int RequiredExpToNextLevel(FlatBuffers.ByteBuffer fbb, int currentLevel) {
        int targetLev = currentLevel + 1;
        var docs = LureSkillExpList.GetRootAsLureSkillExpList(fbb);
        for (int i = 0, n = docs.DocumentsLength; i < n; ++i) {
            var item = docs.GetDocuments(i);
            if (item.SkillLevel == targetLev) {
                return item.SkillExp;
            }
        }
        return docs.GetDocuments(docs.DocumentsLength-1).SkillExp;
    }
}

public class LureExpUtil : MonoBehaviour {
    /// <summary>
    /// Cached singleton, found by searching the scene on first access.
    /// </summary>
    protected static LureExpUtil instance_;
    /// <summary>
    /// Raw master bytes, each array loaded once and then reused by every later call.
    /// </summary>
    private byte[] levelExpBytes;
    private byte[] skillExpBytes;

    public static LureExpUtil Instance {
        get {
            if (instance_ == null) {
                // If no instance exists, an error is logged and null is returned; instance_ stays
                // null, so the search runs again on the next access.
                instance_ = FindObjectOfType (typeof(LureExpUtil)) as LureExpUtil;
                if (instance_ == null) {
                    Debug.LogError ("LureExpHelper Not Found.");
                }
            }
            return instance_;
        }
    }

    private byte[] LoadLevelExpMasters () {
        levelExpBytes = levelExpBytes ?? Helper.LoadMasterDataAsByteArray ("MasterDatas/LureLevelExpSerialized.bytes");
        return levelExpBytes;
    }

    private byte[] LoadSkillExpMasters () {
        skillExpBytes = skillExpBytes ?? Helper.LoadMasterDataAsByteArray ("MasterDatas/LureSkillExpSerialized.bytes");
        return skillExpBytes;
    }

    public int CurrentLevel(int exp) {
        var fbb = new FlatBuffers.ByteBuffer(LoadLevelExpMasters());
        return LureExpHelperFunc.CurrentLevel(fbb, exp);
    }
    
    public int StartExpAtCurrentLevel(int currentLevel) {
        var fbb = new FlatBuffers.ByteBuffer(LoadLevelExpMasters());
        return LureExpHelperFunc.StartExpAtCurrentLevel(fbb, currentLevel);
    }
    
    public int RequiredExpToNextLevel(int currentLevel) {
        var fbb = new FlatBuffers.ByteBuffer(LoadLevelExpMasters());
        return LureExpHelperFunc.RequiredExpToNextLevel(fbb, currentLevel);
    }

    /// <summary>
    /// True only when exp equals some skill threshold exactly. Example: with a threshold of 100,
    /// exp 100 gives true and exp 101 gives false.
    /// </summary>
    public bool JustImproved (int exp) {
        var fbb = new FlatBuffers.ByteBuffer(LoadSkillExpMasters());
        var docs = LureSkillExpList.GetRootAsLureSkillExpList(fbb);
        for (int i = 0, n = docs.DocumentsLength; i < n; ++i) {
            var item = docs.GetDocuments(i);
            if (item.SkillExp == exp) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The same lookups as the level methods, but run against the skill table.
    /// </summary>
    public int CurrentSkillLevel(int exp) {
        var fbb = new FlatBuffers.ByteBuffer(LoadSkillExpMasters());
        return LureExpHelperFunc.CurrentLevel(fbb, exp);
    }

    public int StartExpAtCurrentSkillLevel(int currentLevel) {
        var fbb = new FlatBuffers.ByteBuffer(LoadSkillExpMasters());
        return LureExpHelperFunc.StartExpAtCurrentLevel(fbb, currentLevel);
    }

    public int RequiredExpToNextSkillLevel(int currentLevel) {
        var fbb = new FlatBuffers.ByteBuffer(LoadSkillExpMasters());
        return LureExpHelperFunc.RequiredExpToNextLevel(fbb, currentLevel);
    }
}
