	/*
	 * Moves the object by moveVector in world space every frame, so its speed depends on frame
	 * rate.
	 */
	using UnityEngine;

	public class FireDrop : MonoBehaviour
	{
		public Vector3 moveVector;

		void Start()
		{
		}
		
		void Update()
		{
			transform.Translate(moveVector, Space.World);
		}
	}
