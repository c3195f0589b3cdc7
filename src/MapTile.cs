/*
 * Plays particles for destructable tiles: a crush at the lower edge on each collision, and a wall
 * break if destroyed with hit points at zero or below.
 */
using UnityEngine;

public class MapTile : MonoBehaviour
{
	public bool dontAffectScale;
	public bool destructable;
	public bool dontTouchSprite;
	VitalBehaviour vBeh;

	void Start ()
	{
		vBeh = GetComponent<VitalBehaviour>();
	}

	void Update ()
	{
		
	}

	void OnCollisionEnter(Collision field) {
		if (destructable) {
			Vector3 p =  transform.position;
			// Half the collider height, scaled by the tile's y scale, below its position.
			p.y -= transform.localScale.y * ((BoxCollider)collider).size.y / 2;
			Particles.Get().CrushAtPoint(p);
		}
	}
	
	void OnDestroy() {
		if (destructable && vBeh && vBeh.hitPoints <= 0) 
		{
			Particles.Get().WallBreakAtPoint(transform.position);
		}
	}
}
