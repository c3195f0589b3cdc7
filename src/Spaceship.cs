	/*
	 * Slides the ship right by 0.02 units per frame. Each one-second flash fades the ignition
	 * sprite's alpha from 1 to 0.5, giving e.g. 0.75 after half a second. Once the ship's local x
	 * passes 30, it jumps 60 units left.
	 */
	using UnityEngine;

	public class Spaceship : MonoBehaviour
	{
		public tk2dBaseSprite ignitionSprite;

		private float ignitionHelper;

		private float flashDuration = 1f;

		private float dropHelper;

		private float dropIdle;

		void Start()
		{
			ignitionHelper = Time.time;
			dropHelper = Time.time;
		}
			
		void Update()
		{
			this.transform.Translate(0.02f * Vector3.right, Space.World);
			ignitionSprite.color = new Color(1f, 1f, 1f, 1f - (0.5f * (Time.time - ignitionHelper) / flashDuration));
			if ((Time.time - ignitionHelper) > flashDuration)
			{
				ignitionHelper = Time.time;
			}
			if (transform.localPosition.x > 30)
			{
				transform.Translate(60 * Vector3.left, Space.Self);
			}
		}
	}
