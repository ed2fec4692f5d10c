/*
 * Drives a boxer's fists and torso with keyframed poses and plays the matching sound clips. Each
 * frame it either plays a one-shot move (punch, hit reaction, block, dash) or a looping idle. Main
 * fills the pose tables, and Awake finds the fist, collider and torso children and fills the clip
 * arrays; both must have run before doAnim or Update read those tables. Update scales frame time
 * by speeds from OverseeEnemies, checks for a landing thump and counts down ragdoll time, then
 * advances doActive or doIdle. Those two blend from the last reached pose toward the next keyframe
 * and write the result through setPos. Other components start moves with doAnim, cancel them with
 * breakAnim and query state through isDoing, dontMove and inRagdoll.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[System.Serializable]
public class CharAnim : MonoBehaviour
{
	/// <summary>
	/// Chooses between the player and enemy paths: Awake fetches PlayerControl or AIGlobals by it,
	/// Update picks the speed by it, and doAnim and doActive pick sounds and tells by it, so it
	/// must be set before Awake runs.
	/// </summary>
	public bool isPlayer;
	
	/// <summary>
	/// Each fist Transform receives poses from setPos, its child Collider is active only while the
	/// targeted keyframe has a hit flag, and the FistPunch on that collider is stamped by doAnim at
	/// the start of each move.
	/// </summary>
	private Transform leftFist;
	private Transform leftFistCollider;
	private	FistPunch leftFistPunch;	
	
	private Transform rightFist;
	private Transform rightFistCollider;
	private	FistPunch rightFistPunch;	
	
	private Transform torso;
	
	/// <summary>
	/// Idle speed factor for this character, set once in Awake to 1 + (Random.value - 0.5)/4, which
	/// gives a value from 0.875 to 1.125; for example, Random.value 0.9 gives 1.1, so this
	/// character's idle loop runs 10% faster.
	/// </summary>
	private	float personMod;
	
	/// <summary>
	/// Limits the player's turn to target and swing sound to once per move: doAnim clears it and
	/// the first hit keyframe reached in doActive sets it.
	/// </summary>
	private	bool inPunch = false;
	
	private	PlayerControl PlayerControl;
	private	AIGlobals AIGlobals;
	private OverseeEnemies OverseeEnemies;
	
	//To anyone else using this script, this is isAnim, NOT isActive!
	public bool isAnim = false;
	/// <summary>
	/// Set while the reached or targeted keyframe has a hit flag, so breakAnim can't cancel a move
	/// mid-strike; doAnim and the end of a move clear it.
	/// </summary>
	public bool isLocked = false;
	/// <summary>
	/// Remaining ragdoll time in the same scaled units as timeDiff; any value above zero means
	/// ragdolled, and -1 means not.
	/// </summary>
	public float isRagdoll = -1;
	/// <summary>
	/// Recomputed on every doActive call: true when the next keyframe has a hit flag and is within
	/// 0.2 of being reached, or when a hit keyframe was just reached.
	/// </summary>
	public bool aboutToDamage;
	
	public AudioClip punchTell;
	public AudioClip falling;
	
	/// <summary>
	/// Filled from hook1 to hook9 by setupHookArray; doAnim plays a random one when a hook hit
	/// (move 4) or uppercut hit (move 9) starts.
	/// </summary>
	private Array hookArray = new Array();	
	public AudioClip hook1;
	public AudioClip hook2;
	public AudioClip hook3;
	public AudioClip hook4;
	public AudioClip hook5;
	public AudioClip hook6;
	public AudioClip hook7;
	public AudioClip hook8;
	public AudioClip hook9;
	
	/// <summary>
	/// Swing clips that playJab picks from on the player's jab-type moves.
	/// </summary>
	private Array jabSwingArray = new Array();
	public AudioClip jabS1;
	public AudioClip jabS2;
	public AudioClip jabS3;
	public AudioClip jabS4;
	public AudioClip jabS5;
	public AudioClip jabS6;
	public AudioClip jabS7;
	public AudioClip jabS8;
	public AudioClip jabS9;
	public AudioClip jabS10;
	public AudioClip jabS11;
	public AudioClip jabS12;
	public AudioClip jabS13;
	public AudioClip jabS14;
	public AudioClip jabS15;
	public AudioClip jabS16;
	
	/// <summary>
	/// Swing clips that playHook picks from on the player's hook and uppercut.
	/// </summary>
	private Array hookSwingArray = new Array();	
	public AudioClip hookS1;
	public AudioClip hookS2;
	public AudioClip hookS3;
	public AudioClip hookS4;
	public AudioClip hookS5;
	public AudioClip hookS6;
	public AudioClip hookS7;
	public AudioClip hookS8;
	public AudioClip hookS9;
	public AudioClip hookS10;
	public AudioClip hookS11;
	public AudioClip hookS12;
	public AudioClip hookS13;
	
	/// <summary>
	/// Played when a jab hit reaction (move 3) starts, as long as the one being hit still has
	/// health.
	/// </summary>
	private Array jabArray = new Array();	
	public AudioClip jab1;
	public AudioClip jab2;
	public AudioClip jab3;
	public AudioClip jab4;
	public AudioClip jab5;
	public AudioClip jab6;
	public AudioClip jab7;
	public AudioClip jab8;
	public AudioClip jab9;
	public AudioClip jab10;
	public AudioClip jab11;
	public AudioClip jab12;
	public AudioClip jab13;
	public AudioClip jab14;
	public AudioClip jab15;
	public AudioClip jab16;
	public AudioClip jab17;
	public AudioClip jab18;
	
	/// <summary>
	/// Played every time a block hit reaction (move 5) starts.
	/// </summary>
	private Array blockArray = new Array();	
	public AudioClip block1;
	public AudioClip block2;
	public AudioClip block3;
	public AudioClip block4;
	public AudioClip block5;
	public AudioClip block6;
	public AudioClip block7;
	
	/// <summary>
	/// Played every time a dash (move 6) starts.
	/// </summary>
	private Array dodgeArray = new Array();	
	public AudioClip dodge1;
	public AudioClip dodge2;
	public AudioClip dodge3;
	public AudioClip dodge4;
	public AudioClip dodge5;
	public AudioClip dodge6;

	/// <summary>
	/// Vertical velocity from the previous Update, which testThump compares with the current one.
	/// </summary>
	private	float lastYVel;
	/// <summary>
	/// Rise in vertical velocity within one frame above which testThump treats a falling ragdoll as
	/// having landed.
	/// </summary>
	private	float yVelDiff = 3;
	
	/// <summary>
	/// Keyframe lists filled by Main and stored in activeArray at the index that doAnim receives.
	/// </summary>
	public	Array jabAnim = new Array();
	
	public	Array hookAnim = new Array();
	
	public	Array uppercutAnim = new Array();
	
	public	Array jabHitAnim = new Array();
	
	public	Array hookHitAnim = new Array();
	
	public	Array blockHitAnim = new Array();
	
	public	Array dashAnim = new Array();
	
	public	Array fastJabAnim = new Array();
	
	public	Array fastJabLeftAnim = new Array();
	
	public	Array uppercutHitAnim = new Array();
	
	/// <summary>
	/// Index into activeArray of the current or last move; isDoing, isDashing, isHookHit and
	/// dontMove only trust it while isAnim is true.
	/// </summary>
	public int animCurr = 0;
	private int animTime = 0;
	/// <summary>
	/// Keyframe the active move is blending toward; doActive advances it each time that keyframe's
	/// timeTill has elapsed.
	/// </summary>
	private int nextAnimFrame = 0;
	
	/// <summary>
	/// Ten move lists in the order Main sets them: 0 jab, 1 hook, 2 uppercut, 3 jab hit, 4 hook
	/// hit, 5 block hit, 6 dash, 7 fast jab, 8 fast left jab, 9 uppercut hit.
	/// </summary>
	public Array activeArray = new Array();
	
	public	Array cheerIdle = new Array();
	
	public	Array attackIdle = new Array();
	
	public	Array blockIdle = new Array();

	/// <summary>
	/// Three looping idle lists: 0 cheer, 1 attack stance, 2 block stance.
	/// </summary>
	public Array idleArray = new Array();
	
	/// <summary>
	/// Starts at 2, so a character idles in the block stance until setIdle picks another loop.
	/// </summary>
	public int idleCurr = 2;
	private int idleTime = 0;
	/// <summary>
	/// Idle keyframe being blended toward; doIdle wraps it back to 0 after the last one.
	/// </summary>
	private int nextIdleFrame = 0;
	
	/// <summary>
	/// Scaled frame time computed at the top of Update; every timer in this class advances by it
	/// instead of raw Time.deltaTime.
	/// </summary>
	private	float timeDiff;
	
	/// <summary>
	/// Time since the last keyframe was reached, shared by doActive and doIdle; doAnim resets it,
	/// but setIdle does not.
	/// </summary>
	private	float timeBetweenFrames = 0;
	
	/// <summary>
	/// Pose captured at the last reached keyframe, the start of every blend; doActive and doIdle
	/// share these fields, so switching between a move and an idle continues from the current pose.
	/// </summary>
	private	Vector3 lastlp = new Vector3(0,0,0);
	private	Vector3 lastlr = new Vector3(0,0,0);
	private	Vector3 lastrp = new Vector3(0,0,0);
	private	Vector3 lastrr = new Vector3(0,0,0);
	private	Vector3 lasttp = new Vector3(0,0,0);
	private	Vector3 lasttr = new Vector3(0,0,0);

	

/// <summary>
/// Copies the inspector clips into the array by index so a sound can be picked by random index;
/// Awake calls this and the five methods like it once.
/// </summary>
public void setupHookArray()
{
	hookArray[0] = hook1;    
    hookArray[1] = hook2;
    hookArray[2] = hook3;
	hookArray[3] = hook4;
	hookArray[4] = hook5;
	hookArray[5] = hook6;
	hookArray[6] = hook7;
	hookArray[7] = hook8;
	hookArray[8] = hook9;
}
public void setupJabSwingArray()
{
	jabSwingArray[0] = jabS1;    
    jabSwingArray[1] = jabS2;
    jabSwingArray[2] = jabS3;
	jabSwingArray[3] = jabS4;
	jabSwingArray[4] = jabS5;
	jabSwingArray[5] = jabS6;
	jabSwingArray[6] = jabS7;
	jabSwingArray[7] = jabS8;
	jabSwingArray[8] = jabS9;
	jabSwingArray[9] = jabS10;
	jabSwingArray[10] = jabS11;
	jabSwingArray[11] = jabS12;
	jabSwingArray[12] = jabS13;
	jabSwingArray[13] = jabS14;
	jabSwingArray[14] = jabS15;
	jabSwingArray[15] = jabS16;
}

public void setupHookSwingArray()
{
	hookSwingArray[0] = hookS1;    
    hookSwingArray[1] = hookS2;
    hookSwingArray[2] = hookS3;
	hookSwingArray[3] = hookS4;
	hookSwingArray[4] = hookS5;
	hookSwingArray[5] = hookS6;
	hookSwingArray[6] = hookS7;
	hookSwingArray[7] = hookS8;
	hookSwingArray[8] = hookS9;
	hookSwingArray[9] = hookS10;
	hookSwingArray[10] = hookS11;
	hookSwingArray[11] = hookS12;
	hookSwingArray[12] = hookS13;
}

public void setupJabArray()
{
	jabArray[0] = jab1;    
    jabArray[1] = jab2;
    jabArray[2] = jab3;
	jabArray[3] = jab4;
	jabArray[4] = jab5;
	jabArray[5] = jab6;
	jabArray[6] = jab7;
	jabArray[7] = jab8;
	jabArray[8] = jab9;
	jabArray[9] = jab10;
	jabArray[10] = jab11;
	jabArray[11] = jab12;
	jabArray[12] = jab13;
	jabArray[13] = jab14;
	jabArray[14] = jab15;
	jabArray[15] = jab16;
	jabArray[16] = jab17;
	jabArray[17] = jab18;
}

public void setupBlockArray()
{
	blockArray[0] = block1;    
    blockArray[1] = block2;
    blockArray[2] = block3;
	blockArray[3] = block4;
	blockArray[4] = block5;
	blockArray[5] = block6;
	blockArray[6] = block7;
}
public void setupDodgeArray()
{
	dodgeArray[0] = dodge1;    
    dodgeArray[1] = dodge2;
    dodgeArray[2] = dodge3;
	dodgeArray[3] = dodge4;
	dodgeArray[4] = dodge5;
	dodgeArray[5] = dodge6;
}

/// <summary>
/// Plays the falling clip and always returns false.
/// </summary>
public bool fell()
{
	audio.PlayOneShot(falling);
	return false;
}

/// <summary>
/// True only while move 6, the dash, is playing.
/// </summary>
public bool isDashing() {
	if (isAnim && animCurr == 6) return true; else return false;
}

/// <summary>
/// Move 4 is the hook hit reaction.
/// </summary>
public bool isHookHit() {
	if (isAnim && animCurr == 4) return true; else return false;
}

/// <summary>
/// True only while a move plays and that move is anim.
/// </summary>
public bool isDoing(int anim) {
	if (isAnim && animCurr == anim) return true; else return false;
}

/// <summary>
/// True during moves 3 to 6 (jab hit, hook hit, block hit, dash) or while ragdolled; attacks 0 to 2
/// and 7 to 9 leave the character free to move.
/// </summary>
public bool dontMove() {
	if ((animCurr > 2 && animCurr < 7 && isAnim) || inRagdoll()) return true; else return false;
}

/// <summary>
/// Any positive time starts ragdoll; Update counts it down by timeDiff.
/// </summary>
public void setRagdoll(float tme) {
	isRagdoll = tme;
}
public bool inRagdoll() {
	return (isRagdoll > 0) ? true : false;
}

/// <summary>
/// Looks up a keyframe of the current move; callers must keep frame below that move's length.
/// </summary>
private CharPos activeFrame(int frame) {
	return (CharPos)((Array)activeArray[animCurr])[frame];
}

/// <summary>
/// Looks up a keyframe of the current idle loop, with the same bound on frame.
/// </summary>
private CharPos idleFrame(int frame) {
	return (CharPos)((Array)idleArray[idleCurr])[frame];
}

/// <summary>
/// Starts a move from keyframe 0 and blends to it from the current pose; index goes through
/// Convert.ToInt32 and must name one of the ten entries in activeArray.
/// </summary>
public void doAnim(object index) {
	animCurr = System.Convert.ToInt32(index);
	animTime = 0;
	nextAnimFrame = 0;
	isAnim = true;
	isLocked = false;
	// Fist colliders take keyframe 0's hit flags at once instead of waiting for doActive to reach
	// that keyframe.
	leftFistCollider.gameObject.active = activeFrame(nextAnimFrame).lHit;
	rightFistCollider.gameObject.active = activeFrame(nextAnimFrame).rHit;
	
	timeBetweenFrames = 0;
	
	// Both fists get the same random number (0 to 999999, since the integer Random.Range excludes
	// its upper bound) and the same move index, tagging them as one move.
	int rndmNum = Random.Range(0,1000000);
		leftFistPunch.rndmHitByIndex = rndmNum;
		leftFistPunch.hitBy = animCurr;
		rightFistPunch.rndmHitByIndex = rndmNum;
		rightFistPunch.hitBy = animCurr;
		
	// Cleared so that doActive can turn the player and play a swing sound once more for this move.
	inPunch = false;
	// On attack moves 0 to 2, 7 and 8, an enemy shows a tell effect from OverseeEnemies, chosen by
	// AIGlobals.isEvil, and plays punchTell; the player gets neither.
	if (animCurr < 3 || animCurr == 7 || animCurr == 8)
	{
		if (!isPlayer)
		{	
			if (AIGlobals.isEvil)
				OverseeEnemies.spawnEvilPunchTell(leftFist, rightFist, torso);
			else
				OverseeEnemies.spawnPunchTell(leftFist, rightFist, torso);
			audio.PlayOneShot(punchTell);
		}
	}		
	// An impact sound plays only if the character being hit still has health above zero, read from
	// PlayerControl or AIGlobals depending on isPlayer.
	if (animCurr == 3)
	{
			if (isPlayer && PlayerControl.health > 0)
			audio.PlayOneShot((AudioClip)jabArray[Random.Range(0,jabArray.length)]);
			if (!isPlayer && AIGlobals.health > 0)
			audio.PlayOneShot((AudioClip)jabArray[Random.Range(0,jabArray.length)]);
	}		
	else if (animCurr == 4 || animCurr == 9)
	{
			if (isPlayer && PlayerControl.health > 0)
			audio.PlayOneShot((AudioClip)hookArray[Random.Range(0,hookArray.length)]);
			if (!isPlayer && AIGlobals.health > 0)
			audio.PlayOneShot((AudioClip)hookArray[Random.Range(0,hookArray.length)]);
	}
	else if (animCurr == 5)
		audio.PlayOneShot((AudioClip)blockArray[Random.Range(0,blockArray.length)]);
	else if (animCurr == 6)
		audio.PlayOneShot((AudioClip)dodgeArray[Random.Range(0,dodgeArray.length)]);
}

/// <summary>
/// Ends the move only when it is unlocked; during hit keyframes the call does nothing and the move
/// runs on.
/// </summary>
public void breakAnim() {
	if (!isLocked) isAnim = false;
}

/// <summary>
/// Restarts the chosen idle loop at its first keyframe while keeping the elapsed time and last
/// pose, so the new loop blends on from wherever the fists are.
/// </summary>
public void setIdle(object index) {
	idleCurr = System.Convert.ToInt32(index);
	idleTime = 0;
	nextIdleFrame = 0;
}

/// <summary>
/// Finds the LeftFist, RightFist and Torso children, each fist's Collider, and the object tagged
/// World by name or tag; later calls fail on any of them that is missing.
/// </summary>
public void Awake()
{

	leftFist = transform.Find("LeftFist");
	leftFistCollider = leftFist.transform.Find("Collider");
	leftFistPunch = (FistPunch)leftFistCollider.GetComponent("FistPunch");
	
	rightFist = transform.Find("RightFist");
	rightFistCollider = rightFist.transform.Find("Collider");
	rightFistPunch = (FistPunch)rightFistCollider.GetComponent("FistPunch");
	
	torso = transform.Find("Torso");
	
	OverseeEnemies = (OverseeEnemies)GameObject.FindWithTag("World").GetComponent("OverseeEnemies");
	
	// For example, Random.value 0.2 gives 1 - 0.075 = 0.925.
	personMod = 1 + ((Random.value - 0.5f)/4);
	
	// Only the component for this side is fetched, and every later use of PlayerControl or
	// AIGlobals is guarded by isPlayer.
	if (isPlayer)
		PlayerControl = (PlayerControl)transform.GetComponent("PlayerControl");
	if (!isPlayer)
		AIGlobals = (AIGlobals)transform.GetComponent("AIGlobals");
		
	// The sound arrays must be filled before doAnim, playJab or playHook pick from them.
	setupHookArray();
	setupJabArray();
	setupBlockArray();
	setupDodgeArray();
	setupHookSwingArray();
	setupJabSwingArray();
}

public void Update() {
	if (isPlayer)
	{
		// The player's time scales by playerSpeed times getPlayerVelocity, so its moves and idle
		// speed up or slow down with that value; enemies scale by enemySpeed alone.
		timeDiff = Time.deltaTime * OverseeEnemies.playerSpeed * OverseeEnemies.getPlayerVelocity();
		Debug.Log(OverseeEnemies.getPlayerVelocity());
	}
	else
		timeDiff = Time.deltaTime * OverseeEnemies.enemySpeed;
		
	testThump();
	

	// For example, with isRagdoll at 0.05 and timeDiff at 0.1, the countdown reaches -0.05 this
	// frame and the landing check below runs.
	if (isRagdoll > 0) {
		isRagdoll -= timeDiff;
		
		// When time runs out while the body is above y = 2 or still falling faster than 0.1,
		// ragdoll is extended by 0.1 and checked again, so it keeps extending until the body
		// settles and then becomes -1.
		if (isRagdoll < 0)
			if (rigidbody.position.y > 2 || rigidbody.velocity.y < -0.1f)
				isRagdoll = 0.1f;
			else
				isRagdoll = -1;
	}
	
	if (isAnim)
		doActive();
	else
		doIdle();
}

/// <summary>
/// Plays the falling clip when a ragdoll's vertical velocity jumps up sharply from a fall; for
/// example, a previous velocity of -5 and a current one of -1 passes, because -1 &gt; -5 + 3 and -5
/// &lt; -1.
/// </summary>
public void testThump() {
	if (inRagdoll()) {
		if (rigidbody.velocity.y > lastYVel + yVelDiff && lastYVel < -1)
		audio.PlayOneShot(falling);
	}
	// Updated every frame, not only in ragdoll, so the comparison always has the previous frame's
	// value when ragdoll begins.
	lastYVel = rigidbody.velocity.y;
}

/// <summary>
/// The integer Random.Range(0, length) never returns length, so every index it gives is valid.
/// </summary>
public void playJab() {
	audio.PlayOneShot((AudioClip)jabSwingArray[Random.Range(0,jabSwingArray.length)]);
}

public void playHook() {
	audio.PlayOneShot((AudioClip)hookSwingArray[Random.Range(0,hookSwingArray.length)]);
}

/// <summary>
/// Adds timeDiff to the elapsed time. Once the target keyframe's timeTill is reached, that pose
/// becomes the new start, the lock and colliders are updated, and the target advances. The pose is
/// then blended by the fraction of elapsed time.
/// </summary>
public void doActive() {
	
	timeBetweenFrames += timeDiff;
	
	aboutToDamage = false;
	
	// Looks 0.2 ahead: if the target keyframe is nearly reached and the keyframe after it has a
	// hit flag, aboutToDamage is raised early; the length check keeps nextAnimFrame+1 in range.
	if (timeBetweenFrames + 0.2f > activeFrame(nextAnimFrame).timeTill && ((Array)activeArray[animCurr]).length > (nextAnimFrame+1))
	{
		aboutToDamage = (activeFrame(nextAnimFrame+1).lHit || activeFrame(nextAnimFrame+1).rHit);
	}
	
	
	if (timeBetweenFrames >= activeFrame(nextAnimFrame).timeTill) {
		lastlp = activeFrame(nextAnimFrame).lPos;
		lastlr = activeFrame(nextAnimFrame).lRot;
		lastrp = activeFrame(nextAnimFrame).rPos;
		lastrr = activeFrame(nextAnimFrame).rRot;
		lasttp = activeFrame(nextAnimFrame).tPos;
		lasttr = activeFrame(nextAnimFrame).tRot;
		
		
		

		// Reaching a hit keyframe locks the move against breakAnim.
		if (activeFrame(nextAnimFrame).lHit == true || activeFrame(nextAnimFrame).rHit == true) {
			aboutToDamage = true;
			isLocked = true;
			
			// Only for the player, only once per move, and never during move 4: turns to face the
			// target if there is one, then plays jab swing clips for moves 0, 7 and 8, or hook
			// swing clips for 1 and 2.
			if (isPlayer)
				if (!inPunch && animCurr != 4)
				{
					inPunch = true;
					
					if (PlayerControl.hasTarget())
					transform.LookAt(PlayerControl.returnTarget());
					if (animCurr == 0 || animCurr == 7 || animCurr == 8)
						playJab();
					else if (animCurr == 1 || animCurr == 2)
						playHook();
				}	
		}
		else
			isLocked = false;
		
		
		timeBetweenFrames = 0;
		nextAnimFrame++;
		
		// After the last keyframe the move ends and the next Update runs doIdle; returning here
		// keeps the blend below from indexing past the list.
		if (nextAnimFrame >= ((Array)activeArray[animCurr]).length) {
			isAnim = false;
			isLocked = false;
			return;
		}
		// Locks ahead of time when the new target has a hit flag, so breakAnim can't cancel the
		// blend into it.
		if (activeFrame(nextAnimFrame).lHit == true || activeFrame(nextAnimFrame).rHit == true)
			isLocked = true;
		
		// Colliders follow the target keyframe's hit flags, so a fist can already connect while
		// blending into a hit pose.
		leftFistCollider.gameObject.active = activeFrame(nextAnimFrame).lHit;
		rightFistCollider.gameObject.active = activeFrame(nextAnimFrame).rHit;
	}
	// tval runs from 0 to 1 over the target's timeTill; for example, with a timeTill of 0.4 and
	// 0.1 elapsed, tval is 0.25, a quarter of the way from the last pose. Vector3.Slerp clamps
	// values above 1.
	float tval = timeBetweenFrames/activeFrame(nextAnimFrame).timeTill;
	Vector3 nlp = Vector3.Slerp(lastlp,activeFrame(nextAnimFrame).lPos,tval);
	Vector3 nlr = Vector3.Slerp(lastlr,activeFrame(nextAnimFrame).lRot,tval);
	Vector3 nrp = Vector3.Slerp(lastrp,activeFrame(nextAnimFrame).rPos,tval);
	Vector3 nrr = Vector3.Slerp(lastrr,activeFrame(nextAnimFrame).rRot,tval);
	Vector3 ntp = Vector3.Slerp(lasttp,activeFrame(nextAnimFrame).tPos,tval);
	Vector3 ntr = Vector3.Slerp(lasttr,activeFrame(nextAnimFrame).tRot,tval);
	setPos(nlp,nlr,nrp,nrr,ntp,ntr);
	
	// Pushes forward by zOffset scaled by the elapsed time and by timeDiff, so the push grows
	// during the blend; for example, with zOffset 2, 0.1 elapsed and timeDiff 0.016, it moves 2 ×
	// 0.1 × 0.016 × 60 = 0.192 units this frame.
	if (activeFrame(nextAnimFrame).zOffset != 0)
	transform.position = transform.position + transform.forward * activeFrame(nextAnimFrame).zOffset * timeBetweenFrames * timeDiff * 60;
	// Turns about the vertical axis by rotOffset for each unit of timeDiff.
	if (activeFrame(nextAnimFrame).rotOffset != 0)
	transform.Rotate(new Vector3(0,activeFrame(nextAnimFrame).rotOffset * timeDiff,0));
	
}

/// <summary>
/// Runs the same blend as doActive, but it loops, ignores hit flags and runs at personMod speed.
/// </summary>
public void doIdle() {
	timeBetweenFrames += timeDiff * personMod;
	
	
	if (timeBetweenFrames >= idleFrame(nextIdleFrame).timeTill) {
		lastlp = idleFrame(nextIdleFrame).lPos;
		lastlr = idleFrame(nextIdleFrame).lRot;
		lastrp = idleFrame(nextIdleFrame).rPos;
		lastrr = idleFrame(nextIdleFrame).rRot;
		lasttp = idleFrame(nextIdleFrame).tPos;
		lasttr = idleFrame(nextIdleFrame).tRot;
		// Idle poses never hit, so both fist colliders are switched off at every idle keyframe.
		leftFistCollider.gameObject.active = false;
		rightFistCollider.gameObject.active = false;
		
		timeBetweenFrames = 0;
		nextIdleFrame++;
		
		// Wraps to keyframe 0, so the blend from the last keyframe back to the first closes the
		// loop.
		if (nextIdleFrame >= ((Array)idleArray[idleCurr]).length)
			nextIdleFrame = 0;
	}

	
	float tval = timeBetweenFrames/idleFrame(nextIdleFrame).timeTill;
	Vector3 nlp = Vector3.Slerp(lastlp,idleFrame(nextIdleFrame).lPos,tval);
	Vector3 nlr = Vector3.Slerp(lastlr,idleFrame(nextIdleFrame).lRot,tval);
	Vector3 nrp = Vector3.Slerp(lastrp,idleFrame(nextIdleFrame).rPos,tval);
	Vector3 nrr = Vector3.Slerp(lastrr,idleFrame(nextIdleFrame).rRot,tval);
	Vector3 ntp = Vector3.Slerp(lasttp,idleFrame(nextIdleFrame).tPos,tval);
	Vector3 ntr = Vector3.Slerp(lasttr,idleFrame(nextIdleFrame).tRot,tval);
	setPos(nlp,nlr,nrp,nrr,ntp,ntr);
}

/// <summary>
/// Writes the local positions and Euler angles of both fists and the torso relative to this
/// character.
/// </summary>
public void setPos(Vector3 lf, Vector3 lfr, Vector3 rf, Vector3 rfr, Vector3 t, Vector3 tr)
{
	leftFist.transform.localPosition = lf;
	leftFist.transform.localEulerAngles = lfr;

	rightFist.transform.localPosition = rf;
	rightFist.transform.localEulerAngles = rfr;

	torso.transform.localPosition = t;
	torso.transform.localEulerAngles = tr;

}

/// <summary>
/// Fills every move and idle keyframe list and the two index arrays; activeFrame and idleFrame have
/// nothing to read until this has run.
/// </summary>
public void Main() {
//Jab Animation
	jabAnim[0] = new CharPos(new Vector3(-0.8f,1.3f,0.5f),
							 new Vector3(0,0,0),
						     new Vector3(0.76f,1.183f,-0.41f),
						     new Vector3(-87,-180,87.16f),
						     new Vector3(0,1,0),
						     new Vector3(0,13.11f,0), .4f, 0, 0, false, false);
						     
	// Repeats frame 0 exactly, so the first step blends into this pose and the second holds it.
	jabAnim[1] = new CharPos(new Vector3(-0.8f,1.3f,0.5f),
							 new Vector3(0,0,0),
						     new Vector3(0.76f,1.183f,-0.41f),
						     new Vector3(-87,-180,87.16f),
						     new Vector3(0,1,0),
						     new Vector3(0,13.11f,0), .4f, 0, 0, false, false);
						     
	// Frames 2 and 3 share one pose, so the last step holds it before the move ends.
	jabAnim[2] = new CharPos(new Vector3(-0.8f,1.3f,0.122f),
							 new Vector3(0,0,0),
						     new Vector3(0.378f,1.29f,1.399f),
						     new Vector3(-2.91f,-1.62f,-5.902f),
						     new Vector3(-0.023f,0.983f,0.101f),
						     new Vector3(17.71f,-12.95f,0), .2f, 2, 0, false, true);
						     
	jabAnim[3] = new CharPos(new Vector3(-0.8f,1.3f,0.122f),
							 new Vector3(0,0,0),
						     new Vector3(0.378f,1.29f,1.399f),
						     new Vector3(-2.91f,-1.62f,-5.902f),
						     new Vector3(-0.023f,0.983f,0.101f),
						     new Vector3(17.71f,-12.95f,0), .3f, 0, 0, false, false);				
						     
//Hook Animation
	hookAnim[0] = new CharPos(new Vector3(-.369f,1.2809f,-1.7432f),
							 new Vector3(270,79.046f,0),
						     new Vector3(0.2512f,1.304f,0.6204f),
						     new Vector3(357.08f,358.3797f,354.0979f),
						     new Vector3(0.0328f,0.8f,-0.376f),
						     new Vector3(-40.287f,-20,1.7079f), .5f, 0, 0, false, false);
						     
	// Repeats frame 0, so the hook holds its opening pose for a second step.
	hookAnim[1] = new CharPos(new Vector3(-.369f,1.2809f,-1.7432f),
							 new Vector3(270,79.046f,0),
						     new Vector3(0.2512f,1.304f,0.6204f),
						     new Vector3(357.08f,358.3797f,354.0979f),
						     new Vector3(0.0328f,0.8f,-0.376f),
						     new Vector3(-40.287f,-20,1.7079f), .5f, 0, 0, false, false);
						     
	hookAnim[2] = new CharPos(new Vector3(-1.1376f,1.2809f,.3939f),
							 new Vector3(270, 172.82f,0),
						     new Vector3(.7864f,1.24f,.4535f),
						     new Vector3(358.2f,368.8523f,353.6664f),
						     new Vector3(.1322f,.9667f,-.08f),
						     new Vector3(16.552f,17,-.17f), .2f, 0.7f, 0, true, false);

	hookAnim[3] = new CharPos(new Vector3(-.0631f,1.281f,1.2911f),
							 new Vector3(270, 270.04f,0),
						     new Vector3(.917f,1.197f,-.173f),
						     new Vector3(361.34f, 396.3249f,353.5569f),
						     new Vector3(.1322f,.9667f,-.08f),
						     new Vector3(16.784f, 21.2913f,-5.49f), .2f, 0.7f, 0, true, false);
						     
	hookAnim[4] = new CharPos(new Vector3(.94438f, 1.0294f,.3979f),
							 new Vector3(270, 333.86f,0),
						     new Vector3(.8194f,1.19f,-.531f),
						     new Vector3(362.06f,402.7404f,353.7476f),
						     new Vector3(.1322f,.9667f,-.08f),
						     new Vector3(17.051f,32.6316f,.25f), .2f, 0.7f, 0, true, false);						     
						     
	// Same pose as frame 4, so the last step holds it.
	hookAnim[5] = new CharPos(new Vector3(.94438f, 1.0294f,.3979f),
							 new Vector3(270, 333.86f,0),
						     new Vector3(.8194f,1.19f,-.531f),
						     new Vector3(362.06f,402.7404f,353.7476f),
						     new Vector3(.1322f,.9667f,-.08f),
						     new Vector3(17.051f,32.6316f,.25f), .5f, 0, 0, false, false);						     
						     						     						     						     					     						     					     			     
//Uppercut Animation						     
	uppercutAnim[0] = new CharPos(new Vector3(-0.903f,0.4455f,0.168f),
							 new Vector3(-11.2f,0,-180),
						     new Vector3(0.804f,1.1f,0.508f),
						     new Vector3(0.398f,-90.112f,164.3188f),
						     new Vector3(-0.024f,0.709f,-0.123f),
						     new Vector3(52.08f,-9.715f,-2), .5f, 0, 0, false, false);
						     
	// Repeats frame 0, holding the opening pose.
	uppercutAnim[1] = new CharPos(new Vector3(-0.903f,0.4455f,0.168f),
							 new Vector3(-11.2f,0,-180),
						     new Vector3(0.804f,1.1f,0.508f),
						     new Vector3(0.398f,-90.112f,164.3188f),
						     new Vector3(-0.024f,0.709f,-0.123f),
						     new Vector3(52.08f,-9.715f,-2), .5f, 0, 0, false, false);	
						     							     						     
	uppercutAnim[2] = new CharPos(new Vector3(-0.751f,1.112f,1.499f),
							 new Vector3(-87.31f,0,-180),
						     new Vector3(0.803f,1.2567f,0.5547f),
						     new Vector3(0.39f,-90.11f,180),
						     new Vector3(-0.03f,0.9889f,-0.0359f),
						     new Vector3(2.44f,-2.9f,-1), .2f, 1, 0, true, false);	

	uppercutAnim[3] = new CharPos(new Vector3(-0.645f,2.449f,0.096f),
							 new Vector3(-72,-900,-1080),
						     new Vector3(0.802f,1.439f,0.0041f),
						     new Vector3(0.39f,-90.111f,193.151f),
						     new Vector3(-0.016f,0.954f,-0.3569f),
						     new Vector3(-10.68f,-2.58f,-1), .2f, 1, 0, true, false);	
						     						     						     						     						     
	// Same pose as frame 3, holding it before the move ends.
	uppercutAnim[4] = new CharPos(new Vector3(-0.645f,2.449f,0.096f),
							 new Vector3(-72,-900,-1080),
						     new Vector3(0.802f,1.439f,0.0041f),
						     new Vector3(0.39f,-90.111f,193.151f),
						     new Vector3(-0.016f,0.954f,-0.3569f),
						     new Vector3(-10.68f,-2.58f,-1), .4f, 0, 0, false, false);						     						     						     						     						     
//Jab Hit Animation
	jabHitAnim[0] = new CharPos(new Vector3(-0.79f,1.417f,-0.5855f),
							 new Vector3(-83,-149.1f,162.58f),
						     new Vector3(0.7897f,1.249f,-0.743f),
						     new Vector3(-75.54f,159.118f,-179.05f),
						     new Vector3(0,1.055f,-0.2658f),
						     new Vector3(-9.474f,-17.93f,3.049f), .1f, 0, 0, false, false);

	// Same pose as frame 0: the first step blends in and this one holds.
	jabHitAnim[1] = new CharPos(new Vector3(-0.79f,1.417f,-0.5855f),
							 new Vector3(-83,-149.1f,162.58f),
						     new Vector3(0.7897f,1.249f,-0.743f),
						     new Vector3(-75.54f,159.118f,-179.05f),
						     new Vector3(0,1.055f,-0.2658f),
						     new Vector3(-9.474f,-17.93f,3.049f), .4f, 0, 0, false, false);
						     
						     
	hookHitAnim[0] = new CharPos(new Vector3(-1.412f,1.168f,0.496f),
							 new Vector3(-71.78f,-90,-79.19f),
						     new Vector3(1.2548f,1.442f,-0.7363f),
						     new Vector3(-17.28f,102.44f,-93.862f),
						     new Vector3(0.0002f,1.0107f,-0.1409f),
						     new Vector3(0,-0,18.22f), .1f, 0, 1000, true, true);  
						     
	// Same pose as frame 0, held for the second step.
	hookHitAnim[1] = new CharPos(new Vector3(-1.412f,1.168f,0.496f),
							 new Vector3(-71.78f,-90,-79.19f),
						     new Vector3(1.2548f,1.442f,-0.7363f),
						     new Vector3(-17.28f,102.44f,-93.862f),
						     new Vector3(0.0002f,1.0107f,-0.1409f),
						     new Vector3(0,-0,18.22f), 1, 0, 1000, true, true);						     

    blockHitAnim[0] = new CharPos(new Vector3(-0.35507f,1.599065f,0.04164f),
							 new Vector3(-78.3021f,112.9869f,67.44232f),
						     new Vector3(0.2630678f,1.346571f,0.0223245f),
						     new Vector3(10.79182f,90,94.5414f),
						     new Vector3(-0.0184209f,1,-0.435456f),
						     new Vector3(-7.622108f,3.427971f,1.170548f), .1f, 0, 0, false, false);						     

    // Same pose as frame 0, held for the second step.
    blockHitAnim[1] = new CharPos(new Vector3(-0.35507f,1.599065f,0.04164f),
							 new Vector3(-78.3021f,112.9869f,67.44232f),
						     new Vector3(0.2630678f,1.346571f,0.0223245f),
						     new Vector3(10.79182f,90,94.5414f),
						     new Vector3(-0.0184209f,1,-0.435456f),
						     new Vector3(-7.622108f,3.427971f,1.170548f), .2f, 0, 0, false, false);		
						     
    dashAnim[0] = new CharPos(new Vector3(-0.9252f,0.678442f,0.303798f),
							 new Vector3(0,-110,90),
						     new Vector3(0.923306f,0.6098157f,0.3294916f),
						     new Vector3(-90,110,90),
						     new Vector3(0.0328874f,0.4958504f,0.4507847f),
						     new Vector3(70,0,0), .2f, 1.5f, 0, false, false);						     
    // Both dash keyframes are identical.
    dashAnim[1] = new CharPos(new Vector3(-0.9252f,0.678442f,0.303798f),
							 new Vector3(0,-110,90),
						     new Vector3(0.923306f,0.6098157f,0.3294916f),
						     new Vector3(-90,110,90),
						     new Vector3(0.0328874f,0.4958504f,0.4507847f),
						     new Vector3(70,0,0), .2f, 1.5f, 0, false, false);						     


	 //fast Jab Animation
	fastJabAnim[0] = new CharPos(new Vector3(-0.8f,1.3f,0.5f),
							 new Vector3(0,0,0),
						     new Vector3(0.76f,1.183f,-0.41f),
						     new Vector3(-87,-180,87.16f),
						     new Vector3(0,1,0),
						     new Vector3(0,13.11f,0), .15f, 0, 0, false, false);
						     
	// Reuses jab frame 2's pose in a three-step move without the jab's repeated opening frame.
	fastJabAnim[1] = new CharPos(new Vector3(-0.8f,1.3f,0.122f),
							 new Vector3(0,0,0),
						     new Vector3(0.378f,1.29f,1.399f),
						     new Vector3(-2.91f,-1.62f,-5.902f),
						     new Vector3(-0.023f,0.983f,0.101f),
						     new Vector3(17.71f,-12.95f,0), .15f, 0.5f, 0, false, true);
						     
	fastJabAnim[2] = new CharPos(new Vector3(-0.8f,1.3f,0.122f),
							 new Vector3(0,0,0),
						     new Vector3(0.378f,1.29f,1.399f),
						     new Vector3(-2.91f,-1.62f,-5.902f),
						     new Vector3(-0.023f,0.983f,0.101f),
						     new Vector3(17.71f,-12.95f,0), .05f, 0.5f, 0, false, false);

	 //fast Jab Left Animation
	fastJabLeftAnim[0] = new CharPos(new Vector3(-0.76f,1.183f,-0.41f),
							 new Vector3(-87,-180,87.16f),
						     new Vector3(0.8f,1.3f,0.5f),
						     new Vector3(0,0,0),
						     new Vector3(0,1,0),
						     new Vector3(0,-13.11f,0), .15f, 0, 0, false, false);
						     
	// Mirrors the fast jab: the fist poses swap sides with x negated, and the torso turn flips
	// sign.
	fastJabLeftAnim[1] = new CharPos(new Vector3(-0.378f,1.29f,1.399f),
							 new Vector3(-2.91f,-1.62f,-5.902f),
						     new Vector3(0.8f,1.3f,0.122f),
						     new Vector3(0,0,0),
						     new Vector3(-0.023f,0.983f,0.101f),
						     new Vector3(17.71f,12.95f,0), .15f, 0.5f, 0, true, false);
						     
	fastJabLeftAnim[2] = new CharPos(new Vector3(-0.378f,1.29f,1.399f),
							 new Vector3(-2.91f,-1.62f,-5.902f),
						     new Vector3(0.8f,1.3f,0.122f),
						     new Vector3(0,0,0),
						     new Vector3(-0.023f,0.983f,0.101f),
						     new Vector3(17.71f,12.95f,0), .05f, 0.5f, 0, false, false);
						     						     						     					     						     
//Uppercut Hit Animation						     
	uppercutHitAnim[0] = new CharPos(new Vector3(-0.79f,1.417f,-0.5855f),
							 new Vector3(-83,-149.1f,162.58f),
						     new Vector3(0.7897f,1.249f,-0.743f),
						     new Vector3(-75.54f,159.118f,-179.05f),
						     new Vector3(0,1.055f,-0.2658f),
						     new Vector3(-9.474f,-17.93f,3.049f), .1f, 0, 0, false, false);

	// Same poses and values as jabHitAnim.
	uppercutHitAnim[1] = new CharPos(new Vector3(-0.79f,1.417f,-0.5855f),
							 new Vector3(-83,-149.1f,162.58f),
						     new Vector3(0.7897f,1.249f,-0.743f),
						     new Vector3(-75.54f,159.118f,-179.05f),
						     new Vector3(0,1.055f,-0.2658f),
						     new Vector3(-9.474f,-17.93f,3.049f), .4f, 0, 0, false, false);

//Set Them In An Array
	activeArray[0] = jabAnim;
	// These indices are the ones doAnim, isDoing, dontMove and the sound choices in doAnim and
	// doActive refer to.
	activeArray[1] = hookAnim;
	activeArray[2] = uppercutAnim;
	activeArray[3] = jabHitAnim;
	activeArray[4] = hookHitAnim;
	activeArray[5] = blockHitAnim;
	activeArray[6] = dashAnim;
	activeArray[7] = fastJabAnim;
	activeArray[8] = fastJabLeftAnim;
	activeArray[9] = uppercutHitAnim;
	
//Idle Animation
	cheerIdle[0] = new CharPos(new Vector3(-0.884f,2.297f,0.5f),
							 new Vector3(0,0,-3.603f),
						     new Vector3(1.0507f,2.073f,0.5f),
						     new Vector3(0,0,-3.603f),
						     new Vector3(0,1,0),
						     new Vector3(0,0,-3.603f), .5f, 0, 0, false, false);
						     
	// Frame 3 repeats this pose, so the loop runs 0, 1, 2, 1 and then wraps back to 0.
	cheerIdle[1] = new CharPos(new Vector3(-0.757f,1.978f,0.5f),
							 new Vector3(0,0,0.1f),
						     new Vector3(0.795f,1.930f,0.5f),
						     new Vector3(0,0,0.101f),
						     new Vector3(0,1,0),
						     new Vector3(0,0,0), .5f, 0, 0, false, false);

	cheerIdle[2] = new CharPos(new Vector3(-1,2.178f	,0.5f),
							 new Vector3(0,0,3.5758f),
						     new Vector3(0.953f,2.179f	,0.5f),
						     new Vector3(0,0,3.0358f),
						     new Vector3(0.0342f,0.992f,0),
						     new Vector3(0,0,3.035f), .5f, 0, 0, false, false);
	
	
	cheerIdle[3] = new CharPos(new Vector3(-0.757f,1.978f,0.5f),
							 new Vector3(0,0,0.1f),
						     new Vector3(0.795f,1.930f,0.5f),
						     new Vector3(0,0,0.101f),
						     new Vector3(0,1,0),
						     new Vector3(0,0,0), .5f, 0, 0, false, false);
	// Four keyframes with the same timing that sway the stance slightly on each loop.
	attackIdle[0] = new CharPos(new Vector3(-0.889f,1.6355f,0.1131f),
							 new Vector3(-90,91.531f,0),
						     new Vector3(0.8881f,1.407f,0.4473f),
						     new Vector3(0,-2,-101),
						     new Vector3(0,1,-0.14f),
						     new Vector3(1.722f,3.618f,1.16f), .4f, 0, 0, false, false);
						     
	attackIdle[1] = new CharPos(new Vector3(-0.89488f,	1.586f,-0.152f),
							 new Vector3(-88,90.84f,0),
						     new Vector3(0.8787f	,1.336f	,0.535f),
						     new Vector3(0,-2.5f	,-93.62f),
						     new Vector3(0,1,-0.1409f),
						     new Vector3(1.559f,	11.00383f	, 1.3725f), .4f, 0, 0, false, false);
						     
	attackIdle[2] = new CharPos(new Vector3(-0.8902f	,1.53955f,	-0.02492f),
							 new Vector3(-90,91.5f,0),
						     new Vector3(0.891908f	,1.304878f	,0.4171977f),
						     new Vector3(0	,-1.48f	,-85.42f),
						     new Vector3(0,1,-0.1409f),
						     new Vector3(4.997519f	,22.0299f	,1.648844f), .4f, 0, 0, false, false);
						     
	attackIdle[3] = new CharPos(new Vector3(-0.883f	,1.515586f,0.21792f),
							 new Vector3(-93,90.75f,0),
						     new Vector3(0.8875f	,1.336605f	,0.31752f),
						     new Vector3(0	,-1.48f	,-90.17f),
						     new Vector3(0,1,-0.1409f),
						     new Vector3(6.233333f,19.6862f,1.597977f), .4f, 0, 0, false, false);

//Block Animation
	blockIdle[0] = new CharPos(new Vector3(-0.36f,1.25f,0.55f),
							 new Vector3(-90,180,0),
						     new Vector3(0.36f,1.25f,0.55f),
						     new Vector3(0,90,-90),
						     new Vector3(0,1,-0.14f),
						     new Vector3(18,0,0), .3f, 0, 0, false, false);
						     
	// Frame 2 repeats frame 0, so the block loop alternates between a lean one way, the center and
	// a lean the other way.
	blockIdle[1] = new CharPos(new Vector3(-0.36f,1.212f,0.59f),
							 new Vector3(-90,180,0),
						     new Vector3(0.36f,1.32f,0.49f),
						     new Vector3(0,90,-90),
						     new Vector3(0,1,-0.142f),
						     new Vector3(17.81f,8.57f,2.64f), .3f, 0, 0, false, false);
						     
	blockIdle[2] = new CharPos(new Vector3(-0.36f,1.25f,0.55f),
							 new Vector3(-90,180,0),
						     new Vector3(0.36f,1.25f,0.55f),
						     new Vector3(0,90,-90),
						     new Vector3(0,1,-0.14f),
						     new Vector3(18,0,0), .3f, 0, 0, false, false);
						     
	blockIdle[3] = new CharPos(new Vector3(-0.36f,1.28f,0.50f),
							 new Vector3(-90,180,0),
						     new Vector3(0.36f,1.20f,0.62f),
						     new Vector3(0,90,-90),
						     new Vector3(0,1,-0.142f),
						     new Vector3(17.9f,-8.53f,-1.29f), .3f, 0, 0, false, false);						     
	//Set Them In An Array
	idleArray[0] = cheerIdle;
	// The order here is what setIdle's index refers to.
	idleArray[1] = attackIdle;
	idleArray[2] = blockIdle;
}
}
