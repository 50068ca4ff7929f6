/*
 * Sums a run's coins, scaling each award by a percentage chosen from the current lure's skill
 * level; named actions are priced from a FlatBuffers table loaded in Start.
 */
using UnityEngine;
using net.dallelin.luregirlsconverter.model;
using FlatBuffers;

public class CoinContainer : MonoBehaviour
{
	int coin_;
	public int[] multiplyingFactor;

	public int coin {
		get{ return coin_; }
	}

	private byte[] bytes;

	void Start ()
	{
		coin_ = 0;

		bytes = Helper.LoadMasterDataAsByteArray ("MasterDatas/SpecialActionCoinSerialized.bytes");
	}

	public void AddCoin (int quantity)
	{
		coin_ += MultiplyBySkillLevelBonus (quantity);
		PrintQuantity ();
	}

	public void AddCoinByAction (string action)
	{
		// "Cut:03" becomes "cut03" to match the table's Action keys; only the first match is
		// added, and an unmatched action adds nothing.
		action = action.Replace ("Cut:", "cut");

		ByteBuffer bb = new ByteBuffer (bytes);
		SpecialActionCoinList sacList = SpecialActionCoinList.GetRootAsSpecialActionCoinList (bb);

		for (int i = 0; i < sacList.DocumentsLength; i++) {
			SpecialActionCoin sac = sacList.GetDocuments (i);
			if (action.Equals (sac.Action)) {
				print ("AddCoinByAction:" + action + ":" + sac.Coin + "枚");
				coin_ += MultiplyBySkillLevelBonus (sac.Coin);
				break;
			}
		}
		PrintQuantity ();
	}

	int MultiplyBySkillLevelBonus (int value)
	{
		if (multiplyingFactor.Length > 0) {
			PlayRecord pr = PlayRecord.Instance;
			PlayerLure lure = Helper.LookupLure (pr.lures, pr.playerProf.lureId);
			// Factors are percentages for skill levels 1..Length, clamped at both ends; with
			// {100,110,120} and level 5, index 2 gives 120%, so 7 coins become (int)(8.4+0.5)=8.
			int index = Mathf.Clamp (lure.skillLevel, 1, multiplyingFactor.Length) - 1;
			return (int)(value * multiplyingFactor [index] * 0.01F + 0.5F);
		} else {
			return value;
		}
	}

	void PrintQuantity ()
	{
	}
}
