/*
 * Base for API responses. It reads the common "result" and "error_cd" fields, maps them to enums
 * through NLEnumUtility, and formats them for the API debug log. Subclasses can override each of
 * these steps.
 */
using System.Collections.Generic;

/// <summary>
/// API共通レスポンスデータクラス
/// </summary>
public class APIResponse
{
    /// <summary>
    /// Starts as NG, which stays in place when "result" cannot be parsed.
    /// </summary>
    protected APIResultCode resultCode = APIResultCode.NG;
    public APIResultCode ResultCode { get { return resultCode; } }
    protected APIErrorCode errorCode = APIErrorCode.None;
    public APIErrorCode ErrorCode { get { return errorCode; } }

    public APIResponse()
    {
    }

    public virtual bool DeserializeResponse(Dictionary<string, object> dic)
    {
        if (dic == null) return false;

        bool isSuccess = true;
        int intResultCode;
        if (JsonConverter.TryParseInt(dic, "result", out intResultCode))
        {
            resultCode = NLEnumUtility.GetResultCode(intResultCode);
        }
        else
        {
            isSuccess = false;
        }

        string strErrorCode;
        // error_cd is optional and is read even when result failed. A missing key passes
        // string.Empty to GetErrorCode.
        JsonConverter.TryParseString(dic, "error_cd", out strErrorCode);
        errorCode = NLEnumUtility.GetErrorCode(strErrorCode);

        return isSuccess;
    }

    public virtual string OutputText()
    {
        // With default fields this yields "Respons:[result=NG,error_cd=None]".
        return string.Format(
            "Respons:[{0}={1},{2}={3}]",
            "result",
            System.Enum.GetName(typeof(APIResultCode), ResultCode),
            "error_cd",
            System.Enum.GetName(typeof(APIErrorCode), ErrorCode)
        );
    }

    public virtual void OutputDebug()
    {
        NLDebug.APILog(OutputText());
    }

    public virtual bool SetTestData()
    {
        return true;
    }
}
