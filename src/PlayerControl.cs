using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;
using Boo.Lang.Runtime;

	/// <summary>
	/// Attached to the Player root. Reads input each frame, moves the fighter relative to the
	/// camera, and keeps the list of enemies in targeting range.
	/// </summary>
	[Serializable()]
	public class PlayerControl : MonoBehaviour
	{
		private float walkMaxSpeed = 2.0f; /**< Max X-Z walk speed. */
		private float maxYSpeed = 4; /**< Max Y speed. */
		private float WalkMaxAnimSpeed = 0.22f; /**< Max X-Z walk/running speed while anim is playing */
		private float WalkMaxBlockSpeed = 0.66f; /**< Max X-Z walk/running speed while blocking */
		
		public bool isBlocking = false; /**< Whether or not player is blocking. */
		public float health = 100; /**< Player health. */
		public AudioClip pupSound; /**< Powerup sound effect. */
		
		private UnityScript.Lang.Array isTargeting = new UnityScript.Lang.Array(); /**< List of enemies currently targeted by player. */
		
		private OverseeEnemies OverseeEnemies; /**< OverseeEnemies attached script reference. */
		
		private CharAnim CharAnim; /**< CharAnim attached script reference. */
		
		private Transform MainCamera; /**< The Main Camera GameObject's Transform. */
		public Transform camTarget; /**< Transform to focus the camera on. */
		private PlayerCamera PlayerCamera; /**< PlayerCamera attached script reference. */
		
		private Vector3 lastPosition; /**< Vector3 for the last X-Z position of the player. Used for the facing function. */
		
		private bool jabFired = false; /**< Whether or not the jab button was pressed. Prevents hold down causing rapid jabs. */
		private bool hookFired = false; /**< Whether or not the hook button was pressed. Prevents hold down causing rapid hooks. */
		private bool lastJabRight = false; /**< Whether last jab was from the player's right. Determines whether the next jab was left or right. */
		
		private bool dashFired = false; /**< Whether or not the dash button was pressed. */
		private float timeBetweenDashes = 0.6f; /**< The time required delay between dashes. */
		private float lastDashTime = 0; /**< Last time a dash was triggered. */
		
		private float numPups = 0; /**< Number of filled PUPs. */
		private int maxPups = 4; /**< Max number of filled PUPs. */
		
		private Quaternion lastOrientation;
		
		/// <summary>
		/// Sets health back to 100 a short time after Awake, so anything that changed health in the
		/// first 0.2 seconds is overwritten.
		/// </summary>
		public virtual IEnumerator startupCleanup(){
			yield return new WaitForSeconds(0.2f);
			health = 100;
		}
		
		// Powerup pickup method.
		public virtual void  addPUP (){
			// The counter never passes maxPups, and the pickup sound plays only while there is
			// room.
			if (!(numPups >= maxPups)){
				numPups += 1;
				audio.PlayOneShot(pupSound);
			}
			// Filling the last slot starts hyperspeed and empties the counter in the same call, so
			// the display then shows 0, not 4.
			if (numPups == maxPups){
				OverseeEnemies.startHyperspeed();
				
				numPups = 0;
			}
			// DisplayPUP is looked up by name and called through the runtime, so renaming setPUPS
			// breaks this only when it runs.
			UnityRuntimeServices.Invoke(MainCamera.GetComponent("DisplayPUP"), "setPUPS", new object[] {numPups}, typeof(MonoBehaviour));
		}
		
		// Methods used for adding and removing enemies from the targeting array.
		public virtual void  isTargetingAdd ( Transform targ  ){
			// Nothing checks for duplicates, so the same enemy is added again if its trigger
			// enters twice.
			isTargeting.Push(targ);
		}
		
		public virtual void  isTargetingRemove ( Transform targ  ){
			for (int i = isTargeting.length - 1; i >= 0; i--){
				if (RuntimeServices.EqualityOperator(targ.GetInstanceID(), RuntimeServices.Invoke(isTargeting[i], "GetInstanceID", new object[0] {}))){
					isTargeting.RemoveAt(i);
				}
			}
		}
		
		public virtual bool  hasTarget (){
			// True when at least one enemy is in the list.
			return isTargeting.length > 0;
		}
		
		// Returns the first targeted enemy, or null when no enemy is targeted.
		public virtual Transform  returnTarget (){
			if (isTargeting.length <= 0){
				return null;
			}
			else{
				// Push appends, so index 0 is the enemy that has been targeted longest.
				return ((Transform)(isTargeting[0]));
			}
		}
		
		public virtual void  Awake (){
			CharAnim = ((CharAnim)(this.GetComponent("CharAnim")));
			// Needs an object tagged MainCamera that also carries PlayerCamera and DisplayPUP.
			MainCamera = GameObject.FindWithTag("MainCamera").transform;
			PlayerCamera = ((PlayerCamera)(MainCamera.GetComponent("PlayerCamera")));
			CharAnim.setIdle(1);
			
			// Starts one unit behind so the first faceSomewhere keeps the spawn facing, not a
			// zero-length look direction.
			lastPosition = transform.position - transform.forward;
			
			UnityRuntimeServices.Invoke(MainCamera.GetComponent("DisplayPUP"), "setPUPS", new object[] {numPups}, typeof(MonoBehaviour));
			
			OverseeEnemies = ((OverseeEnemies)(GameObject.FindWithTag("World").GetComponent("OverseeEnemies")));
			StartCoroutine_Auto(startupCleanup());
		}
		
		/**<p>Handles all player input. Called once per frame automatically by Unity.</p>
		
		<p>Returns while the game is paused or the character is in ragdoll.</p>
		
		<p>First: zeroes out the Y position of the player.</p>
		
		<p>Next: takes the axis and button inputs. Where a button isn't pressed, the matching key is read instead, and the W/S/A/D keys override the axes.</p>
		
		<p>Then: inputVelocity is calculated as the sum of the squares of the input directions. FaceBlock boolean is updated based on whether or not the velocity is greater than 0.8 for the Hook input.</p>
		
		<p>Next: while not blocking, the block button/key was pressed. Sets the player into a blocking state. While blocking, the block key/button has been released. Sets the player out of the blocking state.</p>
		
		<p>If: jab is pressed and not hold down (when jabFired is false). Checks if anim is doing jab left or jab right with the isDoing(#) CharAnim method. If neither, play one, or the other, depending on lastJabRight. Flips lastJabRight for the next jab. Calls OverseeEnemies.addJab to send damage to attacking enemies.</p>
		
		<p>Else If: jab is released, reset jabFired.</p>
		
		<p>Identical if / else if for hook, where faceBlock picks the hook anim.</p>
		
		<p>If: CharAnim.isLocked, can't move while an anim is playing, return (exit the rest of Update()).</p>
		
		<p>Next: runSpeed starts at walkMaxSpeed and is reduced while blocking (isBlocking). A dash is played when the dash input is pressed and enough time has passed since the last dash.</p>
		
		<p>If: movement is indicated by the input.</p>
		
		<p>The player is moved along the direction from the camera target to the camera and along its strafe direction, scaled by runSpeed (reduced while an anim is playing), deltaTime and the player speed multiplier from OverseeEnemies.</p>
		
		<p>Then: player is made to look in the direction of movement with the faceSomewhere method, discussed below.</p>**/
		
		public virtual void  Update (){
			// A timeScale of 0 means the game is paused, and no input is taken then.
			if (Time.timeScale == 0) return;
			
			if (CharAnim.inRagdoll()) return;
			
			// Pins the player to the ground plane every frame, after any physics lift from being
			// hit.
			transform.position = (new Vector3(transform.position.x, 0, transform.position.z));
			
			float ipVertical = Input.GetAxisRaw("Vertical");
			float ipHorizontal = Input.GetAxisRaw("Horizontal");
			bool isJabPressed = Input.GetButton("Jab");
			bool isHookPressed = Input.GetButton("Hook");
			bool isBlockPressed = Input.GetButton("Block");
			bool isDashPressed = Input.GetButton("Dash");
			
			bool keyVertP = Input.GetKey("w");
			bool keyVertN = Input.GetKey("s");
			bool keyHorizP = Input.GetKey("a");
			bool keyHorizN = Input.GetKey("d");
			
			int keyVert = 0;
			int keyHoriz = 0;
			
			// W gives -1 because dirToTarget points from the camera target toward the camera, so a
			// negative value moves away from the camera, into the screen.
			if (keyVertP){
				keyVert = -1;
			}
			else if (keyVertN){
				keyVert = 1;
			}
			
			// When both keys of a pair are held, D wins over A and W wins over S.
			if (keyHorizN){
				keyHoriz = 1;
			}
			else if (keyHorizP){
				keyHoriz = -1;
			}
			
			if (!(isJabPressed)){
				isJabPressed = Input.GetKey("j");
			}
			
			if (!(isHookPressed)){
				isHookPressed = Input.GetKey("k");
			}
			
			if (!(isBlockPressed)){
				isBlockPressed = Input.GetKey(";");
			}
			
			if (!(isDashPressed)){
				isDashPressed = Input.GetKey("l");
			}
			
			// Any held movement key replaces both axis readings, not just the matching one.
			if ((keyVert != 0) || (keyHoriz != 0)){
				ipVertical = keyVert;
				ipHorizontal = keyHoriz;
			}
			
			// This is the squared input length. A full diagonal stick (0.7, 0.7) gives about 0.98,
			// one full axis gives 1, and a half push gives 0.25.
			float inputVelocity = ipVertical * ipVertical + ipHorizontal * ipHorizontal;
			
			// faceBlock is true only when the input is pushed strongly, above roughly 0.89 in
			// length.
			bool faceBlock = inputVelocity > 0.8f;
			
			// Block acts only on the edge of a press or release, so holding it does not restart
			// the block idle or break the animation each frame.
			if (isBlockPressed && !(isBlocking)){
				isBlocking = true;
				CharAnim.setIdle(2);
				CharAnim.breakAnim();
			}
			else if (!(isBlockPressed) && isBlocking){
				isBlocking = false;
				CharAnim.setIdle(1);
			}
			
			// jabFired limits each press to one jab. addJab is called even when a jab animation is
			// already playing.
			if (isJabPressed && !(jabFired)){
				jabFired = true;
				if (!(CharAnim.isDoing(8)) && !(CharAnim.isDoing(7))){
					if (lastJabRight){
						CharAnim.doAnim(8);
					}
					else{
						CharAnim.doAnim(7);
					}
					// The hand alternates only when a jab animation actually starts.
					lastJabRight = !(lastJabRight);
				}
				OverseeEnemies.addJab();
			}
			else if (!(isJabPressed) && jabFired){
				jabFired = false;
			}
			
			if (isHookPressed && !(hookFired)){
				hookFired = true;
				// A strong movement input picks hook animation 1, otherwise animation 2. Damage is
				// sent only when an animation starts.
				if (faceBlock && !(CharAnim.isDoing(1))){
					CharAnim.doAnim(1);
					OverseeEnemies.addHook();
				}
				else if (!(faceBlock) && !(CharAnim.isDoing(2))){
					CharAnim.doAnim(2);
					OverseeEnemies.addHook();
				}
			}
			else if (!(isHookPressed) && hookFired){
				hookFired = false;
			}
			
			// Block and attacks are read above this line, so they still register while an
			// animation locks movement.
			if (CharAnim.isLocked) return;
			
			// movement code - relative movement aligned with the camera
			float runSpeed = walkMaxSpeed;
			
			if (isBlocking)
			{
				// Blocking scales speed to 66%, for example 2.0 * 0.66 = 1.32.
				runSpeed *= WalkMaxBlockSpeed;
			}
			
			if (isDashPressed && !(dashFired)){
				dashFired = true;
				// Uses real time, so the 0.6-second gap between dashes does not stretch or shrink
				// with timeScale.
				if (!(lastDashTime + timeBetweenDashes >= Time.realtimeSinceStartup)){
					lastDashTime = Time.realtimeSinceStartup;
					CharAnim.doAnim(6);
				}
			}
			else if (!(isDashPressed) && dashFired){
				dashFired = false;
			}
			
			if ((ipVertical != 0) || (ipHorizontal != 0) || (keyVert != 0) || (keyHoriz != 0)){
				// Both points are flattened so the camera's height does not tilt the movement
				// direction.
				Vector3 cameraOffset = flatten(MainCamera.transform.position);
				Vector3 camCenter = flatten(camTarget.transform.position);
				
				Vector3 dirToTarget = (((cameraOffset - camCenter))).normalized;
				
				// Crossing with up gives a horizontal direction at right angles to the camera
				// line, used for strafing.
				Vector3 strafeDir = Vector3.Cross(dirToTarget, Vector3.up);
				
				// Run slower while an animation is playing.
				if (CharAnim.isAnim)
				{
					// This stacks with the block factor. Blocking during an animation gives 2.0 *
					// 0.66 * 0.22, about 0.29.
					runSpeed *= WalkMaxAnimSpeed;
				}
				
				// Saved before moving, so faceSomewhere looks along this frame's step.
				lastPosition = transform.position;
				
				transform.position = (transform.position + ((ipHorizontal * runSpeed) * Time.deltaTime * strafeDir * OverseeEnemies.playerSpeed) + ((ipVertical * runSpeed) * Time.deltaTime * dirToTarget * OverseeEnemies.playerSpeed));
			}
			
			faceSomewhere();
		}
		
		// Returns the X,Z components of a vector with Y zeroed out.
		public virtual Vector3  flatten ( Vector3 toFlatten  ){
			return new Vector3(toFlatten.x, 0, toFlatten.z);
		}
		
		public virtual void  faceSomewhere (){
			// Looks at a point one step further along the last movement. When the player has not
			// moved since lastPosition was saved, the look target is the player's own position.
			transform.LookAt(((transform.position) + ((transform.position) - (lastPosition))));
		}
	}
	
	/**<p>Handles the PlayerDisplayTarget trigger collider.</p>
	
	<p>The PlayerDisplayTarget is a child of the Player root transform. Its main job is to manage targeting other objects, such as enemies.</p>
	
	<p>Attached to the PlayerDisplayTarget trigger collider.</p>
	
	<p>Awake(): Creates a reference to PlayerControl for callbacks.</p>
	
	<p>OnTriggerEnter(Collider collision): When an object is in it's proximity, the OnTriggerEnter event is fired. If the object is an Enemy, on triggering, the object is set to targeted through 
	its targeting script method setTargeted() and added to PlayerControl's targeting array, through PlayerControl.isTargetingAdd, which takes the transform of the object as an argument.</p>
	
	<p>OnTriggerExit(Collider collision): When an object exits it's proximity, the OnTriggerExit event is fired. If the object is an Enemy, on exiting, the object is un-targeted through its targeting script method 
	setNotTargeted(), and removed from PlayerControl's targeting array, through PlayerControl.isTargetingRemove(), which takes the transform of the object as an argument and removes it from the array.</p>**/
	
	[Serializable()]
	public class PlayerDisplayTarget : MonoBehaviour
	{
		
		private PlayerControl PlayerControl; /**< PlayerControl attached script reference. */
		
		public virtual void  Awake (){
			// Expects PlayerControl on the direct parent of this trigger.
			PlayerControl = ((PlayerControl)(this.transform.parent.GetComponent("PlayerControl")));
		}
		
		public virtual void  OnTriggerEnter ( Collider collision  ){
		 // Currently adding all targeted enemies to the targeting array.
			if (collision.gameObject.tag == "Enemy"){
				// AIGlobals is called by name, so the enemy must carry that component with
				// setTargeted.
				UnityRuntimeServices.Invoke(collision.gameObject.GetComponent("AIGlobals"), "setTargeted", new object[0] {}, typeof(MonoBehaviour));
				PlayerControl.isTargetingAdd(collision.gameObject.transform);
			}
		}
		
		public virtual void  OnTriggerExit ( Collider collision  ){
			if (collision.gameObject.tag == "Enemy"){
				UnityRuntimeServices.Invoke(collision.gameObject.GetComponent("AIGlobals"), "setNotTargeted", new object[0] {}, typeof(MonoBehaviour));
				PlayerControl.isTargetingRemove(collision.gameObject.transform);
				
			}
		}
		
		public virtual void  Update (){
		}
	}
	
	
	/**<p>Handles incoming damage and health deduction.</p>
	
	<p>Attached to the Player's root transform to which the PlayerControl script is also attached.</p>
	
	<p>Awake(): References OverseeEnemies on the World, the PlayerControl and CharAnim attached scripts, the fist and torso transforms, and the Torso's DisplayHealth script.</p>
	
	<p>gotPunched(hitBy:int, rndmHitByIndex:int, fistTransform:Transform): Ignores a hit whose index was already received, and any hit while dashing. The player faces the fist.</p>
	
	<p>If: hitBy is 0 (jab) and the player is blocking, play the block anim, raise the player velocity and return (exit the function). Otherwise deduct jabDamage from player health, ragdoll briefly, play the hit anim and knock the player back.</p>
	
	<p>If: hitBy is 1 or 2, deduct hookDamage or uppercutDamage, ragdoll and play the matching anim. Hit 2 also launches and spins the player.</p>
	
	<p>Then: the health display is updated. Unless hitBy is 4, a damage ball is instantiated between the fist and the player, the music dips and the alarm sounds below 30 health. At 0 health or less, the dead player is spawned, the music stops, the ending bell rings and the player is destroyed.</p>
	
	<p>beenHitByThis(rndmHitByIndex:int): Whether the index is one of the last eight stored. Stores it if not.</p>**/
	
	[Serializable()]
	public class PlayerPunchable : MonoBehaviour
	{
		private float jabDamage = 16;
		private float hookDamage = 21;
		private float uppercutDamage = 26;
		
		private Transform theWorld;
		private OverseeEnemies OverseeEnemies;
		private DisplayHealth DisplayHealth;
		private CharAnim CharAnim;
		private PlayerControl PlayerControl;
		
		private Transform leftFist;
		private Transform rightFist;
		
		private Transform torso;
		
		private Vector3 targetPos = new Vector3(0, 0, 0);
		
		/// <summary>
		/// Ring buffer of the last eight hit ids. It starts filled with zeros, so an id of 0 always
		/// counts as already seen.
		/// </summary>
		private UnityScript.Lang.Array hitByIndexArray = new UnityScript.Lang.Array(new object[] {0, 0, 0, 0, 0, 0, 0, 0});
		private int hitByCurrIndex = 0;
		private float hitByTime;
		
		public virtual void  gotPunched ( int hitBy, int rndmHitByIndex, Transform fistTransform  ){
			
			// One punch can reach several colliders. The shared id makes sure it lands only once.
			if (beenHitByThis(rndmHitByIndex))
				return;
			
			if (CharAnim.isDashing())
				return;
			
			
			// Facing the fist first makes transform.forward point at the attacker, so the
			// knockback below pushes the player away from it.
			transform.LookAt(fistTransform.position);
			
			if (hitBy == 0){
				// Blocking stops only jabs (hitBy 0). Other hit types still land.
				if (PlayerControl.isBlocking){
					CharAnim.doAnim(5);
					OverseeEnemies.increasePlayerVelocity(1f);
					return;
				}
				
				PlayerControl.health = PlayerControl.health - jabDamage;
				CharAnim.setRagdoll(0.3f);
				CharAnim.doAnim(3);
				// Knocks the player 6 units per second backward and 2 units per second upward.
				rigidbody.velocity = (rigidbody.velocity - transform.forward * 6);
				float yVel = rigidbody.velocity.y + 2;
				Vector3 rigidVec = rigidbody.velocity;
				rigidVec.y = yVel;
				rigidbody.velocity = rigidVec;
				OverseeEnemies.decreasePlayerVelocity(1);
			}
			
			if (hitBy == 1){
				PlayerControl.health = PlayerControl.health - hookDamage;
				CharAnim.setRagdoll(0.8f);
				CharAnim.doAnim(4);
				OverseeEnemies.decreasePlayerVelocity(1);
			}
			
			if (hitBy == 2){
				PlayerControl.health = PlayerControl.health - uppercutDamage;
				float yVel = rigidbody.velocity.y + 10;
				Vector3 rigidVec = rigidbody.velocity;
				rigidVec.y = yVel;
				rigidbody.velocity = rigidVec;
				rigidbody.AddTorque((transform.right) * 100000 * -1);
				CharAnim.setRagdoll(0.8f);
				CharAnim.doAnim(9);
				OverseeEnemies.decreasePlayerVelocity(1);
			}
			
			DisplayHealth.setHealth(PlayerControl.health);
			
			Vector3 hitPosition;
			// hitBy 4 skips the effects, but health is still shown and death is still checked
			// below.
			if (hitBy != 4){
				// The effect spawns halfway between the fist and the player in X and Z, at the
				// fist's height.
				hitPosition = new Vector3(fistTransform.position.x / 2 + transform.position.x / 2, fistTransform.position.y, (fistTransform.position.z / 2 + transform.position.z / 2));
				GameObject.Instantiate(OverseeEnemies.damageBallPlr, hitPosition, fistTransform.rotation);
				
				OverseeEnemies.decreasePlayerVelocity(1);
				
				OverseeEnemies.dipMusic();
				if (PlayerControl.health < 30){
					OverseeEnemies.dyingAlarm();
				}
				
			}
			
			hitByTime = Time.time;
		
			if (PlayerControl.health <= 0){
				Debug.Log("Dead!");
				// Runs before Destroy because it reads the fists and rigidbody of this object.
				OverseeEnemies.spawnDeadPlr(leftFist.transform.position, leftFist.transform.rotation, rightFist.transform.position, rightFist.transform.rotation, rigidbody.velocity, rigidbody.angularVelocity);
				OverseeEnemies.turnMusicOff();
				OverseeEnemies.endingBell();
				GameObject.Destroy(gameObject);
			}
		}
		
		public virtual bool  beenHitByThis ( int rndmHitByIndex  ){
			
			for (int i = 0; i < 8; i++){
				if (RuntimeServices.EqualityOperator(hitByIndexArray[i], rndmHitByIndex)){
					return true;
				}
			}
			
			// Overwrites the oldest stored id, so an id can land again after eight newer ones.
			hitByIndexArray[hitByCurrIndex] = rndmHitByIndex;
			hitByCurrIndex += 1;
			
			if (hitByCurrIndex >= 8){
				hitByCurrIndex = 0;
			}
			return false;
		}
		
		public virtual void  Awake (){
			theWorld = GameObject.FindWithTag("World").transform;
			OverseeEnemies = ((OverseeEnemies)(theWorld.GetComponent("OverseeEnemies")));
			
			PlayerControl = ((PlayerControl)(transform.GetComponent("PlayerControl")));
			
			CharAnim = ((CharAnim)(this.GetComponent("CharAnim")));
			
			leftFist = this.transform.Find("LeftFist");
			rightFist = this.transform.Find("RightFist");
			
			torso = this.transform.Find("Torso");
			
			DisplayHealth = ((DisplayHealth)(torso.GetComponent("DisplayHealth")));
		}
		
		public virtual void  Update (){
			
		}
	}
