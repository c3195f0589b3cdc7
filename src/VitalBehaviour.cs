/*
 * Tracks hit points for an object and reacts when they reach zero. A collision subtracts the
 * squared impact speed, except against objects named StartFieldBase or Water. Any DemageCollider
 * on the other object subtracts its own amount as well, and trigger contacts apply only that
 * amount. After each hit, ProcessDestructor may start a delayed destroy or launch the body upward.
 * On a player, the damage is passed on to PlayerScript.
 */
using UnityEngine;

public class VitalBehaviour : MonoBehaviour
{
    public int maxHitPoints;
    public int hitPoints;
    public bool vanishing;
    public bool jumpOff = false;
    public float destroyTimeout;

    private float destroyStartTime;

    bool vanish = false;
    bool isPlayer = false;

    PlayerScript playerScript;

    // Use this for initialization
    void Start()
    {
        playerScript = GetComponent<PlayerScript>();
        if (playerScript != null)
        {
            isPlayer = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The object is destroyed on the first frame after destroyTimeout seconds have passed
        // since the vanish started.
        if (vanishing && vanish && Time.time - destroyStartTime > destroyTimeout)
        {
            Destroy(gameObject);
        }
    }

    void OnCollisionEnter(Collision field)
    {
        DemageCollider demageCollider = field.collider.gameObject.GetComponent<DemageCollider>();
		int demageDone = 0;
        if (!field.collider.name.Equals("StartFieldBase") 
			&& !field.collider.name.Equals("Water"))
		{
			// Damage is the squared relative speed, truncated to an int. A hit at 3 units per
			// second costs 9 points.
			demageDone = (int) field.relativeVelocity.sqrMagnitude; 
            hitPoints -= demageDone;
        }

        // A DemageCollider deals its own damage on top of the impact's.
        if (demageCollider)
        {
			// demageDone is the total reported to the player: impact damage plus the collider's
			// amount.
			demageDone += demageCollider.GetDemage(); 
            hitPoints -= demageCollider.GetDemage();
        }
		
		ProcessDestructor(field.collider.gameObject);

        if (isPlayer)
        {
            playerScript.ProcessDestruction(field.collider, demageDone);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        DemageCollider demageCollider = col.gameObject.GetComponent<DemageCollider>();
		int demageDone = 0;
        if (demageCollider)
        {
            demageDone = demageCollider.GetDemage();
            hitPoints -= demageDone;
        }

		ProcessDestructor(col.gameObject);

        // Trigger contacts with objects that carry an ItemExtension are not passed on to the
        // player.
        if (isPlayer && col.GetComponent<ItemExtension>() == null)
        {
            playerScript.ProcessDestruction(col, demageDone);
        }
    }

    void ProcessDestructor(GameObject destructor)
    {
		// The vanish flag fixes the start time at the first lethal hit, so later hits don't push
		// the destroy back.
		if (hitPoints <= 0 && vanishing && !vanish)
		{
			destroyStartTime = Time.time;
			vanish = true;
		}

		// Every collider on this object and its children is turned off, and the body gets an
		// upward velocity of 4. Any WaterFloater buoyancy is removed so it no longer lifts the
		// body.
		if (hitPoints <= 0 && jumpOff)
		{
			Sounds.Get().PlayJump();
			foreach (Collider col in GetComponentsInChildren<Collider>())
			{
				col.enabled = false;
			}
			rigidbody.velocity = 4 * Vector3.up;
            if (GetComponent<WaterFloater>())
            {
                GetComponent<WaterFloater>().RemoveFloat();
            }
		}
    }
}
