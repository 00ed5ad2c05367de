/*
 * Serializable stage row with its star borders and prefab and background names.
 */
using UnityEngine;

[System.Serializable]
public class StageList {

    public int id;
    public int no;
    public string name;
    public string prefabName;

    //3つ星のボーダーの数
    public int star3Border;
    //2つ星のボーダーの数
    public int star2Border;

    public string backGround;

}
