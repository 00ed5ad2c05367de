/*
 * Grants debug rewards in development builds. Execute logs the key and argument, then routes the
 * key to one of two actions: granting every character in the common resource list, or adding free
 * pantama. It returns at once when Config.isDevelopment is false. Both actions change
 * PersonalData.playData in memory, and neither one saves.
 */
using UnityEngine;
using System;
using System.Linq;

public class DebugCommand : SingletonMonoBehaviour<DebugConsole>
{
    private static DebugCommand m_Instance;
    public static DebugCommand Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new DebugCommand();
            }
            return m_Instance;
        }
    }

    public enum DebugCommandKey
    {
        GET_ALL_CHARACTERS = 1,
        GET_PANDAMA = 2,
    }

    /// <summary>
    /// 実行コマンド
    /// </summary>
    public void Execute(DebugCommandKey key, string arg)
    {
        if (!Config.isDevelopment)
        {
            return;
        }

        Debug.Log(string.Format("Execute DebugCommand:{0} | {1}", key, arg));
        switch (key)
        {
            case DebugCommandKey.GET_ALL_CHARACTERS:
                this.GetAllCharacters(arg);
                break;
            case DebugCommandKey.GET_PANDAMA:
                this.GetPantama();
                break;
        }
    }

    private void GetAllCharacters(string arg)
    {
        // Walks the master character list and appends each id the player lacks, so running the
        // command twice adds no duplicates.
        PersonalData.commonResources.characterList.ForEach(find =>
        {
            if (!PersonalData.playData.myOwnCharacterList.Contains(find.id))
            {
                PersonalData.playData.myOwnCharacterList.Add(find.id);
            }
        });
    }

    private void GetPantama()
    {
        // Example: 30 free pantama becomes 1030, and paid pantama is left alone.
        PersonalData.playData.freePantama += 1000;
    }


}
