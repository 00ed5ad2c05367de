/*
 * Variant of SelectingCharacter whose Initialize sets the atlas and the owned or _filter sprite
 * without touching the new flag.
 */
using UnityEngine;

public class GettingCharacter : SelectingCharacter {

    public override void Initialize(CharacterList item)
    {
        _item = item;
        UIAtlas atlas = Resources.Load<UIAtlas>(
            string.Format("CharacterSelect/Atlases/{0}", PersonalData.GetAtlasListFromId(item.atlasID).atlasName)
            );

        ownSprite.atlas = atlas;
        orgWidth = ownSprite.width;
        orgHeight = ownSprite.height;

        if (item.IsOwned()) {
            ownSprite.spriteName = string.Format("{0}", item.spriteName);
        } else {
            ownSprite.spriteName = string.Format("{0}_filter", item.spriteName);
        }
    }

    /// <summary>
    /// Base setup runs first, then the new flag is set to isNew whether or not the character was
    /// used.
    /// </summary>
    public void Initialize(CharacterList item, bool isNew)
    {
        Initialize(item);
        SwitchNewFlagObject(isNew);
    }

}
