/*
 * Applies the player's punches to this enemy. A punch id is checked against the last eight ids, so
 * one punch counts once. The hit type selects the damage, ragdoll time, animation and knockback,
 * and also nudges the player's velocity through OverseeEnemies. When health reaches zero or below,
 * the enemy spawns its dead version and maybe a power-up, then is moved out of sight. Update
 * destroys it after timeToDie seconds of real time and reports its index.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class AIPunchable : MonoBehaviour
{
	private float jabDamage = 25;
	private float hookDamage = 25;
	private float hookSecondaryDamage = 15;
	private float uppercutDamage = 70;
	private float fastJabDamage = 8;
	private float hyperspeedDamModifier = 0.5f;
	private float currHyperspeedDamModifier = 1;
	private Transform thePlayer;
	private Transform theWorld;
	private OverseeEnemies OverseeEnemies;
	private DisplayHealth DisplayHealth;
	private CharAnim CharAnim;
	private AIGlobals AIGlobals;
	private Transform leftFist;
	private Transform rightFist;
	private Transform torso;
	private float timeDead = 0;
	private float timeToDie = 0.01f;
	private int chanceOfSpawnPUP = 4;
	private Vector3 targetPos = new Vector3(0, 0, 0);
	/// <summary>
	/// Ring buffer of the last eight punch ids. Because it starts filled with zeros, an id of 0
	/// counts as already seen until those slots are overwritten.
	/// </summary>
	private Array hitByIndexArray = new Array(new object[]{0, 0, 0, 0, 0, 0, 0, 0});
	private int hitByCurrIndex = 0;
	private float hitByTime = 0;
	private float evilBonusMultiplier = 0.33f;

	/// <summary>
	/// Damage multiplier: 1 for normal enemies and 0.33 for evil ones. An evil enemy hit by a jab
	/// during hyperspeed loses 25 × 0.5 × 0.33 ≈ 4.1 health instead of 25.
	/// </summary>
	public virtual float evilBonus ()
	{
		if (!AIGlobals.isEvil) {
			return 1;
		} else {
			return evilBonusMultiplier;
		}
	}

	public virtual void gotPunched ( int hitBy , int rndmHitByIndex , Transform fistTransform  )
	{
		if (beenHitByThis(rndmHitByIndex)) {
			return;
		}
		// Dashing enemies take no damage. The punch id was already recorded above, so the same
		// punch is not counted later.
		if (CharAnim.isDashing()) {
			return;
		}
		if (OverseeEnemies.inHyperspeed) {
			currHyperspeedDamModifier = hyperspeedDamModifier;
		} else {
			currHyperspeedDamModifier = 1;
		}
		if (hitBy == 0) {
			// A blocked jab deals no damage and slows the player by 8 / 100 = 0.08. Hook (1) and
			// uppercut (2) do not check blocking.
			if (AIGlobals.isBlocking) {
				CharAnim.doAnim(5);
				OverseeEnemies.decreasePlayerVelocity((fastJabDamage / 100));
				return;
			}
			AIGlobals.health -= (jabDamage * currHyperspeedDamModifier * evilBonus());
			CharAnim.setRagdoll(0.4f);
			CharAnim.doAnim(3);
			rigidbody.velocity -= (rigidbody.transform.forward * 6);
			Vector3 velocity = rigidbody.velocity;
			velocity.y += 2;
			rigidbody.velocity = velocity;
			OverseeEnemies.increasePlayerVelocity((jabDamage / 100));
		}
		if (hitBy == 1) {
			AIGlobals.health -= (hookDamage * currHyperspeedDamModifier * evilBonus());
			CharAnim.setRagdoll(1);
			CharAnim.doAnim(4);
			OverseeEnemies.increasePlayerVelocity((hookDamage / 100));
		}
		if (hitBy == 2) {
			AIGlobals.health -= (uppercutDamage * currHyperspeedDamModifier * evilBonus());
			Vector3 velocity = rigidbody.velocity;
			velocity.y += 20;
			rigidbody.velocity = velocity;
			// The large negative torque around the local right axis pitches the body over as it is
			// launched upward.
			rigidbody.AddTorque((rigidbody.transform.right * -100000));
			CharAnim.setRagdoll(1.5f);
			CharAnim.doAnim(9);
			// The uppercut raises player velocity by hookDamage / 100 (0.25), not by the
			// uppercut's damage.
			OverseeEnemies.increasePlayerVelocity((hookDamage / 100));
		}
		if (hitBy == 4) {
			// The secondary hook hit is skipped if the enemy is already playing the hook-hit
			// reaction, so a hook does not also score its follow-up.
			if (CharAnim.isHookHit()) {
				return;
			}
			if (AIGlobals.isBlocking) {
				CharAnim.doAnim(5);
				return;
			}
			AIGlobals.health -= (hookSecondaryDamage * currHyperspeedDamModifier * evilBonus());
			CharAnim.setRagdoll(0.4f);
			CharAnim.doAnim(3);
			rigidbody.velocity -= (rigidbody.transform.forward * 6);
			Vector3 velocity = rigidbody.velocity;
			velocity.y += 2;
			rigidbody.velocity = velocity;
			OverseeEnemies.increasePlayerVelocity((hookSecondaryDamage / 100));
		}
		if (hitBy == 7 || hitBy == 8) {
			if (AIGlobals.isBlocking) {
				CharAnim.doAnim(5);
				OverseeEnemies.decreasePlayerVelocity((fastJabDamage / 100));
				return;
			}
			AIGlobals.health -= (fastJabDamage * currHyperspeedDamModifier * evilBonus());
			CharAnim.setRagdoll(0.4f);
			CharAnim.doAnim(3);
			rigidbody.velocity -= (rigidbody.transform.forward * 6);
			Vector3 velocity = rigidbody.velocity;
			velocity.y += 2;
			rigidbody.velocity = velocity;
			OverseeEnemies.increasePlayerVelocity((fastJabDamage / 100));
		}
		DisplayHealth.setHealth(AIGlobals.health);
		// The damage effect spawns halfway between the fist and the enemy on the ground plane, at
		// the fist's height.
		float ballX = ((fistTransform.position.x / 2) + (transform.position.x / 2));
		float ballY = fistTransform.position.y;
		float ballZ = ((fistTransform.position.z / 2) + (transform.position.z / 2));
		Object.Instantiate(OverseeEnemies.damageBall, new Vector3(ballX, ballY, ballZ), fistTransform.rotation);
		hitByTime = Time.time;
		// Written as "not greater than zero" so that exactly 0 also counts as dead.
		if (!(AIGlobals.health > 0)) {
			OverseeEnemies.spawnDead(leftFist.transform.position, leftFist.transform.rotation, rightFist.transform.position, rightFist.transform.rotation, rigidbody.velocity, rigidbody.angularVelocity);
			// Random.Range with ints excludes the upper bound, so it returns 0 to 3, which gives a
			// 1-in-4 power-up chance outside hyperspeed.
			if (!OverseeEnemies.inHyperspeed && Random.Range(0, chanceOfSpawnPUP) < 1) {
				OverseeEnemies.spawnPUP(torso.transform);
			}
			// The enemy is moved far away instead of being destroyed at once; Update destroys it
			// after timeDead + timeToDie.
			transform.position = new Vector3(10000, 10000, 10000);
			timeDead = Time.realtimeSinceStartup;
		}
		// Hits other than jabs and fast jabs make the enemy turn on the player, except during
		// hyperspeed.
		if (!OverseeEnemies.inHyperspeed && hitBy != 0 && hitBy != 7 && hitBy != 8) {
			AIGlobals.setAttacking();
		}
	}

	public virtual bool beenHitByThis ( int rndmHitByIndex )
	{
		for ( int i = 0; i < 8; i++ )
		{
			if (object.Equals(hitByIndexArray[i], rndmHitByIndex)) {
				return true;
			}
		}
		// A new id overwrites the oldest slot; the index wraps from 7 back to 0.
		hitByIndexArray[hitByCurrIndex] = rndmHitByIndex;
		hitByCurrIndex++;
		if (hitByCurrIndex >= 8) {
			hitByCurrIndex = 0;
		}
		return false;
	}

	public virtual void Awake ()
	{
		thePlayer = GameObject.FindWithTag("Player").transform;
		theWorld = GameObject.FindWithTag("World").transform;
		OverseeEnemies = (OverseeEnemies)theWorld.GetComponent("OverseeEnemies");
		AIGlobals = (AIGlobals)transform.GetComponent("AIGlobals");
		CharAnim = (CharAnim)GetComponent("CharAnim");
		leftFist = transform.Find("LeftFist");
		rightFist = transform.Find("RightFist");
		torso = transform.Find("Torso");
		DisplayHealth = (DisplayHealth)torso.GetComponent("DisplayHealth");
	}

	public virtual void Update ()
	{
		// timeDead is 0 until death, so this runs only after a killing hit.
		if (timeDead != 0 && Time.realtimeSinceStartup > timeDead + timeToDie) {
			OverseeEnemies.deadEnemy(AIGlobals.enemyIndex);
			Destroy(gameObject);
		}
	}

	public virtual void Main ()
	{
	}
}
