/*
 * Returns the text produced by the given ISwitchText's Create method.
 */
using UnityEngine;

public class TextCreater {
	
    public static string TextCreate (ISwitchText iSwitchText) {
        return iSwitchText.Create ();
    }
}
