	/*
	 * Drives the player's carried item, prize delivery, star pickup, destruction effects and an
	 * idle bob shown once the level is complete. Entering a trigger lifts an ItemExtension by
	 * parenting it to the player and stripping its physics, and a drop action registered with
	 * GameUI reverses this through DropItem. Staying on StartField for more than a second banks
	 * every carried prize. ProcessDestruction picks one sound or effect per hit, and the death
	 * effects start at most once.
	 */
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	public class PlayerScript : MonoBehaviour
	{
		public bool inputEnabled = false;

		public ParticleSystem smokeParticles;

		public ParticleGenerator explosionGenerator;

		public tk2dSprite headSprite;

		public Transform playerImage;

		public Transform rightArm;

		public Transform leftArm;

		public int collisionsCount = 0;

		public PlayerInput playerInput;

		/// <summary>
		/// Carried items; LiftItem adds only when the list is empty, so it holds at most one.
		/// </summary>
		private List<ItemExtension> itemExtensions = new List<ItemExtension>();

		private ItemExtension prizeItem;

		private WeaponExtension weaponItem;

		public VitalBehaviour vitalBehaviour;

		/// <summary>
		/// Set after the first death effects, so the smoke, explosion and destroy sound are started
		/// only once.
		/// </summary>
		private bool endParticlesInit = false;

		private Vector3 staticPos;

		private float startFieldTime = 0;

		private bool headUp = false;

		/// <summary>
		/// Current bob offset; it is added to the head and subtracted from both arms, so they move
		/// in opposite directions.
		/// </summary>
		private Vector3 headOffset = Vector3.zero;

		private float maxY = 0.05f;

		private float minY = -0.1f;

		/// <summary>
		/// Bob speed in units per second: the 0.15-unit sweep between minY and maxY takes 0.3
		/// seconds each way.
		/// </summary>
		private float deltaY = 0.5f;

		void Start()
		{
			vitalBehaviour = GetComponent<VitalBehaviour>();
			playerInput = GetComponent<PlayerInput>();
		}

		void Update()
		{
			if (MapControll.Get().IsLevelComplete())
			{
				// The previous frame's offset is undone first, so the new one is applied to the
				// base pose and the positions do not drift.
				headSprite.transform.localPosition -= headOffset;
				leftArm.transform.localPosition += headOffset;
				rightArm.transform.localPosition += headOffset;

				float offsetY = headOffset.y;

				if (headUp)
				{
					offsetY += Time.deltaTime * deltaY;

					// Overshoot is clamped to the limit and the direction flips, e.g. 0.048 +
					// 0.008 becomes 0.05 and the head starts down.
					if (offsetY > maxY)
					{
						offsetY = maxY;
						headUp = false;
					}
				}
				else
				{
					offsetY -= Time.deltaTime * deltaY;

					if (offsetY < minY)
					{
						offsetY = minY;
						headUp = true;
					}
				}
				headOffset.y = offsetY;
				headSprite.transform.localPosition += headOffset;
				leftArm.transform.localPosition -= headOffset;
				rightArm.transform.localPosition -= headOffset;
			}
		}

		public void ProcessDestruction(Collider collider, int hitLoss)
		{
			// The branches are exclusive in this order: death effects, then the crush sound for
			// map tiles or GroundField, then the hit sound. Once endParticlesInit is set, later
			// lethal hits fall through to the other branches.
			if ((vitalBehaviour.hitPoints <= 0) && !endParticlesInit)
			{
				Sounds.Get().PlayPlayerDestroy();

				// Smoke
				smokeParticles.gameObject.SetActive(true);
				if (!smokeParticles.isPlaying)
				{
					smokeParticles.Play();
				}

				// Explosion
				explosionGenerator.gameObject.SetActive(true);
				explosionGenerator.StartParticles();

				endParticlesInit = true;
			}
			else if ((collider.GetComponent<MapTile>() != null) || collider.name.Equals("GroundField"))
			{
				Sounds.Get().PlayPlayerCrush();
			}
			else if (hitLoss > 0)
			{
				Sounds.Get().PlayEnemyHit();
			}
		}

		void OnTriggerEnter(Collider field)
		{
			if (field.GetComponent<ItemExtension>() != null)
			{
				LiftItem(field.GetComponent<ItemExtension>());
			}

			// These checks are separate ifs, so one collider can both be lifted and match a name.
			if (field.name.Equals("Star"))
			{
				Particles.Get().StarDisapearAtPoint(field.gameObject.transform.position);
				GameObject.Destroy(field.gameObject);
				Level.SetStar(MapControll.Get().currentLevel, true);
			}

			if (field.name.Equals("StartField"))
			{
				// Entry time for the one-second delay that OnTriggerStay waits before banking
				// prizes.
				startFieldTime = Time.time;
			}
		}

		void OnTriggerExit(Collider field)
		{
			if (field.GetComponent<ItemExtension>() != null)
			{
				// Lifting is allowed again only after the item leaves the trigger, so a
				// just-dropped item still overlapping the player is not picked straight back up.
				field.GetComponent<ItemExtension>().liftable = true;
			}
		}

		void OnTriggerStay(Collider field)
		{
			if (field.name.Equals("StartField") && ((Time.time - startFieldTime) > 1))
			{
				for (int i = 0; i < itemExtensions.Count; i++)
				{
					ItemExtension itemExt = itemExtensions[i];
					if ((itemExt != null) && (itemExt.prize > 0))
					{
						// Stepping back makes up for Remove shifting later elements down, so no
						// item is skipped; with one prize item, i goes from 0 to -1 and back to 0,
						// and the loop ends.
						i--;
						itemExtensions.Remove(itemExt);

						itemExt.transform.parent = null;
						MapControll.Get().itemsToCollect.Remove(itemExt);
						MapControll.Get().CollectPrize(itemExt.prize);

						GameObject particle = (GameObject)GameObject.Instantiate(Particles.Get().boxDisapearFx, itemExt.transform.position, Quaternion.identity);
						DestroyTimed selfDestruction = particle.AddComponent<DestroyTimed>();
						selfDestruction.destroyTime = 5;
						particle.gameObject.SetActive(true);

						Sounds.Get().PlayDissaper();

						GameObject.Destroy(itemExt.gameObject);
					}
				}
			}
		}

		private void LiftItem(ItemExtension itemExt)
		{
			// Lifting needs empty hands and an item that has left the trigger since it was last
			// carried.
			if ((itemExtensions.Count == 0) && itemExt.liftable)
			{
				Sounds.Get().PlayPickBox();

				itemExtensions.Add(itemExt);
				itemExt.transform.parent = this.transform;
				Vector3 localPos = itemExt.transform.localPosition;
				localPos.x = 0f;
				// Hangs the item 0.3 below the player's origin while keeping its local z.
				localPos.y = -0.3f;
				itemExt.transform.localPosition = localPos;
				itemExt.transform.localRotation = Quaternion.identity;
				itemExt.operatable = true;
				itemExt.liftable = false;

				if (itemExt.prize > 0)
				{
					prizeItem = itemExt;
				}

				if (itemExt is WeaponExtension)
				{
					weaponItem = ((WeaponExtension)itemExt);
				}

				// Without Rigidbody and ConstantForce, the item simply follows its new parent's
				// transform.
				GameObject.Destroy(itemExt.GetComponent<ConstantForce>());
				GameObject.Destroy(itemExt.GetComponent<Rigidbody>());
				if (itemExt.GetComponent<WaterFloater>() != null)
				{
					itemExt.GetComponent<WaterFloater>().RemoveFloat();
				}

				GameUI.Get().SetAlt2("drop", this.DropItem);
			}
		}

		private void DropItem()
		{
			if (itemExtensions.Count > 0)
			{
				ItemExtension itemExt = itemExtensions[0];
				itemExtensions.RemoveAt(0);
				itemExt.transform.parent = this.transform.parent;
				itemExt.operatable = false;
				// Physics is rebuilt from scratch: a Rigidbody with drag, floating in water, and
				// constraints that keep it in the XY plane, turning only about Z.
				itemExt.gameObject.AddComponent<Rigidbody>();
				itemExt.gameObject.rigidbody.drag = 0.6f;
				itemExt.gameObject.rigidbody.angularDrag = 0.6f;
				if (itemExt.gameObject.GetComponent<WaterFloater>() != null)
				{
					itemExt.gameObject.GetComponent<WaterFloater>().SetFloat();
				}
				else
				{
					itemExt.gameObject.AddComponent<WaterFloater>();
				}
				itemExt.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
				// The item leaves with the player's current velocity.
				itemExt.rigidbody.velocity = this.rigidbody.velocity;

				if (itemExt.prize > 0)
				{
					prizeItem = null;
				}

				if (itemExt is WeaponExtension)
				{
					weaponItem = null;
				}

				// Collision ignoring
				Physics.IgnoreCollision(itemExt.GetPhysicsCollider(), this.collider);
			}
		}

		public bool GroundFatigue()
		{
			return false;
		}

		public WeaponExtension GetWeaponItem()
		{
			return weaponItem;
		}

		public ItemExtension GetPrizeItem()
		{
			return prizeItem;
		}

		public void DropItem(Przycisk sourceButton)
		{
			DropItem();
			// Since at most one item is carried, a successful drop always empties the list and
			// resets the UI slot to button_empty.
			if (itemExtensions.Count == 0)
			{
				GameUI.Get().SetAlt2("button_empty", null);
			}
		}
	}
