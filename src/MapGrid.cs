/*
 * While preocessGrid is on, even in the editor, snaps every MapTile child to a cell centre and
 * sets tileSize scale unless exempt.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MapGrid : MonoBehaviour
{
	private MapTile[] tileMap;
	public Vector2 mapGrid;
	public Vector2 tileSize;
	public bool preocessGrid;

	void Start ()
	{
		tileMap = GetComponentsInChildren<MapTile>(true);
	}

	void Update ()
	{
		if (preocessGrid) {
			tileMap = GetComponentsInChildren<MapTile>(true);
			foreach (MapTile tile in tileMap) 
			{
				Vector3 tpos = tile.transform.localPosition;
				float x = tpos.x<0?-mapGrid.x/2f:mapGrid.x/2f;
				float y = tpos.y<0?-mapGrid.y/2f:mapGrid.y/2f;
				// Truncation toward zero plus a signed half cell: with cell width 2, x 3.4 maps to
				// 1*2+1 = 3 and -3.4 to -3.
				int gridPointX = (int)(tpos.x/mapGrid.x);
				tpos.x = gridPointX * mapGrid.x + x;
				int gridPointY = (int)(tpos.y/mapGrid.y);
				tpos.y = gridPointY * mapGrid.y + y;
				tile.transform.localPosition = tpos;
				if(!tile.dontAffectScale) {
					tile.transform.localScale = new Vector3(tileSize.x, tileSize.y, 1);
				}
			}
		}
	}
}
