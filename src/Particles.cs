/*
 * Singleton that spawns short-lived effect objects: each method clones one of the assigned prefabs
 * at a world point, attaches a DestroyTimed with a lifetime chosen per effect, activates the clone
 * and, for some effects, plays a matching sound. The instance is stored by InitInstance and
 * returned by Get, which gives null until InitInstance has run. The effect methods read their
 * prefabs through Get rather than this.
 */
using UnityEngine;

public class Particles : Instantiator
{
	public GameObject boxDisapearFx;

	public GameObject starDisapearFx;

	public GameObject fireDrop;

	public GameObject waterSplash;

	public GameObject crushFx;

	public GameObject wallBreak;

	private static Particles c_Instance = null;

	public override void InitInstance() {
		c_Instance = this;
		print("Particles initilized");
	}

	public static Particles Get() {
		return c_Instance;
	}

	public void DisapearAtPoint(Vector3 globalPosition)
	{
		GameObject particle = (GameObject)GameObject.Instantiate(Get().boxDisapearFx, globalPosition, Quaternion.identity);
		DestroyTimed selfDestruction = particle.AddComponent<DestroyTimed>();
		selfDestruction.destroyTime = 5;
		particle.gameObject.SetActive(true);

		Sounds.Get().PlayDissaper();
	}

	public void StarDisapearAtPoint(Vector3 globalPosition)
	{
		GameObject particle = (GameObject)GameObject.Instantiate(Get().starDisapearFx, globalPosition, Quaternion.identity);
		DestroyTimed selfDestruction = particle.AddComponent<DestroyTimed>();
		selfDestruction.destroyTime = 5;
		particle.gameObject.SetActive(true);

		Sounds.Get().PlayDissaper();
	}

	public void CrushAtPoint(Vector3 globalPosition)
	{
		GameObject particle = (GameObject)GameObject.Instantiate(Get().crushFx, globalPosition, Quaternion.identity);
		DestroyTimed selfDestruction = particle.AddComponent<DestroyTimed>();
		// The lifetime is set before SetActive, so DestroyTimed.Start, which reads the field once,
		// schedules destruction 2 seconds out instead of its default 5.
		selfDestruction.destroyTime = 2;
		particle.gameObject.SetActive(true);

		Sounds.Get().PlayStoneBreak();
	}

	public void WallBreakAtPoint(Vector3 globalPosition)
	{
		GameObject particle = (GameObject)GameObject.Instantiate(Get().wallBreak, globalPosition, Quaternion.identity);
		DestroyTimed selfDestruction = particle.AddComponent<DestroyTimed>();
		selfDestruction.destroyTime = 2;
		particle.gameObject.SetActive(true);
	}

	public void CreateFireDrop(Vector3 globalPosition,Vector3 fallVector)
	{
		GameObject particle = (GameObject)GameObject.Instantiate(Get().fireDrop, globalPosition, Quaternion.identity);
		// The fireDrop prefab must carry a FireDrop component; otherwise GetComponent returns null
		// and the next line throws.
		FireDrop fireDropBehaviour = particle.GetComponent<FireDrop>();
		fireDropBehaviour.moveVector = fallVector;
		DestroyTimed selfDestruction = particle.AddComponent<DestroyTimed>();
		// With DropStorm's downward step of 0.08 per frame, a drop at 60 frames per second falls
		// about 48 units in these 10 seconds.
		selfDestruction.destroyTime = 10f;
		particle.gameObject.SetActive(true);
	}

	public void CreateWaterSplash(Vector3 globalPosition)
	{
		// Unlike the other effects, the splash keeps the prefab's own rotation instead of
		// Quaternion.identity.
		GameObject particle = (GameObject)GameObject.Instantiate(Get().waterSplash, globalPosition, Get().waterSplash.transform.rotation);
		DestroyTimed selfDestruction = particle.AddComponent<DestroyTimed>();
		selfDestruction.destroyTime = 0.5f;
		particle.gameObject.SetActive(true);

		Sounds.Get().PlaySplash();
	}
}
