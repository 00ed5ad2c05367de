/*
 * Keeps a rolling on-screen log. log stores each message's text in a static list shared by every
 * instance, and OnGUI joins the whole list and draws it as white 10-point text over the full
 * screen on each GUI pass.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DebugConsole : SingletonMonoBehaviour<DebugConsole>
{
    static private List<string> logMsg = new List<string>();
    public void log(System.Object msg)
    {
        // A null msg throws here before anything is stored.
        logMsg.Add(msg.ToString());
        // Caps the list at 30 lines, so the 31st message pushes out the oldest.
        if (logMsg.Count > 30)
        {
            logMsg.RemoveAt(0);

        }
    }

    private void OnGUI()
    {
        var rect = new Rect(0, 0, Screen.width, Screen.height);

        GUIStyle style = new GUIStyle();
        style.fontSize = 10;                              //フォントサイズ
        style.fontStyle = FontStyle.Normal;               //フォントスタイル
        style.normal.textColor = Color.white;                   //フォントカラー

        string msg = string.Empty;
        foreach (var line in logMsg)
        {
            msg += line + Environment.NewLine;
        }

        GUI.Label(rect, msg, style);
    }
}
