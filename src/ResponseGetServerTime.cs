/*
 * Data shape for a server time response, holding the datetime as a string.
 */
using System;

[Serializable]
public class ResponseGetServerTime
{
	public string datetime;
}
