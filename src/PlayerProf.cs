// サーバーの "player"
public class PlayerProf
{
	/// <summary>
	/// lureId is the lure whose flavor voices FlavorListView lists.
	/// </summary>
	public int lureId;
	public string nickname;
	public int level;
	public int exp;
	public int prevExp;
	public int nextExp;
	public int coin;
	public int tickets;
	public int energies;
	public int castCount;
}

public class PlayerLure
{
	public int lureId;
	public int level;
	public int exp;
	public int skillLevel;
	public int skillExp;
}

public class PlayerMail
{
	/// <summary>
	/// MailUtil finds mails by an exact match on objectId.
	/// </summary>
	public string objectId;
	public bool used;
	public string itemId;
	public string body;
}
