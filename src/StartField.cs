/*
 * Blinks the bulb sprite once per second between black and a colour that is green when the level
 * is complete and red otherwise.
 */
using UnityEngine;

public class StartField : MonoBehaviour
{
	public const float BULB_DURATION = 1f;
	public tk2dSprite bulbSprite;
	private bool bulbFlash;
	private float bulbTimer = BULB_DURATION;

	void Start ()
	{
	}

	void Update ()
	{
		if (bulbSprite != null) 
		{
			bulbTimer -= Time.deltaTime;
			if (bulbTimer < 0) 
			{
				bulbTimer = BULB_DURATION;
				bulbFlash = !bulbFlash;
				// Completion is checked only at each toggle.
				Color bulbColor = MapControll.Get().IsLevelComplete()==true?new Color(0, 183/255f, 0, 1):new Color(183/255f, 0, 0, 1);
				bulbSprite.color = bulbFlash?bulbColor:Color.black;
			}
		}	
	}
}
