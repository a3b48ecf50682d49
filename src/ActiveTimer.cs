/*
 * Holds a date window parsed from a "start/end" string and reports whether the server time lies
 * strictly between the two dates.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

[System.Serializable]
public class ActiveTimer {
	public DateTime startTime;
	public DateTime endTime;
	
	public virtual void Init(string data)
	{
		string[] tempStr = Regex.Split(data, @"/", RegexOptions.IgnoreCase);
		// With fewer than two parts both dates keep their defaults, and any parts after the second
		// are ignored.
		if (tempStr.Length >= 2)
		{
			startTime = DateTime.ParseExact(tempStr[0], "yyyy-MM-dd", null);
			endTime = DateTime.ParseExact(tempStr[1], "yyyy-MM-dd", null);
		}
	}
	
	public virtual bool IsEnable()
	{
		bool result = (Timer.serverTime - startTime).TotalSeconds > 0;
		if (result)
		{
			result = (Timer.serverTime - endTime).TotalSeconds < 0;
		}
		return result;
	}
}
