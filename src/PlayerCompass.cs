/*
 * Turns a half-transparent arrow each frame: green toward a remaining prize item while the player
 * carries none, red toward the start field while carrying one, hidden otherwise.
 */
using UnityEngine;

public class PlayerCompass : MonoBehaviour
{
	tk2dBaseSprite sprite;
	
	void Start()
	{
		sprite = GetComponentInChildren<tk2dBaseSprite>();
	}
	void Update()
	{
		if (MapControll.Get().player.GetPrizeItem() ==null && 
		    MapControll.Get().itemsToCollect.Count >0) {
			sprite.gameObject.SetActive(true);
			sprite.color = new Color(0,1,0,0.5f);
			// The target is the first entry in itemsToCollect, whatever its distance.
			ItemExtension closestPrizeItem = MapControll.Get().itemsToCollect[0];
			Vector3 p = closestPrizeItem.transform.position; 
			p.z = transform.position.z;
			transform.LookAt(p);
		} else if(MapControll.Get().player.GetPrizeItem() !=null) {
			sprite.gameObject.SetActive(true);
			sprite.color = new Color(1,0,0,0.5f);
			Vector3 p = MapControll.Get().startField.transform.position; 
			p.z = transform.position.z;
			transform.LookAt(p);
		} else {
			sprite.gameObject.SetActive(false);
		}
	}
}
