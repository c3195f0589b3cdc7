	/*
	 * Every generateInterval seconds (more than 6 must pass), asks Particles for a fire drop at a
	 * random horizontal offset of up to 20 units either side of this object, falling by fallVector
	 * each frame.
	 */
	using System;
	using UnityEngine;

	public class DropStorm : MonoBehaviour
	{
		private float timeStart;

		private float generateInterval = 6f;

		private float generateRadius = 20f;

		private Vector3 fallVector = new Vector3(0.02f, -0.08f, 0f);

		void Start()
		{
			timeStart = Time.time;
		}
	
		void Update()
		{
			if ((Time.time - timeStart) > generateInterval)
			{
				timeStart = Time.time;
				Particles.Get().CreateFireDrop(this.transform.position + UnityEngine.Random.Range(-generateRadius, generateRadius) * Vector3.right, fallVector);
			}
		}
	}
