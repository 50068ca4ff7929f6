// 送信前の釣果。送信が済むまで端末に残す
public class FishingResultSaving
{
	/// <summary>
	/// Plain fields with no checks; until set, lureId and coin are 0 and isSucceeded false.
	/// </summary>
	public string conditionId;
	public bool isSucceeded;
	public int lureId;
	public int coin;
}
