/*
 * Keeps an enemy facing the player at a held distance and decides when it should attack. Each
 * frame it turns toward the player and counts down a random timer scaled by
 * OverseeEnemies.enemySpeed. When the timer runs out it asks OverseeEnemies whether to attack, and
 * if so calls AIGlobals.setWalkTo. On a separate short interval, doWatch keeps it 7 to 12 units
 * from the player on the ground plane, or lets it drift when already inside that band. Awake must
 * run first to find the player, the world and the components.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class AIStateWatching : MonoBehaviour
{
	private float minDist = 7f;

	private float maxDist = 12f;

	private float rangedSpeed = 6f;

	private float checkUpdateTime = 0.1f;

	private float checkUpdateCurrent;

	private Transform thePlayer;

	private Transform theWorld;

	private OverseeEnemies OverseeEnemies;

	private CharAnim CharAnim;

	private AIGlobals AIGlobals;

	private Transform leftFist;

	private Transform rightFist;

	private Transform torso;

	private float timeToCheck;

	private float timeLeftToCheck;

	private Vector3 targetPos = new Vector3(0f, 0f, 0f);

	private Vector3 vel = new Vector3(0f, 0f, 0f);

	private float acc = 0.01f;

	private int forceScalar = 100;

	private float maxForce = 100f;

	private float maxSpeed = 2f;

	private float driftSpeed = 20f;

	public virtual void Awake()
	{
		thePlayer = GameObject.FindWithTag("Player").transform;
		theWorld = GameObject.FindWithTag("World").transform;
		OverseeEnemies = (theWorld.GetComponent("OverseeEnemies") as OverseeEnemies);
		CharAnim = (GetComponent("CharAnim") as CharAnim);
		AIGlobals = (GetComponent("AIGlobals") as AIGlobals);
		leftFist = transform.Find("LeftFist");
		rightFist = transform.Find("RightFist");
		torso = transform.Find("Torso");
		// Random.value lies in [0,1], so the attack recheck interval falls between 5 and 10
		// seconds.
		timeToCheck = UnityEngine.Random.value * 5f + 5f;
		timeLeftToCheck = timeToCheck;
		targetPos = transform.position;
		// Jitters the 0.1 s watch interval by up to 0.02 s either way for each instance.
		checkUpdateTime += UnityEngine.Random.Range(-0.02f, 0.02f);
		CharAnim.setIdle(0);
	}

	public virtual void Update()
	{
		if (Time.timeScale == 0f)
		{
			return;
		}
		if (CharAnim.inRagdoll() || !thePlayer)
		{
			return;
		}
		if (CharAnim.idleCurr != 0)
		{
			CharAnim.setIdle(0);
		}
		// The countdown is scaled by enemy speed: at enemySpeed 2, a 6 s interval expires after 3
		// s of real time.
		timeLeftToCheck -= Time.deltaTime * OverseeEnemies.enemySpeed;
		if (timeLeftToCheck < 0f)
		{
			timeLeftToCheck = timeToCheck;
			// Normal and evil enemies ask the overseer different questions.
			if (!AIGlobals.isEvil)
			{
				if (OverseeEnemies.shouldIBeAttacker())
				{
					AIGlobals.setWalkTo();
				}
			}
			else if (OverseeEnemies.shouldIBeEvilAttacker())
			{
				AIGlobals.setWalkTo();
			}
		}
		transform.LookAt(thePlayer.transform);
		checkUpdateCurrent -= Time.deltaTime;
		if (checkUpdateCurrent < 0f)
		{
			doWatch();
			checkUpdateCurrent = checkUpdateTime;
		}
	}

	/// <summary>
	/// Zeroes y and keeps x and z, which are read by late-bound property lookup, so any value with
	/// those properties works.
	/// </summary>
	public virtual Vector3 flat(object vect)
	{
		return new Vector3(RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty(vect, "x")), 0f, RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty(vect, "z")));
	}

	public virtual void doWatch()
	{
		Vector3 myFlatPos = flat(transform.position);
		Vector3 playerFlatPos = flat(thePlayer.transform.position);
		float distance = Vector3.Distance(myFlatPos, playerFlatPos);
		// Unit vector on the ground plane pointing from the player to this enemy.
		Vector3 awayFromPlayer = (myFlatPos - playerFlatPos) / distance;
		if (distance > maxDist)
		{
			// Resetting the target to the current position makes drift start from here once back
			// in the band.
			targetPos = myFlatPos;
			awayFromPlayer.y = 0f;
			transform.position -= rangedSpeed * awayFromPlayer * Time.deltaTime;
		}
		else if (distance < minDist)
		{
			targetPos = myFlatPos;
			awayFromPlayer.y = 0f;
			transform.position += rangedSpeed * awayFromPlayer * Time.deltaTime;
		}
		else
		{
			// Inside the band, the target point does a random walk of up to driftSpeed times
			// deltaTime on each axis.
			targetPos.x += UnityEngine.Random.Range(-driftSpeed, driftSpeed) * Time.deltaTime;
			targetPos.z += UnityEngine.Random.Range(-driftSpeed, driftSpeed) * Time.deltaTime;
			// The force grows with the offset and is capped: an offset of 0.5 gives 50, and an
			// offset of 2 gives 200, cut to 100.
			Vector3 force = (targetPos - myFlatPos) * forceScalar;
			if (force.magnitude > maxForce)
			{
				force = force.normalized * maxForce;
			}
			GetComponent<Rigidbody>().AddForce(force);
			Vector3 flatVelocity = flat(GetComponent<Rigidbody>().velocity);
			if (flatVelocity.magnitude > maxSpeed)
			{
				// Speed above maxSpeed is cut to a tenth: a flat speed of 4 becomes 2 + 0.2 = 2.2,
				// and vertical velocity is kept.
				Vector3 limitedVelocity = flatVelocity.normalized * (maxSpeed + (flatVelocity.magnitude - maxSpeed) / 10f);
				GetComponent<Rigidbody>().velocity = new Vector3(limitedVelocity.x, GetComponent<Rigidbody>().velocity.y, limitedVelocity.z);
			}
		}
	}

	public virtual void Main()
	{
	}
}
