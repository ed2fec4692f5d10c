/*
 * Drives an enemy that is close to the player. It keeps the enemy on the ground, facing the
 * player, and within a distance band: it closes in beyond 2.5, backs off inside 1.2 and drifts at
 * random in between. Beyond 7 it hands control to the walk-to state. About every 0.2 seconds it
 * reacts to the player's current animation: while targeted it may block or dodge, and while not
 * targeted it may counter. It also toggles blocking at random intervals and asks OverseeEnemies
 * whether to attack. Evil enemies add 0.3 to each reaction chance.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class AIStateAttacking : MonoBehaviour
{
	private Transform thePlayer;
	private Transform theWorld;
	private PlayerControl PlayerControl;
	private CharAnim PlayerAnim;
	private OverseeEnemies OverseeEnemies;
	private CharAnim CharAnim;
	private AIGlobals AIGlobals;
	private float walkSpeed = 3.5f;
	private float blockModifier = 0.7f;
	private float lostDist = 7;
	private float outerRange = 2.5f;
	private float innerRange = 1.2f;
	private float velAround = 0;
	private float maxVelAround = 1;
	private float velIO = 0;
	private float maxVelIO = 0.5f;
	private float decisionLoopTime = 0.2f;
	private float decisionLoopCurr = 0;
	private float blockSwitchTimeMax = 20;
	private float blockSwitchTimeCurr = 10;
	private float blockSwitchTimeLast;
	private int lastCharAnim = -1;
	private float evilBonusValue = 0.3f;
	private float lastOneTwo;
	private bool lastWasTargeted = false;

	public virtual void Awake ()
	{
		// Random jitter of up to ±0.05 s so that enemies do not all decide on the same frame.
		decisionLoopTime += Random.Range(-0.05f, 0.05f);
		thePlayer = GameObject.FindWithTag("Player").transform;
		theWorld = GameObject.FindWithTag("World").transform;
		OverseeEnemies = (OverseeEnemies)theWorld.GetComponent("OverseeEnemies");
		PlayerControl = (PlayerControl)thePlayer.GetComponent("PlayerControl");
		PlayerAnim = (CharAnim)thePlayer.GetComponent("CharAnim");
		CharAnim = (CharAnim)GetComponent("CharAnim");
		AIGlobals = (AIGlobals)GetComponent("AIGlobals");
		blockSwitchTimeLast = Time.time;
		AIGlobals.startNotBlocking();
	}

	public virtual void Update ()
	{
		// Movement and decisions pause during ragdoll, dashing, or while isLocked is true, which
		// dodge sets.
		if (CharAnim.inRagdoll() || !thePlayer || CharAnim.isLocked || CharAnim.isDashing()) {
			return;
		}
		Vector3 position = transform.position;
		position.y = 0;
		transform.position = position;
		transform.LookAt(thePlayer.transform);
		Vector3 myFlatPos = flat(transform.position);
		Vector3 playerFlatPos = flat(thePlayer.transform.position);
		float distance = Vector3.Distance(myFlatPos, playerFlatPos);
		Vector3 awayFromPlayer = ((myFlatPos - playerFlatPos) / distance);
		float speedModifier = 1;
		if (AIGlobals.isBlocking) {
			speedModifier = blockModifier;
		}
		if (distance > lostDist) {
			AIGlobals.setWalkTo();
		} else {
			if (distance > outerRange) {
				transform.position -= (walkSpeed * awayFromPlayer * Time.deltaTime * speedModifier * OverseeEnemies.enemySpeed);
				velIO = -maxVelIO;
			} else if (distance < innerRange) {
				transform.position += (walkSpeed * awayFromPlayer * Time.deltaTime * speedModifier * OverseeEnemies.enemySpeed);
				velIO = maxVelIO;
			} else {
				// Inside the band the speeds follow a small random walk, clamped by limiter, so
				// the enemy circles and sways around the player.
				velIO += Random.Range(-0.05f, 0.05f);
				velIO = limiter(velIO, maxVelIO);
				velAround += Random.Range(-0.05f, 0.05f);
				velAround = limiter(velAround, maxVelAround);
				Vector3 sideways = Vector3.Cross(awayFromPlayer, Vector3.up);
				transform.position = (transform.position + ((((velIO * awayFromPlayer * Time.deltaTime * speedModifier) * OverseeEnemies.enemySpeed) + ((velAround * sideways * Time.deltaTime * speedModifier) * OverseeEnemies.enemySpeed))));
			}
			decisionLoopCurr += Time.deltaTime;
			if (decisionLoopCurr > decisionLoopTime) {
				decisionLoopCurr = 0;
				int playerAnim;
				if (!PlayerAnim.isAnim) {
					playerAnim = (-1);
				} else {
					playerAnim = PlayerAnim.animCurr;
				}
				// Animations 8 and 7 are treated as one move, so switching between them does not
				// trigger a new reaction.
				if (playerAnim == 8) {
					playerAnim = 7;
				}
				// Every 2 seconds of real time the remembered animation is cleared, so a move the
				// player keeps repeating is judged again.
				if (Time.realtimeSinceStartup > lastOneTwo + 2) {
					lastOneTwo = Time.realtimeSinceStartup;
					lastCharAnim = (-1);
				}
				// The enemy reacts only when the player's animation or its own targeted status has
				// changed since the last decision.
				if (playerAnim != lastCharAnim || lastWasTargeted != AIGlobals.isTargeted) {
					lastWasTargeted = AIGlobals.isTargeted;
					lastCharAnim = playerAnim;
					if (AIGlobals.isTargeted) {
						switch (playerAnim){
							case 0:
							case 7:
							case 8:
							{
								// For example, with blockBaseline 0.6 and playerHookLikelyhood
								// 0.25, a normal enemy blocks with chance 0.6 × 0.75 = 0.45, and
								// an evil one with chance 0.75.
								if (OverseeEnemies.blockBaseline * (1 - OverseeEnemies.playerHookLikelyhood) + evilBonus() > Random.Range(0f, 1f)) {
									AIGlobals.setBlocking();
								}
								break;
							}
							case 1:
							case 2:
							{
								if (PlayerAnim.aboutToDamage) {
									if (OverseeEnemies.dodgeBaseline * OverseeEnemies.playerHookLikelyhood + evilBonus() > Random.Range(0f, 1f)) {
										dodge();
									}
								} else {
									// The move is not yet about to hit, so the memory is cleared
									// to check it again on the next decision.
									lastCharAnim = (-1);
								}
								break;
							}
						}
						
					} else {
						switch (playerAnim){
							case 0:
							case 1:
							case 2:
							case 7:
							case 8:
							{
								if (OverseeEnemies.counterBaseline + evilBonus() > Random.Range(0f, 1f)) {
									// The integer range excludes 3, so the counter plays animation
									// 0, 1 or 2.
									CharAnim.doAnim(Random.Range(0, 3));
								}
								break;
							}
						}
						
					}
				}
				// The first toggle comes 10 s after Awake. Later intervals are random floats from
				// 0 to 20 s.
				if (Time.time > blockSwitchTimeLast + blockSwitchTimeCurr) {
					blockSwitchTimeCurr = Random.Range(0, blockSwitchTimeMax);
					blockSwitchTimeLast = Time.time;
					AIGlobals.toggleBlocking();
				}
				// A return value of 0 means no attack; any other value n plays animation n − 1.
				int attack = OverseeEnemies.shouldIAttack();
				if (attack != 0) {
					CharAnim.doAnim((attack - 1));
				}
			}
		}
	}

	public virtual float evilBonus ()
	{
		if (!AIGlobals.isEvil) {
			return 0;
		} else {
			return evilBonusValue;
		}
	}

	public virtual void dodge ()
	{
		// The vector is not flattened or normalised, so the sideways offset of up to ±2 times it
		// grows with distance to the player.
		Vector3 awayFromPlayer = (transform.position - thePlayer.transform.position);
		Vector3 target = transform.position;
		target += (Random.Range(0f, 1f) * awayFromPlayer);
		target += (Random.Range(-2f, 2f) * Vector3.Cross(awayFromPlayer, Vector3.up));
		transform.LookAt(target);
		CharAnim.doAnim(6);
		// Update returns early while isLocked stays true.
		CharAnim.isLocked = true;
	}

	public virtual Vector3 flat ( object vect  )
	{
		return new Vector3(RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(vect, "x")), 0, RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(vect, "z")));
	}

	public virtual float limiter ( object varToLimit , object amount  )
	{
		// Clamps the value to the range [−amount, amount]; with amount 0.5, 0.53 becomes 0.5 and
		// −0.7 becomes −0.5.
		return RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", varToLimit, amount)) ? RuntimeServices.UnboxSingle(amount) : !RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", varToLimit, RuntimeServices.InvokeUnaryOperator("op_UnaryNegation", amount))) ? RuntimeServices.UnboxSingle(varToLimit) : RuntimeServices.UnboxSingle(RuntimeServices.InvokeUnaryOperator("op_UnaryNegation", amount));
	}

	public virtual void Main ()
	{
	}
}
