/*
 * Editor-time tool that lays a row of grass sprites along the top of this object's sprite when
 * generate is ticked, then clears the flag so the work runs once per tick. In the Windows editor,
 * all existing children are destroyed first, so regenerating replaces the row instead of stacking
 * a new one on top. GenerateGrass reads the width from the tk2d sprite's box collider and drops
 * each piece onto this object's collider with a downward raycast.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class GrassGenerator : MonoBehaviour
{
    public bool generate;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (generate)
        {
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                int numberOfGizmos = transform.childCount;
                for (int i = 0; i < numberOfGizmos; i++)
                {
                    // The child count is read before the loop, and child 0 is removed each time
                    // because the remaining children shift down.
                    DestroyImmediate(transform.GetChild(0).gameObject);
                }
            }

            GenerateGrass();

            generate = false;
        }
    }

    private void GenerateGrass()
    {
        float grassLenght = 4f;
        float spriteSize = GetComponent<tk2dBaseSprite>().boxCollider.size.x;

        // Only whole slots are used: a sprite 10 units wide gives 2 pieces of 4 units, and the
        // leftover 2 units stay empty.
        int numberOfGrass = (int)(spriteSize / grassLenght);

        Vector3 nextPosition = Vector3.zero;

        // The row starts at the centre of the leftmost slot. For width 10 at x = 0, the first x is
        // -5 + 2 = -3.
        nextPosition.x = transform.position.x - (spriteSize / 2) + grassLenght / 2;
        nextPosition.z = transform.position.z;

        for (int i = 0; i < numberOfGrass; i++)
        {            
            GameObject grassStoneObject = new GameObject();
            grassStoneObject.transform.parent = transform;
            grassStoneObject.transform.localScale = Vector3.one;

            tk2dSprite grassSprite = grassStoneObject.AddComponent<tk2dSprite>();
            int grassId = UnityEngine.Random.Range(1, 5);
            grassSprite.SetSprite(PanelOrganizer.Get().seasonBackground1, "grass" + grassId);
            grassSprite.scale = new Vector3(1f, 1f, 1f);
            
            // The random offset jitters each piece around its fixed slot.
            float offset = UnityEngine.Random.Range(-grassLenght / 2, grassLenght / 2);
            nextPosition.x += offset;

            nextPosition.z = transform.position.z;
            nextPosition.y = transform.position.y + 10;
            RaycastHit hit;
            
            // The ray starts 10 units above and is tested against this object's collider only. On
            // a miss, the piece keeps the height of y + 10.
            if (collider.Raycast(new Ray(nextPosition, -Vector3.up), out hit, 100))
            {
                nextPosition.y = hit.point.y-0.1f;
            }

            nextPosition.z = transform.position.z + 2;
            grassSprite.transform.position = nextPosition;
            
            // Taking the offset back out keeps each step exactly one slot wide, so the jitter
            // never builds up along the row.
            nextPosition.x += grassLenght - offset;
        }
    }
}
