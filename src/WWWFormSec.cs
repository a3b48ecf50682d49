using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// A form whose fields are signed: CRC32Encrypt adds a "crc" field holding the CRC32 (IEEE) of
/// every field added so far, written as "name=value" pairs joined by '&amp;' in the order added,
/// as eight lower-case hex digits. myForm is the form that is sent.
/// </summary>
[Serializable]
public class WWWFormSec
{
	public WWWForm myForm = new WWWForm();
	public List<string> fieldNames = new List<string>();
	public List<string> fieldValues = new List<string>();

	public virtual void AddField (string fieldName, string value) {
		fieldNames.Add(fieldName);
		fieldValues.Add(value);
		myForm.AddField(fieldName, value);
	}

	public virtual void CRC32Encrypt () {
		StringBuilder sb = new StringBuilder();
		for(int i = 0; i < fieldNames.Count; i++) {
			if(i > 0) sb.Append('&');
			sb.Append(fieldNames[i]).Append('=').Append(fieldValues[i]);
		}
		byte[] bytes = Encoding.UTF8.GetBytes(sb.ToString());
		uint crc = 0xFFFFFFFFu;
		foreach(byte b in bytes) {
			crc ^= b;
			for(int k = 0; k < 8; k++)
				crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
		}
		crc ^= 0xFFFFFFFFu;
		myForm.AddField("crc", crc.ToString("x8"));
	}
}
