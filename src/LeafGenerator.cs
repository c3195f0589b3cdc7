/*
 * Editor-time decorator for the MapTile children of this object. Setting grassGen, leafGen or
 * stoneGen runs one pass, and then all three flags are cleared. The pass covers each tile that has
 * a tk2dSprite and whose dontTouchSprite is false. For such a tile it can swap in a random stone
 * sprite, then it deletes all of the tile's children and raycasts to find other tiles above and
 * below. Tiles with another tile above can get leaves scattered over their face, and tiles with
 * nothing above can get a grass tuft on their top edge. The choices come from Unity's Random, so
 * each run gives a different layout.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class LeafGenerator : MonoBehaviour
{
    public float leafOccurance;
    public bool grassGen;
    public bool leafGen;
    public bool stoneGen;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (grassGen || stoneGen || leafGen)
        {
            MapTile[] mapTiles = GetComponentsInChildren<MapTile>(true);

            foreach (MapTile mapTile in mapTiles)
            {
                // The integer form of Range excludes its upper bound, so the stone id runs from 1
                // to 4.
                int grassId = UnityEngine.Random.Range(1, 5);
                
                if (!mapTile.dontTouchSprite && mapTile.GetComponent<tk2dSprite>())
                {
                    if (stoneGen)
                    {
                        mapTile.GetComponent<tk2dSprite>().spriteId = mapTile.GetComponent<tk2dSprite>().GetSpriteIdByName("stone" + grassId);
                    }

                    // i holds the child count taken before anything is destroyed. Child 0 is
                    // removed each time because the rest shift down.
                    for (int i = mapTile.transform.childCount, j = 0; j < i; j++)
                    {
                        DestroyImmediate(mapTile.transform.GetChild(0).gameObject);
                        
                    }

                    bool cubeAbove = false;
                    RaycastHit[] hits;

                    // A hit only counts if it lies within 100 units, is on a different object from
                    // this tile, and that object carries a MapTile.
                    hits = Physics.RaycastAll(mapTile.transform.position, Vector3.up, 100f);
                    foreach (RaycastHit hit in hits)
                    {
                        if (hit.collider.gameObject != mapTile.gameObject && hit.collider.gameObject.GetComponent<MapTile>() != null)
                        {
                            cubeAbove = true;
                        }
                    }

                    bool cubeBeneath = false;
                    hits = Physics.RaycastAll(mapTile.transform.position, Vector3.down, 100f);
                    foreach (RaycastHit hit in hits)
                    {
                        if (hit.collider.gameObject != mapTile.gameObject && hit.collider.gameObject.GetComponent<MapTile>() != null)
                        {
                            cubeBeneath = true;
                        }
                    }

                    // A covered tile can only get leaves, and an uncovered tile can only get
                    // grass. Each also depends on its flag being set.
                    if (cubeAbove && leafGen)
                    {
                        GenerateLeaf(mapTile); 
                    }

                    if (!cubeAbove && grassGen)
                    {
                        GenerateGrass(mapTile);
                    }
                }
            }
            grassGen = false;
            leafGen = false;
            stoneGen = false;
        }
    }

    private void GenerateGrass(MapTile mapTile)
    {
        int numberOfGrass = 0;
        // About half the tiles get one tuft and the rest get none, so the loop runs at most once.
        float prob = UnityEngine.Random.Range(0f,1f);

        if (prob < 0.5)
        {
            numberOfGrass = 1; 
        }

        for (int i = 0; i < numberOfGrass;i++)
        {
            GameObject grassStoneObject = new GameObject();
            grassStoneObject.transform.parent = mapTile.transform;
            grassStoneObject.transform.localScale = Vector3.one;
            
            tk2dSprite grassSprite = grassStoneObject.AddComponent<tk2dSprite>();
            int grassId = UnityEngine.Random.Range(1, 4);
            grassSprite.SetSprite(PanelOrganizer.Get().seasonCollection1, "stone_grass");
            grassSprite.scale = new Vector3(1f, 1f, 1f);

            Vector3 nextPosition = mapTile.transform.position;
            // The tuft goes on the top edge: collider height times vertical scale, halved. A tile
            // at y = 0 with size.y 4 and scale 1 puts the tuft at y = 2.
            nextPosition.y = nextPosition.y + (mapTile.transform.localScale.y * ((BoxCollider)mapTile.collider).size.y / 2);
            // Depth comes from this generator, not from the tile. With generator z = 0 and one
            // tuft, z = -1 - 0.1 = -1.1.
            nextPosition.z = transform.position.z - 1 - numberOfGrass * 0.1f;
            
            grassSprite.transform.position = nextPosition;
        }
    }

    private void GenerateLeaf(MapTile mapTile)
    {
        int numberOfLeaves = 0;
        float prob = UnityEngine.Random.Range(0f, 1f);

        // A prob below 0.2 gives 3 leaves, a prob from 0.2 up to 0.5 gives 2, and anything higher
        // gives none.
        if (prob < 0.2)
        {
            numberOfLeaves = 3;
        }
        else if (prob < 0.5)
        {
            numberOfLeaves = 2;
        }

        // Leaves land within a quarter of the collider size on either side of the tile position,
        // which is the middle half of the collider.
        float spriteBoundryX = mapTile.GetComponent<tk2dBaseSprite>().boxCollider.size.x / 4f;
        float spriteBoundryY = mapTile.GetComponent<tk2dBaseSprite>().boxCollider.size.y / 4f;

        for (int i = 0; i < numberOfLeaves; i++)
        {
            GameObject grassStoneObject = new GameObject();
            grassStoneObject.transform.parent = mapTile.transform;
            grassStoneObject.transform.localScale = Vector3.one;

            tk2dSprite grassSprite = grassStoneObject.AddComponent<tk2dSprite>();
            int grassId = UnityEngine.Random.Range(1, 4);
            grassSprite.SetSprite(PanelOrganizer.Get().seasonCollection1, "leaf" + grassId);
            grassSprite.scale = new Vector3(1f, 1f, 1f);

            Vector3 nextPosition = mapTile.transform.position;
            nextPosition.x = nextPosition.x + UnityEngine.Random.Range(-spriteBoundryX, spriteBoundryX);
            nextPosition.y = nextPosition.y + UnityEngine.Random.Range(-spriteBoundryY, spriteBoundryY);
            // All leaves on one tile share the same depth. For three leaves with generator z = 0,
            // that depth is -1.3.
            nextPosition.z = transform.position.z - 1 - numberOfLeaves*0.1f;
            grassSprite.transform.position = nextPosition;
        }
    }
}
