/*
 * Represents one character in the select list: it holds the CharacterList record, its sortID and
 * the UISprite that shows it. Initialize loads the atlas named by the record, remembers the
 * sprite's starting size, and picks the plain sprite for owned characters or the _filter variant
 * otherwise, raising the new flag for owned but unused ones. ZoomIn snaps the sprite to its
 * pixel-perfect size and starts the bounce; ZoomOut restores the remembered size and pauses it.
 * Initialize does not set sortID, which must come from SetSortId.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SelectingCharacter : BaseCharacterAnimation {
    public GameObject newFlagObj;

    protected CharacterList _item;
    public CharacterList characterInfo { get { return _item; } }

    protected UISprite _ownSprite;
    protected virtual UISprite ownSprite {
        get {
            if (_ownSprite == null) {
                _ownSprite = GetComponent<UISprite>();
            }
            return _ownSprite;
        }
    }

    protected int orgWidth { get; set; }
    protected int orgHeight { get; set; }

    /// <summary>
    /// Guards ZoomIn so repeated calls while centered do not redo the resize and tween.
    /// </summary>
    protected bool b_zoomIn = false;

    protected int _sortID;
    public int sortID { get { return _sortID; } }
    /// <summary>
    /// Needs Initialize first, since characterInfo is null until then.
    /// </summary>
    public bool isOwned { get { return characterInfo.IsOwned(); } }

	// Use this for initialization
	void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	}

    public void SetSortId(int id)
    {
        _sortID = id;
    }

    public virtual void Initialize(CharacterList item)
    {
        _item = item;
        UIAtlas atlas = Resources.Load<UIAtlas>(
            string.Format("CharacterSelect/Atlases/{0}", PersonalData.GetAtlasListFromId(item.atlasID).atlasName)
            );
        
        ownSprite.atlas = atlas;
        // The size is taken before the sprite name changes, so ZoomOut restores the prefab's size,
        // not the pixel-perfect one.
        orgWidth = ownSprite.width;
        orgHeight = ownSprite.height;
        
        if (item.IsOwned()) {
            ownSprite.spriteName = string.Format("{0}", item.spriteName);
            if (!item.IsUsed) {
                SwitchNewFlagObject(true);
            }
        } else {
            ownSprite.spriteName = string.Format("{0}_filter", item.spriteName);
        }
    }

    protected void SwitchNewFlagObject(bool isActive)
    {
        newFlagObj.SetActive(isActive);
    }

    public void ZoomIn()
    {
		if (b_zoomIn) {
			return;
		}
		
        ownSprite.MakePixelPerfect();
        
        SetAnimation(BaseCharacterAnimation.AnimationType.Bound);
        
        Debug.Log("ZoomIn");
        b_zoomIn = true;
        
    }

    /// <summary>
    /// ZoomOut has no guard, so it resets the size and pauses the tween on every call.
    /// </summary>
    public void ZoomOut()
    {
        Debug.Log("ZoomOut");
        SetAnimation(BaseCharacterAnimation.AnimationType.Idle);
        ownSprite.width = orgWidth;
        ownSprite.height = orgHeight;
        b_zoomIn = false;
    }

}
