/*
 * Calls a Parse Cloud Code function and sorts the reply into success, retry or failure. Prepare
 * stores the function name and arguments and must run before StartConnection. StartConnection's
 * continuation sends a faulted task to OnConnectionFailed and any other task to
 * OnConnectionSucceeded. Replies whose code is not accepted are retried through WaitForRetry, and
 * once retries run out the reply is wrapped in a CloudCodeException for cbOnFailed. Transport
 * faults are wrapped as ParseExceptions instead.
 */
using UnityEngine;
using UnityEngine.UI;
using Parse;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using System.Linq;

/// <summary>
/// CloudCodeの戻り値<br />
/// ネットワーク面の取得エラーで、アプリケーション層のエラーとは異なる
/// </summary>
public class CloudCodeException
{
	// サーバ側で応答仕様を満たした場合の戻り値 (Task.IsFaulted == false)
	private IDictionary<string, object> errorResponse_;

	// サーバ側の応答仕様が満たされなかった場合に生成される例外情報
	private List<ParseException> parseExceptions_;

	// インスタンスの作成はプライベート化する
	CloudCodeException() {}

	/// <summary>
	/// Wraps an application-level error reply; parseExceptions stays null.
	/// </summary>
	public static CloudCodeException CreateWithParseErrorResponse()
	{
		return new CloudCodeException
		{
			errorResponse_ = new Dictionary<string, object>()
		};
	}

	/// <summary>
	/// Wraps transport exceptions; errorResponse stays null.
	/// </summary>
	public static CloudCodeException CreateWithParseException()
	{
		return new CloudCodeException
		{
			parseExceptions_ = new List<ParseException>()
		};
	}

	public IDictionary<string, object> errorResponse
	{
		get {
			return errorResponse_;
		}
	}

	public List<ParseException> parseExceptions
	{
		get {
			return parseExceptions_;
		}
	}
}

/// <summary>
/// CloudCodeを処理するクラスのスーパークラス
/// </summary>
public class CloudCodeInvoker : MonoBehaviour
{
	private long retryCount_;
	public long retryCount
	{
		get {
			return retryCount_;
		}
	}

	private bool succeeded_;
	public bool succeeded
	{
		get {
			return succeeded_;
		}
	}

	/// <summary>
	/// Allows up to 10 retries, so a call is attempted at most 11 times.
	/// </summary>
	private long retryLimit_ = 10;

	public delegate void CloudCodeTaskCallback(IDictionary<string, object> result);
	public CloudCodeTaskCallback cb { get; set; }
	public void SetCallback(CloudCodeTaskCallback cb)
	{
		this.cb = cb;
	}
	public delegate void CloudCodeTaskFailed(CloudCodeException exceptions);
	public CloudCodeTaskFailed cbOnFailed { get; set; }
	public void SetCallbackOnFailed(CloudCodeTaskFailed cb)
	{
		this.cbOnFailed = cb;
	}

	public string invokerId { get; set;}

  /// <summary>
  /// Not read by this class; the calls use the arguments passed to Prepare.
  /// </summary>
  public IDictionary<string, object> args = new Dictionary<string, object>();
  
	private string cloudCodeName_;
	private IDictionary<string, object> args_;
	/// <summary>
	/// Resets the retry counter and returns this so StartConnection can be chained.
	/// </summary>
	public virtual CloudCodeInvoker Prepare(string cloudCodeName, IDictionary<string, object> args)
	{
		retryCount_ = 0;
		cloudCodeName_ = cloudCodeName;
		args_ = args;
		return this;
	}
	
	public virtual void StartConnection()
	{
		succeeded_ = false;
		ParseCloud.CallFunctionAsync<System.Collections.Generic.IDictionary<string,object>>(cloudCodeName_, args_).ContinueWith(t =>
		{
			// パースへのアクセス失敗時の検証を行って取得できるデータだったら成功時のハンドラへ、失敗ならリトライやエラー処理を行う
			bool successfulConnection = true;
	        // responseCode is fixed at -1, so every faulted task falls to the default branch and
	        // goes to OnConnectionFailed.
	        if (t.IsFaulted) {
	        	long responseCode = -1;
	        	switch (responseCode) {
	        		case 2005:
	        		case 2006:
	        		case 2007:
	        		case 2099:
	        		case 3005:
	        			break;
	        		default:
	        			successfulConnection = false;
	        			break;
	        	}
			}

			if (successfulConnection) {
				OnConnectionSucceeded(t);
			} else {
				OnConnectionFailed(t);
			}
		});
	}

	/// <summary>
	/// A reply counts as good only if it is non-null, has a code entry, and that code is 200, 901,
	/// 1006 or 911 to 913. All of these are handed to cb, so cb must inspect the code itself. Codes
	/// such as 2005 or 3005, any other code, or a missing code lead to a retry.
	/// </summary>
	public virtual void OnConnectionSucceeded(Task<System.Collections.Generic.IDictionary<string,object>> t) {
		// 戻り値を取得(成功時は200)
		long resultCode = 0;
		var result = t.Result;
		bool successfulGetResult = (result != null);
		if (successfulGetResult) {
			foreach(var key in result.Keys) {
				print(key);
			}
			successfulGetResult = result.ContainsKey("code");
		}
		if (successfulGetResult) {
			// The unboxing cast needs the code to be stored as a long.
			resultCode = (long)result["code"];

        	switch (resultCode) {
        		// 200 => 通常時
        		// 901 => 「不正な操作が行われました」(マスターバージョン不一致)
        		// 1006 => 「お客様のバンはBANされています」
			    case 200L:
			    case 901L:
			    case 1006L:
			    
				// Android
				// 911 => 「接続エラー(通信環境が不安定です)」(オフライン?)
				// 912 => 「接続エラー(通信環境が不安定です)」(オフライン?)
				// 913 => 「Androidバージョンを更新してください」(Android OSが古い)				
			    case 911L:
			    case 912L:
			    case 913L:

			    successfulGetResult = true;
			    break;
			    case 2005L:
			    case 2006L:
			    case 2007L:
			    case 2099L:	// UTC時間不明

			    successfulGetResult = false;
			    break;
			    case 3005L:	// ヴィーナスマーケット時間外
			    successfulGetResult = false;
			    break;

	        	// 正常値以外の場合は規定回数の通信を試みる
			    default:
			        successfulGetResult = false;
			    break;
			}
		} else {
	        	// 正常値以外の場合は規定回数の通信を試みる
			    successfulGetResult = false;
		}

		if (successfulGetResult) {
			// 正常処理
			succeeded_ = true;
			if (cb != null) {
				cb(result);
			}
		} else {
			print("Retry");

			// retryCount_ is raised inside WaitForRetry, so with the limit of 10 it is the tenth
			// retry's bad reply that goes to cbOnFailed.
			if(retryCount_ < retryLimit_)

			{
				StartCoroutine("WaitForRetry");
			}
			else {
				// Copies every key of the last reply, if there is one, into the exception's
				// errorResponse.
				var exceptions = CloudCodeException.CreateWithParseErrorResponse();
				if (result != null) {
					foreach (var key in result.Keys) {
						exceptions.errorResponse.Add(key, result[key]);
					}
				}
				if (cbOnFailed != null) {
					cbOnFailed(exceptions);
				}
			}
		}
	}

	int CheckResponseCode(Task<System.Collections.Generic.IDictionary<string, object>> t)
	{
		List<ParseException> pe = new List<ParseException>();
        foreach (var e in t.Exception.InnerExceptions) {
        	pe.Add(e as ParseException);
        }
				
		// エラーコードが正しくない場合は-1を入れる
		int responseCode = -1;
                // それ以外の場合はParseが発行したエラーをハンドルする
                if (pe.Count > 0) {
                    // パースからのエラーメッセージをJSON形式に変換する
                    var errorMessage = LitJson.JsonMapper.ToObject(pe[0].Message);
					                    
                    // JSONにcode項目がないエラーは失敗扱いとしてリトライ処理に移行
                    if (errorMessage.Keys.Contains("code")) {
                        responseCode = (int)errorMessage["code"];
                    }
                }
        return responseCode;
    }
	        
	/// <summary>
	/// サーバへの通信失敗時の動作
	/// </summary>
	/// <param name="t">Task.</param>
	public virtual void OnConnectionFailed(Task<System.Collections.Generic.IDictionary<string, object>> t)
	{
		// Only ParseException inner exceptions are kept and other exception types are dropped.
		// Without cbOnFailed the messages are only printed.
		var exceptions = CloudCodeException.CreateWithParseException();
        foreach (var e in t.Exception.InnerExceptions.OfType<ParseException>()) {
        	exceptions.parseExceptions.Add(e);
        }

		if (cbOnFailed != null) {
      		cbOnFailed(exceptions);
		} else {
			foreach (var pe in exceptions.parseExceptions) {
			    print("[OnConnectionFailed] " + pe.Message);
			}
  		}
	}

	/// <summary>
	/// Counts the retry before waiting a random 0.9 to 1.9 seconds, then calls StartConnection
	/// again with the stored name and arguments; StartConnection also resets succeeded_.
	/// </summary>
	protected IEnumerator WaitForRetry()
	{
    	retryCount_++;
		var wait = UnityEngine.Random.Range(0.9f, 1.9f);
       	yield return new WaitForSeconds(wait);
		StartConnection();
    }
}
