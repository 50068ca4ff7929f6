/// <summary>
/// A plain pair of a numeric id and body text, listed in SigninResult.
/// </summary>
public class ServiceInformation
{
	public int uid;
	public string body;
}
