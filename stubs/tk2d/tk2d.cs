// Stand-in for the 2D Toolkit: sprites, texts and the camera, without art; a sprite is its name.
using UnityEngine;

public class tk2dSpriteDefinition
{
    public string name;

    // The size of the sprite's box collider; zero where the sprite has none.
    public Vector3 colliderSize;
}

public class tk2dSpriteCollectionData : Object
{
    public tk2dSpriteDefinition[] spriteDefinitions;

    // An unknown name gives the first sprite, as the toolkit does.
    public int GetSpriteIdByName(string spriteName)
    {
        for (int i = 0; i < spriteDefinitions.Length; i++)
        {
            if (spriteDefinitions[i].name == spriteName)
            {
                return i;
            }
        }
        return 0;
    }
}

public class tk2dFontData : Object
{
}

public class tk2dBaseSprite : MonoBehaviour
{
    public tk2dSpriteCollectionData collection;
    public Color color = Color.white;
    public BoxCollider boxCollider;
    int _spriteId;
    Vector3 _scale = Vector3.one;

    public int spriteId
    {
        get { return _spriteId; }
        set { _spriteId = value; UpdateCollider(); }
    }

    public Vector3 scale
    {
        get { return _scale; }
        set { _scale = value; UpdateCollider(); }
    }

    public tk2dSpriteDefinition CurrentSprite
    {
        get { return collection.spriteDefinitions[_spriteId]; }
    }

    public int GetSpriteIdByName(string spriteName)
    {
        return collection.GetSpriteIdByName(spriteName);
    }

    public void SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
    {
        collection = newCollection;
        spriteId = newCollection.GetSpriteIdByName(spriteName);
    }

    // A sprite whose current picture has a collider carries a box of that size times its scale.
    void UpdateCollider()
    {
        Vector3 size = CurrentSprite.colliderSize;
        if (size != Vector3.zero)
        {
            if (boxCollider == null)
            {
                boxCollider = gameObject.GetComponent<BoxCollider>() ?? gameObject.AddComponent<BoxCollider>();
            }
            boxCollider.size = Vector3.Scale(size, _scale);
        }
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public tk2dFontData font;
    public TextAnchor anchor;
}

public class tk2dCamera : MonoBehaviour
{
    // The screen's size in world units at ZoomFactor 1.
    public float nativeWidth = 20;
    public float nativeHeight = 15;
    public float ZoomFactor = 1;

    // Relative to the camera's position.
    public Rect ScreenExtents
    {
        get { return new Rect(-nativeWidth / 2 / ZoomFactor, -nativeHeight / 2 / ZoomFactor, nativeWidth / ZoomFactor, nativeHeight / ZoomFactor); }
    }
}
