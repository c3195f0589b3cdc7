/*
 * Turns a level object into a menu button. At Start it looks up the locked and unlocked box
 * sprites from its own tk2d sprite. If the Level on the same object is unlocked, the button shows
 * the unlocked box, adds the level number on a child text mesh, and adds a child star sprite when
 * one has been earned. Locked levels keep the sprite they already show.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour
{

    private tk2dBaseSprite sprite;
    private tk2dBaseSprite starSprite;
    private tk2dTextMesh textMesh;

    private int lockedSpriteId = -1;
    private int unlockedSpriteId = -1;

    private int levelNum;

    private Level level;

    // Use this for initialization
    void Start()
    {
        sprite = GetComponent<tk2dBaseSprite>();
        lockedSpriteId = sprite.GetSpriteIdByName("box_locked");
        unlockedSpriteId = sprite.GetSpriteIdByName("box_level");

        level = GetComponent<Level>();

        UpdateSprite();
    }

    private void UpdateSprite()
    {
        if (!level.IsLevelLocked()) {

            string tempLevel = level.levelID.ToString();
            // The number is everything after the first six characters of the enum name. Level007
            // gives "07", which parses as 7; Level012 gives 12.
            int levelNum = int.Parse(tempLevel.Substring(6));

            sprite.spriteId = unlockedSpriteId;

            //Set Number
            if (textMesh == null)
            {
                GameObject textObject = new GameObject();
                textObject.transform.parent = transform;
                // The text sits at local z -10 and the star below at -5, so the two are layered at
                // different depths over the box.
                textObject.transform.localPosition = -10*Vector3.forward;
                textObject.transform.localScale = Vector3.one;
                textMesh = textObject.AddComponent<tk2dTextMesh>();
                textMesh.font = PanelOrganizer.Get().fontData1;
                textMesh.text = levelNum.ToString();
                textMesh.anchor = TextAnchor.MiddleCenter;
            }

            //Set star
            if (Level.GetStar(level.levelID) && starSprite == null)
            {
                GameObject starObject = new GameObject();
                starObject.transform.parent = transform;
                // The star is placed 2.1 units below the button's centre.
                starObject.transform.localPosition = -5 * Vector3.forward + 2.1f * Vector3.down;
                starObject.transform.localScale = Vector3.one;
                starSprite = starObject.AddComponent<tk2dSprite>();
                starSprite.SetSprite(PanelOrganizer.Get().levelBoxCollection1, "star");
            }

        }
    }
}
