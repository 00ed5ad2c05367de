/*
 * Uuid returns Unity's SystemInfo.deviceUniqueIdentifier, and DeleteUuid has an empty body.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class UniqueIdintifierPlugin
{
	/// <summary>
	/// Entry point declared in a native library named UniqueIdentifierPlugin.
	/// </summary>
	[DllImport("UniqueIdentifierPlugin")]
	static extern private string _uuid();

	[DllImport("UniqueIdentifierPlugin")]
	static extern private void _deleteUuid();

	public UniqueIdintifierPlugin ()
	{
	}

    public static string Uuid()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

	public static void DeleteUuid(){

	}
}
