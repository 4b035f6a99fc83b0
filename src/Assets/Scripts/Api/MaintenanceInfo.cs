/*
 * Holds a maintenance notice's message and its start and end times as raw strings.
 * DeserializeResponse returns nothing and reads each key independently. A missing key becomes
 * string.Empty, while a null dictionary leaves all three fields null.
 */
using System.Collections.Generic;

using UnityEngine;

public class MaintenanceInfo
{
    protected string message;
    public string Message { get { return message; } }
    protected string startTime;
    public string StartTime { get { return startTime; } }
    protected string endTime;
    public string EndTime { get { return endTime; } }

    public MaintenanceInfo()
    {
    }
	
	public void DeserializeResponse(Dictionary<string, object> dic)
	{
        if (dic == null) return;

        JsonConverter.TryParseString(dic, "message", out message);
        JsonConverter.TryParseString(dic, "start_time", out startTime);
        JsonConverter.TryParseString(dic, "end_time", out endTime);
	}
}
