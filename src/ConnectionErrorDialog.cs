/*
 * Turns an error JSON with an integer code into an AlertBox message. Codes 901, 920, 1006 and 1104
 * show the server's text, and 911 to 913 also get a store button and the extra button. Code 503 or
 * any other code shows a fixed connection message.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;

public class ConnectionErrorDialog : MonoBehaviour
{
	public AlertBox dialog;

	public void ShowDialog(string jsonText)
	{
		var label = string.Empty;
		var message = string.Empty;
		var extra = false;

		var errorResponse = JsonMapper.ToObject(jsonText);
		var responseCode = (int)errorResponse["code"];

    	switch (responseCode) {
    		// Parse.ParseExceptionでエラー落ちした場合
    		case 901:
    			// 不正な操作　例)外部はマスタデータを読んではいけない
    			message = ((string)errorResponse["error"]).Replace("\\n", "\n");
    			break;
    		case 920:
    			// お客様のデバイスは不変な値ですがサポートしていません
    			message = ((string)errorResponse["message"]).Replace("\\n", "\n");
    			break;
    		case 1006:
    			// バン
    			message = ((string)errorResponse["message"]).Replace("\\n", "\n");
    			break;
    		case 1104:
    			// 年齢制限
    			message = ((string)errorResponse["message"]).Replace("\\n", "\n");
    			break;
    		
    		// CloudCodeInvokeでエラー落ちした場合
    		case 911:
    		case 912:
    		case 913:
			    // 接続エラー
			    // 接続遮断
			    // Androidバージョン
    			label = "GooglePlay";
    			message = ((string)errorResponse["message"]).Replace("\\n", "\n");
				extra = true;
				break;
    		case 503:
    		// Service Unavailable　通信エラー
			message = "サーバーとの接続を\n確認できませんでした\n\nしばらく時間をあけてから\n再度アクセスしてください";
			break;
			
			// 主に想定外にHandleError落ちした場合
    		default:
			    // 接続エラー(それ以外のエラーは接続不良にする。通信状態のせいと思わせる)
			    message = "サーバーとの接続を\n確認できませんでした\n\nしばらく時間をあけてから\n再度アクセスしてください";
			    break;
		}

		// Appends the code on its own line, so for code 1006 the message ends with (1006).
		message = string.Format("{0}\n({1})", message, responseCode);
		ActivateMessageBox(message, label, extra);
	}

	private void ActivateMessageBox(string message, string label, bool extraButton = false)
	{
		// Show runs before SetMessage, and an empty label makes AlertBox use its default title
		// button.
		if (dialog != null) {
			dialog.Show();
			dialog.SetMessage(message, label);
			if (extraButton) {
				dialog.ActivateExtraButton();
			}
		}
	}
}
