/*
 * Spawns and oversees a fixed crowd of enemies and sets the fight's difficulty, speeds and attack
 * pacing from how many have died. Awake spawns the enemies, builds a table of world states indexed
 * by the dead count, and applies the first entry. Enemies call back into it to ask for permission
 * to attack, to report their death by index, and to spawn fist debris, punch tells and pickups.
 * Three parallel arrays share one index per enemy, and every death recounts the dead and re-reads
 * the table row for that count. A hyperspeed mode scales world and player speed for a fixed span
 * of real time, then restores them.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class OverseeEnemies : MonoBehaviour
{
	public Transform enemyPrefab;

	/// <summary>
	/// Prefab used for the last numEvil spawn slots; the others use enemyPrefab.
	/// </summary>
	public Transform enemyEvilPrefab;

	public Transform pupPrefab;

	/// <summary>
	/// Half the side of the square that spawn positions are sampled from, centred on the world
	/// origin.
	/// </summary>
	private float spawnMaxDist = 50;

	/// <summary>
	/// EnemyArray, isAliveArray and AIGlobalsArray are parallel: slot i holds the spawned enemy,
	/// its alive flag and its AIGlobals component, and i is also the enemyIndex given to that enemy
	/// and later passed back to deadEnemy.
	/// </summary>
	private UnityScript.Lang.Array EnemyArray;

	private UnityScript.Lang.Array isAliveArray;

	private UnityScript.Lang.Array AIGlobalsArray;

	/// <summary>
	/// Enemy count, stored as a float and compared against int loop counters; it also sets the
	/// starting value of numLiving.
	/// </summary>
	private float numBaddies = 80;

	/// <summary>
	/// Radius from the origin that every spawn position must fall inside; samples at or beyond it
	/// are redrawn.
	/// </summary>
	private float minDist = 30;

	private GameObject MainCamera;

	/// <summary>
	/// Hyperspeed length in real seconds, measured with Time.realtimeSinceStartup so the slowed
	/// timeScale does not stretch it.
	/// </summary>
	private float HyperspeedRealTime = 15;

	private float HyperspeedPlayerModifier = 15;

	private float HyperspeedWorldModifier = 0.3f;

	private float HyperspeedEnemyModifier = 0.08f;

	private float HyperspeedStartTime;

	/// <summary>
	/// Current multipliers applied by updateSpeeds; they are 1 outside hyperspeed and take the
	/// Hyperspeed values while it runs.
	/// </summary>
	private float currHyperspeedWorldModifier = 1;

	private float currHyperspeedPlayerModifier = 1;

	private float currHyperspeedEnemyModifier = 1;

	public bool inHyperspeed;

	public float worldBaselineSpeed = 1;

	public float playerBaselineSpeed = 1;

	public float enemyBaselineSpeed = 0.5f;

	/// <summary>
	/// Running estimate in the range 0 to 1, pulled toward 1 by addHook and toward 0 by addJab as
	/// long as it starts in that range.
	/// </summary>
	public float playerHookLikelyhood = 1;

	public float blockBaseline;

	public float dodgeBaseline;

	public float counterBaseline;

	private WorldMusic WorldMusic;

	private WorldEffects WorldEffects;

	/// <summary>
	/// Pool of evil-attacker admissions: updateWorldState adds the current row's addEvil each time
	/// it runs, and shouldIBeEvilAttacker takes one per admission.
	/// </summary>
	private int needEvil;

	private int numEvil = 8;

	public float maxVelPlrSpd = 3;

	/// <summary>
	/// Fraction from 0 to 1 of the way from speed 1 to maxVelPlrSpd that getPlayerVelocity reports.
	/// </summary>
	public float velocityPercentFull = 0.001f;

	public float worldSpeed = 1;

	public float playerSpeed = 1.5f;

	public float enemySpeed = 0.5f;

	public int targetNumEnemiesInRing;

	/// <summary>
	/// Recounted in every Update, then raised by shouldIBeAttacker for each admission granted
	/// before the next recount.
	/// </summary>
	public int numEnemiesInRing;

	public float timeLastAttack;

	public float attackFrequency = 6;

	public int numDead;

	public float numLiving;

	/// <summary>
	/// One WorldState per dead count, so entry numDead describes the current difficulty.
	/// </summary>
	public UnityScript.Lang.Array WorldStateArray;

	public GameObject deadLeftFist;

	public GameObject deadRightFist;

	public GameObject deadLeftFistPlr;

	public GameObject deadRightFistPlr;

	public GameObject damageBall;

	public GameObject damageBallPlr;

	public GameObject leftFistTell;

	public GameObject rightFistTell;

	public GameObject torsoTell;

	public GameObject evilLeftFistTell;

	public GameObject evilRightFistTell;

	public GameObject evilTorsoTell;

	/// <summary>
	/// The arrays start empty and grow as indices are assigned; numLiving starts equal to
	/// numBaddies because nobody has died yet.
	/// </summary>
	public OverseeEnemies() {
		this.EnemyArray = new UnityScript.Lang.Array();
		this.isAliveArray = new UnityScript.Lang.Array();
		this.AIGlobalsArray = new UnityScript.Lang.Array();
		this.numLiving = this.numBaddies;
		this.WorldStateArray = new UnityScript.Lang.Array();
	}

	/// <summary>
	/// Moves the estimate a fifth of the way toward 1, for example 0.5 becomes 0.8 * 0.5 + 0.2 =
	/// 0.6, while addJab scales it by 0.8, so 0.5 becomes 0.4.
	/// </summary>
	public virtual void addHook() { playerHookLikelyhood = 0.8f * playerHookLikelyhood + 0.2f; }
	public virtual void addJab() { playerHookLikelyhood = playerHookLikelyhood * 0.8f; }
	/// <summary>
	/// Linear blend between 1 and maxVelPlrSpd: with the default max of 3 and half-full velocity,
	/// (3 - 1) * 0.5 + 1 = 2.
	/// </summary>
	public virtual float getPlayerVelocity() { return (maxVelPlrSpd - 1) * velocityPercentFull + 1; }
	/// <summary>
	/// Closes a fraction v of the remaining gap to 1, so 0.5 with v = 0.2 becomes 0.6; the decrease
	/// scales by 1 - v, so 0.5 becomes 0.4. Both are frozen while inHyperspeed is true.
	/// </summary>
	public virtual void increasePlayerVelocity(float v) { if (!inHyperspeed) velocityPercentFull = velocityPercentFull + (1 - velocityPercentFull) * v; }
	public virtual void decreasePlayerVelocity(float v) { if (!inHyperspeed) velocityPercentFull = velocityPercentFull * (1 - v); }
	/// <summary>
	/// Fills slots 0 to numBaddies - 1; with 80 enemies and numEvil 8, slots 72 to 79 get the evil
	/// prefab.
	/// </summary>
	public virtual void FillWorldWithBaddies() {
		Vector3 spawnPos = default(Vector3);
		for (int i = 0; (i < numBaddies); i = i + 1) {
			// Rejection sampling: draws points in the square of half-width spawnMaxDist until one
			// lands closer than minDist to the origin.
			while (true) {
				spawnPos = new Vector3(UnityEngine.Random.Range(-spawnMaxDist, spawnMaxDist), 0, UnityEngine.Random.Range(-spawnMaxDist, spawnMaxDist));
				if (Vector3.Distance(new Vector3(0, 0, 0), spawnPos) < minDist) {
					break;
				}
			}
			isAliveArray[i] = true;
			if (!(i >= (numBaddies - numEvil))) {
				EnemyArray[i] = Instantiate(enemyPrefab, spawnPos, Quaternion.identity);
			}
			else {
				EnemyArray[i] = Instantiate(enemyEvilPrefab, spawnPos, Quaternion.identity);
			}
			// The component is fetched by name and given its slot index, so the enemy can report
			// that index back to deadEnemy and the shared arrays.
			AIGlobalsArray[i] = RuntimeServices.Invoke(EnemyArray[i], "GetComponent", new object[] {"AIGlobals"});
			RuntimeServices.SetProperty(AIGlobalsArray[i], "enemyIndex", i);
		}
		// Only the first spawned enemy is told to walk.
		UnityScript.Lang.UnityRuntimeServices.Invoke(AIGlobalsArray[0], "setWalkTo", new object[] {}, typeof(MonoBehaviour));
	}

	/// <summary>
	/// Fills indices 0 to 80, one per possible dead count with 80 enemies, so
	/// WorldStateArray[numDead] has an entry even when all have died. Each row's fields are read
	/// through the property names used in updateWorldState.
	/// </summary>
	public virtual void buildWorldArray() {
		WorldStateArray[0] = new WorldState(2, 10, 1, 0.7f, 0.5f, 0.01f, 0.01f, 0.01f, 0);
		WorldStateArray[1] = new WorldState(2, 10, 1, 0.7f, 0.5f, 0.05f, 0.01f, 0.01f, 0);
		WorldStateArray[2] = new WorldState(2, 9, 1, 0.7f, 0.5f, 0.1f, 0.01f, 0.01f, 0);
		WorldStateArray[3] = new WorldState(2, 8, 1, 0.7f, 0.5f, 0.15f, 0.01f, 0.01f, 0);
		WorldStateArray[4] = new WorldState(2, 8, 1, 0.7f, 0.5f, 0.2f, 0.01f, 0.05f, 0);
		WorldStateArray[5] = new WorldState(2, 7, 1, 0.7f, 0.5f, 0.2f, 0.01f, 0.05f, 0);
		WorldStateArray[6] = new WorldState(2, 7, 1, 0.7f, 0.5f, 0.2f, 0.01f, 0.05f, 0);
		WorldStateArray[7] = new WorldState(2, 7, 1, 0.7f, 0.5f, 0.25f, 0.01f, 0.05f, 0);
		WorldStateArray[8] = new WorldState(2, 7, 1, 0.7f, 0.5f, 0.25f, 0.01f, 0.05f, 0);
		WorldStateArray[9] = new WorldState(3, 9, 1.05f, 0.7f, 0.55f, 0.25f, 0.1f, 0.05f, 0);
		WorldStateArray[10] = new WorldState(3, 8, 1.05f, 0.7f, 0.55f, 0.25f, 0.1f, 0.05f, 1);
		WorldStateArray[11] = new WorldState(3, 7, 1.05f, 0.7f, 0.55f, 0.25f, 0.1f, 0.05f, 0);
		WorldStateArray[12] = new WorldState(3, 7, 1.05f, 0.7f, 0.55f, 0.25f, 0.1f, 0.05f, 0);
		WorldStateArray[13] = new WorldState(3, 7, 1.05f, 0.75f, 0.55f, 0.25f, 0.1f, 0.05f, 0);
		WorldStateArray[14] = new WorldState(3, 6, 1.05f, 0.75f, 0.55f, 0.25f, 0.1f, 0.05f, 0);
		WorldStateArray[15] = new WorldState(3, 5, 1.05f, 0.75f, 0.55f, 0.25f, 0.1f, 0.05f, 0);
		WorldStateArray[16] = new WorldState(3, 3, 1.05f, 0.75f, 0.55f, 0.25f, 0.1f, 0.05f, 0);
		WorldStateArray[17] = new WorldState(4, 5, 1.1f, 0.8f, 0.6f, 0.3f, 0.2f, 0.06f, 0);
		WorldStateArray[18] = new WorldState(4, 6, 1.1f, 0.8f, 0.6f, 0.3f, 0.2f, 0.06f, 0);
		WorldStateArray[19] = new WorldState(4, 7, 1.1f, 0.8f, 0.6f, 0.3f, 0.2f, 0.06f, 0);
		WorldStateArray[20] = new WorldState(4, 6, 1.1f, 0.8f, 0.6f, 0.3f, 0.2f, 0.06f, 1);
		WorldStateArray[21] = new WorldState(2, 5, 1.1f, 0.85f, 0.6f, 0.3f, 0.2f, 0.06f, 0);
		WorldStateArray[22] = new WorldState(2, 4, 1.1f, 0.85f, 0.6f, 0.3f, 0.2f, 0.06f, 0);
		WorldStateArray[23] = new WorldState(2, 3, 1.1f, 0.85f, 0.6f, 0.3f, 0.2f, 0.06f, 0);
		WorldStateArray[24] = new WorldState(2, 3, 1.1f, 0.85f, 0.6f, 0.3f, 0.2f, 0.06f, 0);
		WorldStateArray[25] = new WorldState(2, 3, 1.15f, 0.9f, 0.65f, 0.35f, 0.25f, 0.07f, 0);
		WorldStateArray[26] = new WorldState(2, 4, 1.15f, 0.9f, 0.65f, 0.35f, 0.25f, 0.07f, 0);
		WorldStateArray[27] = new WorldState(3, 5, 1.15f, 0.9f, 0.65f, 0.35f, 0.25f, 0.07f, 0);
		WorldStateArray[28] = new WorldState(3, 6, 1.15f, 0.9f, 0.65f, 0.35f, 0.25f, 0.07f, 0);
		WorldStateArray[29] = new WorldState(4, 7, 1.15f, 0.95f, 0.65f, 0.35f, 0.25f, 0.07f, 0);
		WorldStateArray[30] = new WorldState(4, 2, 1.15f, 0.95f, 0.65f, 0.35f, 0.25f, 0.07f, 0);
		WorldStateArray[31] = new WorldState(5, 2, 1.15f, 0.95f, 0.65f, 0.35f, 0.25f, 0.07f, 0);
		WorldStateArray[32] = new WorldState(5, 2, 1.15f, 0.95f, 0.65f, 0.35f, 0.25f, 0.07f, 0);
		WorldStateArray[33] = new WorldState(4, 3, 1.2f, 1, 0.7f, 0.35f, 0.35f, 0.07f, 0);
		WorldStateArray[34] = new WorldState(3, 3, 1.2f, 1, 0.7f, 0.35f, 0.35f, 0.07f, 0);
		WorldStateArray[35] = new WorldState(2, 3, 1.2f, 1, 0.7f, 0.35f, 0.35f, 0.07f, 0);
		WorldStateArray[36] = new WorldState(1, 3, 1.2f, 1, 0.7f, 0.35f, 0.35f, 0.07f, 0);
		WorldStateArray[37] = new WorldState(1, 4, 1.2f, 1, 0.7f, 0.35f, 0.35f, 0.07f, 0);
		WorldStateArray[38] = new WorldState(1, 5, 1.2f, 1, 0.7f, 0.35f, 0.35f, 0.07f, 0);
		WorldStateArray[39] = new WorldState(1, 6, 1.2f, 1, 0.7f, 0.35f, 0.35f, 0.07f, 0);
		WorldStateArray[40] = new WorldState(1, 4, 1.2f, 1, 0.7f, 0.35f, 0.35f, 0.07f, 1);
		WorldStateArray[41] = new WorldState(5, 2, 1.25f, 1, 0.8f, 0.4f, 0.4f, 0.1f, 0);
		WorldStateArray[42] = new WorldState(5, 2, 1.25f, 1, 0.8f, 0.4f, 0.4f, 0.1f, 0);
		WorldStateArray[43] = new WorldState(5, 5, 1.25f, 1, 0.8f, 0.4f, 0.4f, 0.1f, 0);
		WorldStateArray[44] = new WorldState(5, 5, 1.25f, 1, 0.8f, 0.4f, 0.4f, 0.1f, 0);
		WorldStateArray[45] = new WorldState(5, 6, 1.25f, 1, 0.8f, 0.4f, 0.4f, 0.1f, 0);
		WorldStateArray[46] = new WorldState(5, 2, 1.25f, 1, 0.8f, 0.4f, 0.4f, 0.1f, 0);
		WorldStateArray[47] = new WorldState(5, 5, 1.25f, 1, 0.8f, 0.4f, 0.4f, 0.1f, 0);
		WorldStateArray[48] = new WorldState(5, 1, 1.25f, 1, 0.8f, 0.4f, 0.4f, 0.1f, 0);
		WorldStateArray[49] = new WorldState(1, 5, 1.3f, 1, 0.9f, 0.5f, 0.5f, 0.15f, 0);
		WorldStateArray[50] = new WorldState(1, 1, 1.3f, 1, 0.9f, 0.5f, 0.5f, 0.15f, 0);
		WorldStateArray[51] = new WorldState(1, 6, 1.3f, 1, 0.9f, 0.5f, 0.5f, 0.15f, 0);
		WorldStateArray[52] = new WorldState(1, 6, 1.3f, 1, 0.9f, 0.5f, 0.5f, 0.15f, 0);
		WorldStateArray[53] = new WorldState(1, 6, 1.3f, 1, 0.9f, 0.5f, 0.5f, 0.15f, 0);
		WorldStateArray[54] = new WorldState(2, 4, 1.3f, 1, 0.9f, 0.5f, 0.5f, 0.15f, 0);
		WorldStateArray[55] = new WorldState(3, 4, 1.3f, 1, 0.9f, 0.5f, 0.5f, 0.15f, 0);
		WorldStateArray[56] = new WorldState(4, 4, 1.3f, 1, 0.9f, 0.5f, 0.5f, 0.15f, 0);
		WorldStateArray[57] = new WorldState(5, 6, 1.35f, 1, 1, 0.6f, 0.6f, 0.2f, 0);
		WorldStateArray[58] = new WorldState(6, 6, 1.35f, 1, 1, 0.6f, 0.6f, 0.2f, 0);
		WorldStateArray[59] = new WorldState(6, 6, 1.35f, 1, 1, 0.6f, 0.6f, 0.2f, 0);
		WorldStateArray[60] = new WorldState(6, 4, 1.35f, 1, 1, 0.6f, 0.6f, 0.2f, 1);
		WorldStateArray[61] = new WorldState(6, 4, 1.35f, 1, 1, 0.6f, 0.6f, 0.25f, 0);
		WorldStateArray[62] = new WorldState(6, 4, 1.35f, 1, 1, 0.6f, 0.6f, 0.25f, 0);
		WorldStateArray[63] = new WorldState(6, 3, 1.35f, 1, 1, 0.6f, 0.6f, 0.25f, 0);
		WorldStateArray[64] = new WorldState(6, 2, 1.35f, 1, 1, 0.6f, 0.6f, 0.25f, 0);
		WorldStateArray[65] = new WorldState(5, 3, 1.4f, 1, 1.1f, 0.7f, 0.7f, 0.3f, 0);
		WorldStateArray[66] = new WorldState(4, 3, 1.4f, 1, 1.1f, 0.7f, 0.7f, 0.3f, 0);
		WorldStateArray[67] = new WorldState(3, 3, 1.4f, 1, 1.1f, 0.7f, 0.7f, 0.3f, 0);
		WorldStateArray[68] = new WorldState(2, 3, 1.4f, 1, 1.1f, 0.7f, 0.7f, 0.3f, 1);
		WorldStateArray[69] = new WorldState(1, 6, 1.4f, 1, 1.1f, 0.8f, 0.8f, 0.3f, 0);
		WorldStateArray[70] = new WorldState(1, 6, 1.4f, 1, 1.1f, 0.8f, 0.8f, 0.3f, 0);
		WorldStateArray[71] = new WorldState(1, 6, 1.4f, 1, 1.1f, 0.9f, 0.9f, 0.3f, 0);
		WorldStateArray[72] = new WorldState(1, 6, 1.4f, 1, 1.1f, 0.9f, 0.9f, 0.3f, 0);
		WorldStateArray[73] = new WorldState(8, 3, 1.45f, 1, 1.2f, 1, 0.9f, 0.35f, 4);
		WorldStateArray[74] = new WorldState(8, 3, 1.45f, 1, 1.2f, 1, 0.9f, 0.35f, 4);
		WorldStateArray[75] = new WorldState(8, 2, 1.45f, 1, 1.2f, 1.5f, 1.3f, 0.35f, 4);
		WorldStateArray[76] = new WorldState(8, 2, 1.45f, 1, 1.2f, 1.5f, 1.3f, 0.35f, 4);
		WorldStateArray[77] = new WorldState(8, 1, 1.5f, 1, 1.3f, 1.5f, 1.5f, 0.9f, 4);
		WorldStateArray[78] = new WorldState(8, 1, 1.5f, 1, 1.4f, 1.5f, 1.5f, 0.9f, 4);
		WorldStateArray[79] = new WorldState(8, 1, 1.5f, 1, 1.5f, 1.5f, 1.5f, 0.9f, 4);
		WorldStateArray[80] = new WorldState(8, 0.5f, 1.5f, 1, 1.6f, 1.5f, 1.5f, 0.9f, 4);
	}

	/// <summary>
	/// Copies every tuning value from the row for the current dead count into this object's fields.
	/// Time.timeScale takes worldSpeed as it was last computed by updateSpeeds, not the baseline
	/// read here, which is why the hyperspeed methods call updateSpeeds first.
	/// </summary>
	public virtual void updateWorldState() {
		UnityEngine.Debug.Log(UnityScript.Lang.UnityRuntimeServices.GetProperty(WorldStateArray[0], "attackFrequency"));
		targetNumEnemiesInRing = RuntimeServices.UnboxInt32(UnityScript.Lang.UnityRuntimeServices.GetProperty(WorldStateArray[numDead], "targetNumEnemiesInRing"));
		attackFrequency = RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty(WorldStateArray[numDead], "attackFrequency"));
		worldBaselineSpeed = RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty(WorldStateArray[numDead], "baselineSpeed"));
		playerBaselineSpeed = RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty(WorldStateArray[numDead], "playerSpeed"));
		enemyBaselineSpeed = RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty(WorldStateArray[numDead], "enemySpeed"));
		blockBaseline = RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty(WorldStateArray[numDead], "block"));
		dodgeBaseline = RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty(WorldStateArray[numDead], "dodge"));
		counterBaseline = RuntimeServices.UnboxSingle(UnityScript.Lang.UnityRuntimeServices.GetProperty(WorldStateArray[numDead], "counter"));
		// Adds to the pool instead of replacing it, so each call adds the current row's addEvil
		// again, including the calls made by startHyperspeed and endHyperspeed.
		needEvil = RuntimeServices.UnboxInt32(RuntimeServices.InvokeBinaryOperator("op_Addition", needEvil, UnityScript.Lang.UnityRuntimeServices.GetProperty(WorldStateArray[numDead], "addEvil")));
		UnityEngine.Time.timeScale = worldSpeed;
	}

	/// <summary>
	/// Counts enemies that are alive and not watching; reset to 0 first so the count reflects only
	/// the current frame.
	/// </summary>
	public virtual void updateNumEnemiesInRing() {
		numEnemiesInRing = 0;
		for (int i = 0; (i < EnemyArray.length); i = i + 1) {
			if (RuntimeServices.ToBool(isAliveArray[i]) && !RuntimeServices.ToBool(UnityScript.Lang.UnityRuntimeServices.GetProperty(AIGlobalsArray[i], "isWatching"))) {
				numEnemiesInRing = numEnemiesInRing + 1;
			}
		}
	}

	/// <summary>
	/// Counts from the alive flags instead of incrementing, so reporting the same index twice does
	/// not count one death twice.
	/// </summary>
	public virtual void updateNumDead() {
		numDead = 0;
		for (int i = 0; (i < isAliveArray.length); i = i + 1) {
			if (!RuntimeServices.ToBool(isAliveArray[i])) {
				numDead = numDead + 1;
			}
		}
		numLiving = numBaddies - numDead;
	}

	/// <summary>
	/// Order matters: WorldMusic and WorldEffects must be found before any music or effect call,
	/// and the world table must be built before updateWorldState indexes it with numDead, which is
	/// 0 here.
	/// </summary>
	public virtual void Awake() {
		MainCamera = GameObject.FindWithTag("MainCamera");
		this.WorldMusic = ((WorldMusic)(MainCamera.GetComponent("WorldMusic")));
		this.WorldEffects = ((WorldEffects)(this.gameObject.GetComponent("WorldEffects")));
		FillWorldWithBaddies();
		buildWorldArray();
		updateWorldState();
		StartCoroutine(awakeCleanupHack());
	}

	/// <summary>
	/// After 0.1 scaled seconds it resets the player's velocity fraction to 0, discarding any
	/// change made during the first moments, including the 0.001 starting value.
	/// </summary>
	public virtual IEnumerator awakeCleanupHack() {
		yield return new WaitForSeconds(0.1f);
		velocityPercentFull = 0;
	}

	/// <summary>
	/// Recounts the ring, then reapplies speeds each frame. Hyperspeed ends once real time passes
	/// HyperspeedStartTime + HyperspeedRealTime.
	/// </summary>
	public virtual void Update() {
		updateNumEnemiesInRing();
		updateSpeeds();
		if (inHyperspeed && !((HyperspeedStartTime + HyperspeedRealTime) >= Time.realtimeSinceStartup)) {
			endHyperspeed();
		}
	}

	/// <summary>
	/// Each speed is its baseline times the current hyperspeed multiplier; outside hyperspeed the
	/// multipliers are 1, so speeds equal the baselines.
	/// </summary>
	public virtual void updateSpeeds() {
		worldSpeed = worldBaselineSpeed * currHyperspeedWorldModifier;
		playerSpeed = playerBaselineSpeed * currHyperspeedPlayerModifier;
		enemySpeed = enemyBaselineSpeed * currHyperspeedEnemyModifier;
	}

	/// <summary>
	/// Shared throttle for all callers: returns 0 until attackFrequency seconds of scaled Time.time
	/// have passed since the last grant, then records the time and returns 1, 2 or 3, since the int
	/// upper bound of Random.Range is excluded. With a frequency of 6 and the last attack at 10, a
	/// call at 16.0 still gets 0. No attacks are granted during hyperspeed.
	/// </summary>
	public virtual int shouldIAttack() {
		int attack;
		if (!((timeLastAttack + attackFrequency) >= Time.time) && !inHyperspeed) {
			timeLastAttack = Time.time;
			attack = UnityEngine.Random.Range(1, 4);
		}
		else {
			attack = 0;
		}
		return attack;
	}

	/// <summary>
	/// Counts the caller in immediately, so several enemies asking in the same frame cannot all
	/// pass the same target before Update recounts.
	/// </summary>
	public virtual bool shouldIBeAttacker() {
		bool admitted;
		if (numEnemiesInRing < targetNumEnemiesInRing) {
			numEnemiesInRing = numEnemiesInRing + 1;
			admitted = true;
		}
		else {
			admitted = false;
		}
		return admitted;
	}

	/// <summary>
	/// Grants one evil admission per unit in needEvil and returns false once the pool is empty.
	/// </summary>
	public virtual bool shouldIBeEvilAttacker() {
		bool admitted;
		if (needEvil > 0) {
			needEvil = needEvil - 1;
			admitted = true;
		}
		else {
			admitted = false;
		}
		return admitted;
	}

	/// <summary>
	/// Order matters: the alive flag must change before the recount, and the recount must finish
	/// before the world state is read at the new numDead.
	/// </summary>
	public virtual void deadEnemy(int index) {
		isAliveArray[index] = false;
		updateNumDead();
		updateWorldState();
	}

	/// <summary>
	/// Spawns the two dead-fist prefabs at the given poses and gives both the same linear velocity
	/// VelAll and spin RotVel. Each rigidbody value is read, changed and written back through
	/// PropagateValueTypeChanges.
	/// </summary>
	public virtual void spawnDead(Vector3 PosLeftFist, Quaternion RotLeftFist, Vector3 PosRightFist, Quaternion RotRightFist, Vector3 VelAll, Vector3 RotVel) {
		object fist;
		object leftBody;
		fist = Instantiate(deadLeftFist, PosLeftFist, RotLeftFist);
		leftBody = UnityScript.Lang.UnityRuntimeServices.GetProperty(fist, "rigidbody");
		RuntimeServices.SetProperty(leftBody, "velocity", VelAll);
		UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] { new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(fist, "rigidbody", leftBody) });
		object leftSpinBody = UnityScript.Lang.UnityRuntimeServices.GetProperty(fist, "rigidbody");
		RuntimeServices.SetProperty(leftSpinBody, "angularVelocity", RotVel);
		UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] { new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(fist, "rigidbody", leftSpinBody) });
		fist = Instantiate(deadRightFist, PosRightFist, RotRightFist);
		object rightBody = UnityScript.Lang.UnityRuntimeServices.GetProperty(fist, "rigidbody");
		RuntimeServices.SetProperty(rightBody, "velocity", VelAll);
		UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] { new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(fist, "rigidbody", rightBody) });
		object rightSpinBody = UnityScript.Lang.UnityRuntimeServices.GetProperty(fist, "rigidbody");
		RuntimeServices.SetProperty(rightSpinBody, "angularVelocity", RotVel);
		UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] { new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(fist, "rigidbody", rightSpinBody) });
	}

	public virtual void spawnDeadPlr(Vector3 PosLeftFist, Quaternion RotLeftFist, Vector3 PosRightFist, Quaternion RotRightFist, Vector3 VelAll, Vector3 RotVel) {
		// Adds 10 upward to both fists' velocity; VelAll is a struct parameter, so the caller's
		// vector is unchanged.
		VelAll += new Vector3(0, 10, 0);
		object fist;
		object leftBody;
		fist = Instantiate(deadLeftFistPlr, PosLeftFist, RotLeftFist);
		leftBody = UnityScript.Lang.UnityRuntimeServices.GetProperty(fist, "rigidbody");
		RuntimeServices.SetProperty(leftBody, "velocity", VelAll);
		UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] { new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(fist, "rigidbody", leftBody) });
		object leftSpinBody = UnityScript.Lang.UnityRuntimeServices.GetProperty(fist, "rigidbody");
		RuntimeServices.SetProperty(leftSpinBody, "angularVelocity", RotVel);
		UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] { new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(fist, "rigidbody", leftSpinBody) });
		fist = Instantiate(deadRightFistPlr, PosRightFist, RotRightFist);
		object rightBody = UnityScript.Lang.UnityRuntimeServices.GetProperty(fist, "rigidbody");
		RuntimeServices.SetProperty(rightBody, "velocity", VelAll);
		UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] { new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(fist, "rigidbody", rightBody) });
		object rightSpinBody = UnityScript.Lang.UnityRuntimeServices.GetProperty(fist, "rigidbody");
		RuntimeServices.SetProperty(rightSpinBody, "angularVelocity", RotVel);
		UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] { new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(fist, "rigidbody", rightSpinBody) });
	}

	/// <summary>
	/// Spawns left fist, right fist and torso tells at the matching transforms and hands each its
	/// transform through PunchTellFollow.setFollow. spawnEvilPunchTell does the same with the evil
	/// prefabs.
	/// </summary>
	public virtual void spawnPunchTell(Transform lf, Transform rf, Transform ts) {
		object tell = Instantiate(leftFistTell, lf.position, lf.rotation);
		UnityScript.Lang.UnityRuntimeServices.Invoke(RuntimeServices.Invoke(tell, "GetComponent", new object[] {"PunchTellFollow"}), "setFollow", new object[] {lf}, typeof(MonoBehaviour));
		tell = Instantiate(rightFistTell, rf.position, rf.rotation);
		UnityScript.Lang.UnityRuntimeServices.Invoke(RuntimeServices.Invoke(tell, "GetComponent", new object[] {"PunchTellFollow"}), "setFollow", new object[] {rf}, typeof(MonoBehaviour));
		tell = Instantiate(torsoTell, ts.position, ts.rotation);
		UnityScript.Lang.UnityRuntimeServices.Invoke(RuntimeServices.Invoke(tell, "GetComponent", new object[] {"PunchTellFollow"}), "setFollow", new object[] {ts}, typeof(MonoBehaviour));
	}

	public virtual void spawnEvilPunchTell(Transform lf, Transform rf, Transform ts) {
		object tell = Instantiate(evilLeftFistTell, lf.position, lf.rotation);
		UnityScript.Lang.UnityRuntimeServices.Invoke(RuntimeServices.Invoke(tell, "GetComponent", new object[] {"PunchTellFollow"}), "setFollow", new object[] {lf}, typeof(MonoBehaviour));
		tell = Instantiate(evilRightFistTell, rf.position, rf.rotation);
		UnityScript.Lang.UnityRuntimeServices.Invoke(RuntimeServices.Invoke(tell, "GetComponent", new object[] {"PunchTellFollow"}), "setFollow", new object[] {rf}, typeof(MonoBehaviour));
		tell = Instantiate(evilTorsoTell, ts.position, ts.rotation);
		UnityScript.Lang.UnityRuntimeServices.Invoke(RuntimeServices.Invoke(tell, "GetComponent", new object[] {"PunchTellFollow"}), "setFollow", new object[] {ts}, typeof(MonoBehaviour));
	}

	/// <summary>
	/// Launches a pickup in three additive steps, each re-reading the current velocity: 10 straight
	/// up, then 1 to 10 units along the direction from the camera to loc, then -8 to 8 units along
	/// the horizontal perpendicular from Cross(direction, up).
	/// </summary>
	public virtual void spawnPUP(Transform loc) {
		object pup;
		Vector3 upVelocity;
		object upBody;
		Vector3 direction;
		Vector3 sideways;
		object sidewaysVelocity;
		pup = Instantiate(pupPrefab, loc.position, loc.rotation);
		upVelocity = new Vector3(0, 10, 0);
		upBody = UnityScript.Lang.UnityRuntimeServices.GetProperty(pup, "rigidbody");
		RuntimeServices.SetProperty(upBody, "velocity", upVelocity);
		UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] { new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(pup, "rigidbody", upBody) });
		direction = loc.position - MainCamera.transform.position;
		direction = direction.normalized;
		object outwardVelocity = RuntimeServices.InvokeBinaryOperator("op_Addition", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(pup, "rigidbody"), "velocity"), (UnityEngine.Random.Range(1.0f, 10.0f) * direction));
		object outwardBody = UnityScript.Lang.UnityRuntimeServices.GetProperty(pup, "rigidbody");
		RuntimeServices.SetProperty(outwardBody, "velocity", outwardVelocity);
		UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] { new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(pup, "rigidbody", outwardBody) });
		sideways = UnityEngine.Vector3.Cross(direction, UnityEngine.Vector3.up);
		sidewaysVelocity = RuntimeServices.InvokeBinaryOperator("op_Addition", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(pup, "rigidbody"), "velocity"), (UnityEngine.Random.Range(-8.0f, 8.0f) * sideways));
		object sidewaysBody = UnityScript.Lang.UnityRuntimeServices.GetProperty(pup, "rigidbody");
		RuntimeServices.SetProperty(sidewaysBody, "velocity", sidewaysVelocity);
		UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] { new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(pup, "rigidbody", sidewaysBody) });
	}

	/// <summary>
	/// Speeds are recomputed with the new multipliers before updateWorldState, so the timeScale it
	/// sets already includes the 0.3 world multiplier. The start time is recorded in real time for
	/// the end check in Update.
	/// </summary>
	public virtual void startHyperspeed() {
		currHyperspeedWorldModifier = HyperspeedWorldModifier;
		currHyperspeedPlayerModifier = HyperspeedPlayerModifier;
		updateSpeeds();
		updateWorldState();
		HyperspeedStartTime = Time.realtimeSinceStartup;
		inHyperspeed = true;
		this.WorldMusic.turnMusicOff();
		this.WorldEffects.fireInterstitial();
	}

	/// <summary>
	/// Restores the multipliers to 1 before updateWorldState, so timeScale returns to the baseline
	/// world speed. The player's velocity fraction also restarts from 0.
	/// </summary>
	public virtual void endHyperspeed() {
		currHyperspeedWorldModifier = 1;
		currHyperspeedPlayerModifier = 1;
		updateSpeeds();
		updateWorldState();
		inHyperspeed = false;
		velocityPercentFull = 0;
		this.WorldMusic.fadeMusicOn();
	}

	/// <summary>
	/// Remaining share of hyperspeed, from 1 at its start to 0 at its end; 6 real seconds into a
	/// 15-second span gives 1 - 6 / 15 = 0.6. The value is -1 when hyperspeed is not running.
	/// </summary>
	public virtual float hyperspeedPercentFull() {
		if (inHyperspeed) {
			return 1-(Time.realtimeSinceStartup-HyperspeedStartTime)/HyperspeedRealTime;
		}
		else {
			return -1;
		}
	}
	/// <summary>
	/// These pass straight through to the WorldMusic and WorldEffects components found in Awake, so
	/// they need Awake to have run first.
	/// </summary>
	public virtual void dipMusic() { this.WorldMusic.dipMusic(); }
	public virtual void turnMusicOff() { this.WorldMusic.turnMusicOff(); }
	public virtual void fadeMusicOn() { this.WorldMusic.fadeMusicOn(); }
	public virtual void endingBell() { this.WorldEffects.fireBell(); }
	public virtual void dyingAlarm() { this.WorldEffects.fireDyingAlarm(); }
	public virtual void Main() {
	}

}
