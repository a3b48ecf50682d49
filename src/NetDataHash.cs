using System;
using System.Collections;

/// <summary>
/// What NetDatatransformer.SendData hands back: whether the reply was accepted, the parsed reply,
/// its raw text and the parse error if one happened.
/// </summary>
[Serializable]
public class NetDataHash
{
	public bool isValid;
	public Hashtable hash;
	public string rawData;
	public string error;
}
