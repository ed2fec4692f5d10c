/*
 * Walks the enemy straight toward the player across the ground plane at 8 units per second. Within
 * 5 units it switches the enemy to the attacking state. Attacking only switches back beyond 7, so
 * between 5 and 7 the enemy keeps whichever state it is in. It pauses while in ragdoll.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class AIStateWalkTo : MonoBehaviour
{
	private Transform thePlayer;
	private Transform theWorld;
	private OverseeEnemies OverseeEnemies;
	private CharAnim CharAnim;
	private AIGlobals AIGlobals;
	private float walkSpeed = 8;
	private float walkUntil = 5;

	public virtual void Awake ()
	{
		thePlayer = GameObject.FindWithTag("Player").transform;
		theWorld = GameObject.FindWithTag("World").transform;
		OverseeEnemies = (OverseeEnemies)theWorld.GetComponent("OverseeEnemies");
		CharAnim = (CharAnim)GetComponent("CharAnim");
		AIGlobals = (AIGlobals)GetComponent("AIGlobals");
		// Blocking is dropped when this state starts, because setAI calls this Awake on every
		// switch into walking.
		AIGlobals.setNotBlocking();
	}

	public virtual void Update ()
	{
		if (CharAnim.inRagdoll() || !thePlayer) {
			return;
		}
		// Keeps the enemy at ground height 0 before it turns to face the player.
		Vector3 position = transform.position;
		position.y = 0;
		transform.position = position;
		transform.LookAt(thePlayer.transform);
		Vector3 myFlatPos = flat(transform.position);
		Vector3 playerFlatPos = flat(thePlayer.transform.position);
		float distance = Vector3.Distance(myFlatPos, playerFlatPos);
		Vector3 awayFromPlayer = ((myFlatPos - playerFlatPos) / distance);
		if (distance < walkUntil) {
			AIGlobals.setAttacking();
		} else {
			// Subtracting the unit vector that points away from the player moves the enemy toward
			// the player at walkSpeed per second.
			transform.position -= (walkSpeed * awayFromPlayer * Time.deltaTime);
		}
	}

	public virtual Vector3 flat ( object vect  )
	{
		return new Vector3(RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(vect, "x")), 0, RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(vect, "z")));
	}

	public virtual void Main ()
	{
	}
}
