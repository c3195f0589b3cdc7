/*
 * Editor helper: setting fixTiles removes the VitalBehaviour from every non-destructable MapTile
 * child once, then clears the flag.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TileFixer : MonoBehaviour
{
	public bool fixTiles;

	void Start ()
	{
	}

	void Update ()
	{
		if (fixTiles) {
			MapTile[] tileMap = GetComponentsInChildren<MapTile>(true);
			foreach (MapTile tile in tileMap) 
			{
				if(!tile.destructable) {
					VitalBehaviour vitalB = tile.GetComponent<VitalBehaviour>();
					if(vitalB) {
						DestroyImmediate(vitalB);
					}
				}
			}
			fixTiles = false;
		}
	}
}
