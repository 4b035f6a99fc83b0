/*
 * Holds the outcome of one network call: the raw text, the parsed JSON dictionary, a typed T built
 * from it, a transport-level error code and the API error code copied from the parsed result.
 * Callers record a transport failure with SetErrorCode, or pass the body to SetResponseJson, which
 * parses it with MiniJSON, asks a fresh T to deserialize itself and flags non-success results.
 * SetTestData fills T from its own test data instead. The Is* properties then sort the stored
 * codes into retryable and fatal groups.
 */
using UnityEngine;
using MiniJSON;
using System.Collections.Generic;

/// <summary>
/// ネットワークの結果を受け取るクラス
/// </summary>
public class NLResponse<T> where T:APIResponse, new() {
	/// <summary>レスポンスデータ</summary>
	protected string response;
	/// <summary>Json化したレスポンスデータ</summary>
	protected Dictionary<string, object> responseJson;
	/// <summary>レスポンスの内容</summary>
	protected T data;
	/// <summary>エラーコード</summary>
	protected NLHTTPError errorCode = NLHTTPError.None;
	/// <summary>レスポンスの中にあるエラーコード</summary>
	protected APIErrorCode responseErrorCode = APIErrorCode.None;

	//----------------------------------------------------------
	//	プロパティ
	//----------------------------------------------------------

	/// <summary>エラーコード</summary>
	public NLHTTPError ErrorCode {
		get { return errorCode; }
	}	

	/// <summary>レスポンスの中にあるエラーコード</summary>
	public APIErrorCode ResponseErrorCode {
		get { return responseErrorCode; }
	}	
		
	/// <summary>レスポンスデータのオリジナル</summary>
	public string Response { get { return response; } }
	/// <summary>JSON化されたレスポンスデータ</summary>
	public Dictionary<string, object> ResponseJson { get { return responseJson; } }
	/// <summary>指定したクラスでJSON化されたレスポンスデータ</summary>
	public T Data { get { return data; } }
	// エラーあり
	public bool IsError { get { return ErrorCode != NLHTTPError.None; } }
	// リトライすべきエラー
	public bool IsRetryError { get { 
			// None of these codes appear in IsFatalHttpError, so a response is never both
			// retryable and fatal at the HTTP level; ResultError is in neither list and is judged
			// only through ResponseErrorCode.
			return 	ErrorCode == NLHTTPError.Undefined || 
					ErrorCode == NLHTTPError.Request ||
					ErrorCode == NLHTTPError.Timeout;
		} 
	}
	
	// 処理続行不能なHTTP致命的エラー
	public bool IsFatalHttpError {
		get { return ErrorCode == NLHTTPError.Deserialize || 
					 ErrorCode == NLHTTPError.NullResponse ||
					 ErrorCode == NLHTTPError.DataParseError;
		} 
	}

	// APIの致命的なエラー
	public bool IsFatalAPIError {
		get { return ResponseErrorCode == APIErrorCode.UnExpected ||
					ResponseErrorCode == APIErrorCode.DB ||
					 ResponseErrorCode == APIErrorCode.Parameter ||
					 ResponseErrorCode == APIErrorCode.Hash ||
					 ResponseErrorCode == APIErrorCode.Login ||
					 ResponseErrorCode == APIErrorCode.PHPError||
					 ResponseErrorCode == APIErrorCode.ServiceEnd ||
					 ResponseErrorCode == APIErrorCode.Maintenance ||
					 ResponseErrorCode == APIErrorCode.Account || 
				     ResponseErrorCode == APIErrorCode.Inconsistent;
		}
	}

	// 処理続行不能なエラー
	public bool IsFatalError {
		// A ResultError whose API code is outside the fatal list makes IsError true while this
		// stays false.
		get { return IsFatalHttpError || IsFatalAPIError; }
	}

	//----------------------------------------------------------
	//	コンストラクタ
	//----------------------------------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NLResponse() {
	}

	/// <summary>
	/// エラーコードの設定
	/// </summary>
	public void SetErrorCode(NLHTTPError error) {
		errorCode = error;
	}

	/// <summary>
	/// レスポンスを文字列で設定
	/// </summary>
	public void SetResponse(string text) {
		response = text;
		responseJson = null;
		data = null;
		// Only stores the text and never parses it, so ResponseJson and Data stay null afterwards.
		if (string.IsNullOrEmpty(text)) {
			errorCode = NLHTTPError.NullResponse;
			return;
		}
	}

	/// <summary>
	/// レスポンスを文字列で設定してJSONに変換
	/// </summary>
	public void SetResponseJson(string text) {
		response = text;
		responseJson = null;
		if (string.IsNullOrEmpty(text)) {
			errorCode = NLHTTPError.NullResponse;
			return;
		}  
		// The "as" cast also yields null for valid JSON whose top level is an array or scalar, so
		// only an object gets past here.
		responseJson = Json.Deserialize(response) as Dictionary<string, object>;
		if (responseJson == null) {
			errorCode = NLHTTPError.Deserialize;
			return;
		}

		// APIModel化
		T obj = new T();
		if(obj.DeserializeResponse(responseJson))
		{
			data = obj;

			// Data is kept even on a non-success result, so callers can read it alongside the
			// ResultError.
			if (data.ResultCode != APIResultCode.Success) {
				errorCode = NLHTTPError.ResultError;
				responseErrorCode = data.ErrorCode;
			}
		}
		else
		{
			errorCode = NLHTTPError.DataParseError;
		}
	}
	

	/// <summary>
	/// テスト用のデータ設定
	/// </summary>
	public void SetTestData() {
		// Clears any earlier transport error, but responseErrorCode keeps its previous value.
		errorCode = NLHTTPError.None;

		T obj = new T();
		if(obj.SetTestData())
		{
			data = obj;
			if (data.ResultCode != APIResultCode.Success)
			{
				errorCode = NLHTTPError.ResultError;
				responseErrorCode = data.ErrorCode;
			}
			// Runs only after the test data was accepted.
			obj.OutputDebug();
		}
		else
		{
			errorCode = NLHTTPError.DataParseError;
		}
	}
}
