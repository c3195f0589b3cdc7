/*
 * Gives a rigidbody buoyancy in trigger volumes named Water, using a ConstantForce component.
 * While the body is inside, OnTriggerStay replaces the previous upward push with one that grows
 * with depth, capped at twice the collider's height. Leaving the water, or calling RemoveFloat,
 * subtracts that push again. While waterSlow is set, FixedUpdate also nudges crabs and items with
 * a rigidbody back toward upright. RemoveFloat turns floating off until SetFloat is called.
 */
using UnityEngine;

public class WaterFloater : MonoBehaviour {
    public bool waterSlow;

    /// <summary>
    /// This is static, so every floater shares the value that Start writes. With gravity at -9.81
    /// it becomes 0.6 * 9.81, about 5.89.
    /// </summary>
    private static float waterStrength = 5;
    private const float WATER_STRENGTH = 0.6f;

    private ItemExtension itemExt;
    private Crab crab;

    private bool floatOnWater = true;

    private Vector3 waterPush = Vector3.zero;

	// Use this for initialization
	void Start () {
        waterStrength = WATER_STRENGTH * -Physics.gravity.y;

        // The buoyancy code writes to constantForce, so the component is added if it is missing.
        if (constantForce == null)
        {
            gameObject.AddComponent<ConstantForce>();
        }
        itemExt = gameObject.GetComponent<ItemExtension>();
        crab = gameObject.GetComponent<Crab>();
	}
	
	void FixedUpdate () {
        
	    if (floatOnWater)
        {
            if (waterSlow)
            {
                if (crab || (itemExt && itemExt.rigidbody))
                {
                    Vector3 eulers = rigidbody.transform.localRotation.eulerAngles;

                    // A tilt between 10 and 180 degrees gets torque one way, and a tilt between
                    // 180 and 350 gets it the other. Within 10 degrees of upright, no torque is
                    // applied.
                    if (eulers.z > 10 && eulers.z <= 180)
                    {
                        rigidbody.AddRelativeTorque(-Vector3.forward);
                    }

                    if (eulers.z < 350 && eulers.z > 180)
                    {
                        rigidbody.AddRelativeTorque(Vector3.forward);
                    }
                }
            }
        }
	}

    public void RemoveFloat()
    {
        // Only the buoyancy share is removed, so any other force on the ConstantForce stays in
        // place.
        constantForce.force -= waterPush;
        waterPush = Vector3.zero;
        waterSlow = false;
        floatOnWater = false;
    }

    public void SetFloat()
    {
        floatOnWater = true;
        if (constantForce == null)
        {
            gameObject.AddComponent<ConstantForce>();
        }
    }
    void OnTriggerExit(Collider field)
    {
        if (field.name.Equals("Water"))
        {
            if (floatOnWater)
            {
                constantForce.force -= waterPush;
                waterPush = Vector3.zero;
                waterSlow = false;
            }
        }
    }

    void OnTriggerEnter(Collider field)
    {
        if (field.name.Equals("Water"))
        {
            if (floatOnWater)
            {
                Particles.Get().CreateWaterSplash(new Vector3(transform.position.x, field.collider.bounds.max.y, transform.position.z - 2));
            }
        }
    }

    void OnTriggerStay(Collider waterField)
    {
        if (waterField.name.Equals("Water"))
        {
            if (floatOnWater)
            {
                waterSlow = true;
                // This is how far the collider's bottom sits below the water's top. At zero or
                // below, the push is left unchanged.
                float distToTop = ((BoxCollider)waterField.collider).bounds.max.y - ((BoxCollider)collider).bounds.min.y;
                float floatTreshold = 2f * ((BoxCollider)collider).size.y;
                if (distToTop > 0)
                {
                    if (distToTop > floatTreshold)
                    {
                        distToTop = floatTreshold;
                    }
                    // The last push is subtracted before the new one is added, so the force
                    // matches the current depth instead of growing every step. For example, with
                    // strength 5.89 and collider height 1, a depth of 0.5 gives a push of about
                    // 2.9, and any depth past 2 caps at about 11.8.
                    constantForce.force -= waterPush;
                    waterPush.y = waterStrength * distToTop;
                    constantForce.force += waterPush;
                }
            }
        }
    }
}
