/*
 * Serializable row describing one character, with ownership and in-use checks against the player's
 * saved id lists.
 */
using UnityEngine;
[System.Serializable]
public class CharacterList : IOwnableItem
{
    public int id;
    public int sortId;  //キャラの並び順
    public string characterNamekey;
    public string characterName;
    public string description;   //説明
    public string condition;     //獲得条件
    public string animatorName;
    public int atlasID;
    public string spriteName;
    public int price;
    public bool isOwnInitialState;
    public bool releasedFlag;
    public string petitSe;
    public string maruSe;
    public string nobiSe;
    public string nobiBodyImage;
    public string nobiChestImage;   //胸から上の装飾を表すパスを記述する
    public string nobiBodyLineImage;    //全体のライン画像を表すパスを記述する
    /// <summary>
    /// Stays zero when the serialized data omits it.
    /// </summary>
    public float bounceRequireForceRate = 0.0f; //はね返すのに必要な力の割合
    public float bounceSizeRate; //見た目の大きさと、弾性体の大きさの割合

    /// <summary>
    /// Looks the id up in the saved owned-character list, so the answer reflects the current save
    /// data on every call.
    /// </summary>
    public bool IsOwned()
    {
        return PersonalData.playData.myOwnCharacterList.Contains(id);
    }      

    public bool IsUsed {
        get{
            // Checks the id against a separate in-use list, independent of the owned list.
            return PersonalData.playData.myOwnUsedCaharacterList.Contains(id);
        }
    }
    public bool Get()
    {
        return false;
    }
}
