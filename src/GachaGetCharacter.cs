/*
 * Shows a character won from the gacha as a main sprite and a shadow sprite on two separate child
 * objects, both using the atlas named by the character's record. The main sprite uses the plain
 * name when owned and the _filter variant otherwise, while the shadow always uses _filter.
 * Initialize replaces the base version without calling it, so no new-flag logic runs here.
 * orgWidth and orgHeight are taken before the sprite name changes, so they hold the prefab's size
 * for ZoomOut to restore.
 */
using UnityEngine;

public class GachaGetCharacter : GettingCharacter {
    public GameObject characterObj;
    public GameObject characterObjShadow;

    protected UISprite _ownShadowSprite;
    protected UISprite ownShadowSprite {
        get {
            if (_ownShadowSprite == null) {
                _ownShadowSprite = characterObjShadow.GetComponent<UISprite>();
            }
            return _ownShadowSprite;
        }
    }

    /// <summary>
    /// Overrides the base lookup so ownSprite reads characterObj instead of this object.
    /// </summary>
    protected override UISprite ownSprite {
        get {
            if (_ownSprite == null) {
                _ownSprite = characterObj.GetComponent<UISprite>();
            }
            return _ownSprite;
        }
    }

    public override void Initialize(CharacterList item)
    {
        Debug.Log("==============================");
        Debug.Log("GachaGetCharacter Initialize");

        _item = item;
        UIAtlas atlas = Resources.Load<UIAtlas>(
            string.Format("CharacterSelect/Atlases/{0}", PersonalData.GetAtlasListFromId(item.atlasID).atlasName)
            );

        ownSprite.atlas = atlas;
        ownShadowSprite.atlas = atlas;
        orgWidth = ownSprite.width;
        orgHeight = ownSprite.height;

        if (item.IsOwned()) {
            ownSprite.spriteName = string.Format("{0}", item.spriteName);
        } else {
            ownSprite.spriteName = string.Format("{0}_filter", item.spriteName);
        }

        ownShadowSprite.spriteName = string.Format("{0}_filter", item.spriteName);
    }
}
