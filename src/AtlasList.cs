/*
 * Serializable record pairing an atlas number with its name.
 */
using UnityEngine;

[System.Serializable]
public class AtlasList{
    public int atlasID;
    public string atlasName;
}
