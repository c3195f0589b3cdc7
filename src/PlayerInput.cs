/*
 * Turns keyboard, tilt and joystick input into thrust on the player's ConstantForce. Up, left and
 * right each add their own vector while pressed and under a speed cap, and remove that same vector
 * when released or capped. This keeps constantForce.force equal to its base plus the active
 * vectors, so each addition needs a matching subtraction. Also drives the ignition particles,
 * tilts the player image, and fires or drops items on key presses.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour
{
	public ParticleSystem ignitionParticle;
	
	/// <summary>
	/// Thrust magnitude at full input on each axis.
	/// </summary>
	private float ignitionVertical = 20;
	private float ignitionHorizontal = 20;
	
	/// <summary>
	/// Thrust on an axis is removed once velocity reaches the cap, which is halved in water.
	/// </summary>
	private float maxYVelocity = 8;
	private float maxXVelocity = 8;
	private float maxAccTurn = 0.3f;
	/// <summary>
	/// Scales thrust while waterSlow is set.
	/// </summary>
	private float waterMultiplier = 0.5f;

	private PlayerScript playerScript;
	private WaterFloater waterFloater;
	/// <summary>
	/// Whether the matching vector is currently added to constantForce.force.
	/// </summary>
	private bool ignition;
	private bool leftIgnition;
	private bool rightIgnition;
	public bool constantBurst;
	
	public bool ignitionButton;
	public float yJoyIgnition;
	public float xJoyIgnition;
	public bool pushingControlls;
	public bool burst;
	
	private Vector3 ignitionVector;
	private Vector3 leftIgnitionVector;
	private Vector3 rightIgnitionVector;
	
	void Start ()
	{
		playerScript = GetComponent<PlayerScript>();
		waterFloater = GetComponent<WaterFloater>();
		// In joystick mode the base force cancels gravity so the player hovers, and the particles
		// keep burning.
		if (GameUI.useJoystick) {
			constantForce.force = -Physics.gravity;
			constantBurst = true;
		}
		// burst is read only here, so the doubled cap needs it set before Start.
		if (burst) {
			maxXVelocity *= 2;
		}
	}
	
	/// <summary>
	/// Removes every active vector, returning the force to its base, and leaves the particles
	/// playing only when constantBurst is set; called on each frame input is off.
	/// </summary>
	public void ResetIgnition()
	{
		if (ignition) 
		{
			constantForce.force -= ignitionVector;
			ignition = false;
		}
		if (leftIgnition) 
		{
			constantForce.force -= leftIgnitionVector;
			leftIgnition = false;
		}
		if (rightIgnition) 
		{
			constantForce.force -= rightIgnitionVector;
			rightIgnition = false;
		}
		if (ignitionParticle.isPlaying && !constantBurst) 
		{
			ignitionParticle.Stop();
		} 
		else if(!ignitionParticle.isPlaying && constantBurst)
		{
			ignitionParticle.Play();
		}
	}
	/// <summary>
	/// Full power for Up, Space or the UI button; in joystick mode joystick y scales it otherwise,
	/// so 0.5 gives 10.
	/// </summary>
	private float IgnitionPower()
	{
		if (Input.GetKey(KeyCode.UpArrow)
		    || Input.GetKey(KeyCode.Space)
		    || ignitionButton) {
			return ignitionVertical;
		} else if (yJoyIgnition != 0 && GameUI.useJoystick) {
			return ignitionVertical*yJoyIgnition;
		}
		
		return 0;
	}
	/// <summary>
	/// Tilt has a 0.05 dead zone and grows linearly to full at maxAccTurn: tilt 0.15 gives 20 *
	/// 0.15 / 0.3 = 10.
	/// </summary>
	private float RightTurnPower()
	{
		if (Input.GetKey(KeyCode.RightArrow))
		{
			return ignitionHorizontal;
		} else if (Input.acceleration.x > 0.05f && !GameUI.useJoystick) {
			float power = ignitionHorizontal;
			if (Input.acceleration.x > maxAccTurn) {
				return power;
			} else {
				return power*Input.acceleration.x/maxAccTurn;
			}			
		} else if (xJoyIgnition>0 && GameUI.useJoystick) {
			return ignitionHorizontal*xJoyIgnition;
		}
		return 0;
	}
	/// <summary>
	/// Mirror of RightTurnPower for leftward arrow, tilt or joystick input.
	/// </summary>
	private float LeftTurnPower()
	
	{
		if (Input.GetKey(KeyCode.LeftArrow))
		{
			return ignitionHorizontal;
		} else if (Input.acceleration.x < -0.05f && !GameUI.useJoystick) {
			float power = ignitionHorizontal;
			if (Input.acceleration.x < -maxAccTurn) {
				return power;
			} else {
				return power*(-Input.acceleration.x)/maxAccTurn;
			}			
		} else if (xJoyIgnition<0 && GameUI.useJoystick) {
			return ignitionHorizontal*(-xJoyIgnition);
		}
		return 0;		
	}
	
	void Update ()
	{		
		if (!playerScript.inputEnabled) {
			ResetIgnition();
			return;
		}
		if (Input.GetKeyDown(KeyCode.F) && playerScript.GetWeaponItem() !=null) 
		{
			playerScript.GetWeaponItem().actionDelegates(ItemExtension.ActionType.FireAction);
		}
		if (Input.GetKeyDown(KeyCode.D) )
		{
			playerScript.DropItem(null);
		}
		bool wSlow = GetComponent<WaterFloater>().waterSlow;
		float ignitionPower = IgnitionPower();
		if (ignitionPower!=0) {
				// Below the cap, a changed power swaps vectors: joystick y going from 1 to 0.5
				// removes (0,20,0) and then adds (0,10,0), so force never counts both.
				if (rigidbody.velocity.y < (waterFloater.waterSlow?maxYVelocity/2:maxYVelocity)) {
					Vector3 currentIgnitionVector = new Vector3(0, ignitionPower*(waterFloater.waterSlow?waterMultiplier:1), 0);
					if(ignitionVector!= currentIgnitionVector && ignition) 
					{
						constantForce.force -= ignitionVector; ignition=false;
					}
					if(!ignition) 
					{
						ignitionVector = currentIgnitionVector; 
						constantForce.force += ignitionVector; 
						ignition= true;
					}				
				} else {
					if (ignition) {
						constantForce.force -= ignitionVector; ignition=false;
					}
				}
		} else {
			if (ignition) {
				constantForce.force -= ignitionVector; ignition=false;
			}
		}
		float leftIgnitionPower = LeftTurnPower();
		// Sideways thrust is off while GroundFatigue returns true.
		if (!playerScript.GroundFatigue() && leftIgnitionPower>0) {
				// Leftward velocity is negative, so the cap is compared as a negative bound.
				if (rigidbody.velocity.x > (wSlow?-maxXVelocity/2:-maxXVelocity)) {
					Vector3 currentlIgnitionVector = new Vector3(-leftIgnitionPower*(wSlow?waterMultiplier:1), 0, 0);
					if(leftIgnitionVector != currentlIgnitionVector && leftIgnition) 
					{
						constantForce.force -= leftIgnitionVector; leftIgnition=false;
					}
					if(!leftIgnition) 
					{
						leftIgnitionVector = currentlIgnitionVector; 
						constantForce.force += leftIgnitionVector; 
						leftIgnition= true;
					}				
				} else {
					if (leftIgnition) {
						constantForce.force -= leftIgnitionVector; leftIgnition=false;
					}
				}
		} else {
			if (leftIgnition) {
				constantForce.force -= leftIgnitionVector; leftIgnition=false;
			}
		}
		float rightIgnitionPower = RightTurnPower();
		if (!playerScript.GroundFatigue() && rightIgnitionPower>0) {
				if (rigidbody.velocity.x < (wSlow?maxXVelocity/2:maxXVelocity)) {
					Vector3 currentrIgnitionVector = new Vector3(rightIgnitionPower*(wSlow?waterMultiplier:1), 0, 0);
					if(rightIgnitionVector!=currentrIgnitionVector && rightIgnition) 
					{
						constantForce.force -= rightIgnitionVector; rightIgnition=false;
					}
					if(!rightIgnition) 
					{
						rightIgnitionVector = currentrIgnitionVector; 
						constantForce.force += rightIgnitionVector; 
						rightIgnition= true;
					}				
				} else  {
					if (rightIgnition) {
						constantForce.force -= rightIgnitionVector; rightIgnition=false;
					}
				}
		} else {
			if (rightIgnition) {
				constantForce.force -= rightIgnitionVector; rightIgnition=false;
			}
		}
		// In joystick mode the particles always play.
		if (ignitionPower > 0 || GameUI.useJoystick)
		{
			if ( !ignitionParticle.isPlaying)
			{
				ignitionParticle.Play();
			}
		}
		else if (ignitionParticle.isPlaying && !constantBurst)
		{
			ignitionParticle.Stop();
		}
		
		playerScript.playerImage.transform.localRotation = Quaternion.identity;
		// Tilts the image up to 10 degrees: full right gives -10, full left +10, and both together
		// cancel.
		playerScript.playerImage.transform.Rotate(Vector3.forward, (-rightIgnitionPower/ignitionHorizontal+leftIgnitionPower/ignitionHorizontal)*10, Space.Self);

		// True when the three powers sum above zero.
		pushingControlls = leftIgnitionPower+rightIgnitionPower+ignitionPower>0;
	}
}
