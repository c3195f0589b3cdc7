	/*
	 * Destroys its own GameObject destroyTime seconds after Start runs.
	 */
	using UnityEngine;

	public class DestroyTimed : MonoBehaviour
	{
		public float destroyTime = 5f;

		void Start()
		{
			GameObject.Destroy(this.gameObject, destroyTime);
		}
	}
