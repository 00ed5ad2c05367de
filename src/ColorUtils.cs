/*
 * Builds a Color from a string of three pipe-separated 0 to 255 channel values, such as
 * "255|128|0".
 */
using UnityEngine;

public static class ColorUtils {
    public static Color GetColorFromString (string colorString) {
        string[] colors = colorString.Split ('|');
        return new Color(float.Parse(colors[0]) / 255, float.Parse(colors[1]) / 255, float.Parse(colors[2]) / 255);
    }
}
