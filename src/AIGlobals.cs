/*
 * Holds one enemy's shared state (health, blocking, targeting, evil flag and its index) and keeps
 * exactly one of three AI behaviour components switched on. The behaviour scripts and the hit
 * handler call setWatching, setWalkTo or setAttacking, and each of these goes through setAI.
 * Blocking changes are mirrored in CharAnim's idle pose: 2 while blocking, 1 otherwise. Targeting
 * shows or hides a child object named "Targeted".
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class AIGlobals : MonoBehaviour
{
	public int enemyIndex = 0;

	public bool isWatching = true;
	public float health = 100;

	private AIStateWatching AIStateWatching;
	private AIStateAttacking AIStateAttacking;
	private AIStateWalkTo AIStateWalkTo;

	private CharAnim CharAnim;

	public bool isTargeted = false;
	private Transform Targeted;

	public bool isBlocking = false;

	/// <summary>
	/// Boxed behaviour code: 0 watching, 1 walking to the player, 2 attacking.
	/// </summary>
	public object AIState;

	public bool isEvil = false;

	public virtual void Awake ()
	{
		AIStateWatching = (AIStateWatching)transform.GetComponent("AIStateWatching");
		AIStateAttacking = (AIStateAttacking)transform.GetComponent("AIStateAttacking");
		AIStateWalkTo = (AIStateWalkTo)transform.GetComponent("AIStateWalkTo");
		CharAnim = (CharAnim)transform.GetComponent("CharAnim");
		// The component lookups above must finish first, because setWatching goes through setAI,
		// which uses them. Targeted must be found before setNotTargeted, which dereferences it.
		setWatching();
		Targeted = transform.Find("Targeted");
		setNotTargeted();
	}

	public virtual void setTargeted ()
	{
		isTargeted = true;
		Targeted.gameObject.active = true;
	}

	public virtual void setNotTargeted ()
	{
		isTargeted = false;
		Targeted.gameObject.active = false;
	}

	public virtual void toggleBlocking ()
	{
		if (isBlocking) {
			setNotBlocking();
		} else {
			setBlocking();
		}
	}

	public virtual void setBlocking ()
	{
		// The guard keeps the idle animation from being restarted when the flag is already set;
		// setNotBlocking has the same guard.
		if (isBlocking) {
			return;
		}
		CharAnim.setIdle(2);
		isBlocking = true;
	}

	public virtual void setNotBlocking ()
	{
		if (!isBlocking) {
			return;
		}
		CharAnim.setIdle(1);
		isBlocking = false;
	}

	/// <summary>
	/// Unlike setNotBlocking, this resets the idle pose even when isBlocking is already false, so
	/// the attacking state can begin from a known pose.
	/// </summary>
	public virtual void startNotBlocking ()
	{
		CharAnim.setIdle(1);
		isBlocking = false;
	}

	public virtual void Update ()
	{
	}

	public virtual void setWatching ()
	{
		AIState = 0;
		setAI(true, false, false);
	}

	public virtual void setAttacking ()
	{
		AIState = 2;
		setAI(false, true, false);
	}

	public virtual void setWalkTo ()
	{
		AIState = 1;
		setAI(false, false, true);
	}

	public virtual void setAI ( bool watch , bool attack , bool walk  )
	{
		AIStateWatching.enabled = watch;
		isWatching = watch;
		AIStateAttacking.enabled = attack;
		AIStateWalkTo.enabled = walk;
		// Unity runs Awake only once per component, so the chosen state's Awake is called by hand
		// on each switch to re-fetch its references and reset its starting values.
		if (watch) {
			AIStateWatching.Awake();
		}
		if (attack) {
			AIStateAttacking.Awake();
		}
		if (walk) {
			AIStateWalkTo.Awake();
		}
	}

	public virtual void Main ()
	{
	}
}
