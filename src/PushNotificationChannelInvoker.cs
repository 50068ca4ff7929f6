/// <summary>
/// プッシュ通知のチャンネル登録 (未使用)
/// </summary>
public class PushNotificationChannelInvoker : CloudCodeInvoker
{
}
