/*
 * Each frame, fills a row of sprites with a full or empty frame in proportion to the player's hit
 * points.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour
{
	public tk2dBaseSprite[] sprites;
	private int healthFull;
	private int healthEmpty;
	int currentBar;

	void Start()
	{
		healthFull = sprites[0].GetSpriteIdByName("hb_full");
		healthEmpty = sprites[0].GetSpriteIdByName("hb_empty");
	}

	void Update()
	{
		if (MapControll.Get().player != null && MapControll.Get().player.vitalBehaviour != null) {
			VitalBehaviour playerVital = MapControll.Get().player.vitalBehaviour;
			// Rounded up: 5 sprites at 3 of 10 hit points gives 15/10 = 1 remainder 5, so 2
			// sprites show full.
			currentBar = (sprites.Length * playerVital.hitPoints) / playerVital.maxHitPoints;
			if (((sprites.Length * playerVital.hitPoints) % playerVital.maxHitPoints) > 0) {
				currentBar += 1;
			}
			for (int i=0; i<sprites.Length; i++) 
			{
				sprites[i].spriteId = i<currentBar?healthFull:healthEmpty;
			}
		}
	}
}
