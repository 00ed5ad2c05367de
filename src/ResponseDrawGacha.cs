/*
 * Data shape for a gacha draw response: the drawn character ID and a failed code.
 */
using System;

[Serializable]
public class ResponseDrawGacha
{
	public int character_id;
	public int failed;
}
