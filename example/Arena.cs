// The host's part: what the arena's scene file would hold, built in code, the keys held for each
// typed line, and the status line a screen would show.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Arena
{
	/// <summary>
	/// The only key names Hold accepts, compared exactly, so "W" or "space" makes a line
	/// unreadable.
	/// </summary>
	private static readonly string[] keyNames = { "w", "a", "s", "d", "j", "k", ";", "l" };
	/// <summary>
	/// Status picks a name from this list by CharAnim.animCurr while isAnim is set, so an animCurr
	/// of 10 or more would throw.
	/// </summary>
	private static readonly string[] moveNames = { "jab", "hook", "uppercut", "jab hit", "hook hit", "block hit", "dash", "fast jab", "fast left jab", "uppercut hit" };
	/// <summary>
	/// Status picks a name from this list by CharAnim.idleCurr when no move is playing.
	/// </summary>
	private static readonly string[] idleNames = { "cheering", "guarding", "blocking" };
	/// <summary>
	/// Status picks a name from this list by the nearest enemy's AIState, cast to int.
	/// </summary>
	private static readonly string[] stateNames = { "watching", "walking in", "attacking" };

	/// <summary>Builds the scene and wakes its scripts, as loading the scene does.</summary>
	public static void Load(int seed)
	{
		// Reset comes first, so a second Load starts from an empty scene, a zero clock and no held
		// keys; seeding right after makes two runs with the same seed draw the same random
		// numbers.
		Host.Reset();
		Random.seed = seed;

		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.transform.position = new Vector3(0, 6, -10);
		camera.AddComponent<AudioSource>();
		camera.AddComponent<WorldMusic>();
		camera.AddComponent<PlayerCamera>();
		// Four icons sit in a row under the camera with x from -1.5 for i = 0 to 1.5 for i = 3;
		// DisplayPUP lights them by index, and Status counts the lit ones.
		camera.AddComponent<DisplayPUP>().pupIcons = Enumerable.Range(0, 4).Select(i => Child(camera, "PUP" + (i + 1), new Vector3(i - 1.5f, 3, 8))).ToArray();
		GameObject bar = Child(camera, "VelocityBar", new Vector3(0, 3.5f, 8));
		Transform filler = Child(bar, "BarFiller", new Vector3(0, 0, 0)).transform;
		filler.localScale = new Vector3(4, 0.2f, 0.1f);
		bar.AddComponent<VelocityBar>().barFiller = filler;

		// Status finds OverseeEnemies through this tag, so Status can only be called after Load.
		GameObject world = new GameObject("World") { tag = "World" };
		world.AddComponent<AudioSource>();
		Clips(world.AddComponent<WorldEffects>());
		OverseeEnemies oversee = world.AddComponent<OverseeEnemies>();
		// Each template is built in the scene, then Prefab takes it out, so it is never woken or
		// updated and only serves to be copied.
		oversee.enemyPrefab = Prefab(Fighter("Enemy", "Enemy")).transform;
		GameObject evil = Fighter("Evil Enemy", "Enemy");
		evil.GetComponent<AIGlobals>().isEvil = true;
		oversee.enemyEvilPrefab = Prefab(evil).transform;
		// Status looks for a lying power-up by this exact name, and copies keep the name.
		GameObject pup = new GameObject("PowerUp");
		pup.AddComponent<Rigidbody>();
		// The sphere is a trigger, so touching it sends OnTriggerEnter, which PUPPickup uses to
		// hand it to the player.
		Sphere(pup, new Vector3(0, 0.5f, 0), 0.5f, true);
		pup.AddComponent<PUPPickup>();
		oversee.pupPrefab = Prefab(pup).transform;
		oversee.deadLeftFist = Prefab(Body("Dead Left Fist"));
		oversee.deadRightFist = Prefab(Body("Dead Right Fist"));
		oversee.deadLeftFistPlr = Prefab(Body("Dead Player Left Fist"));
		oversee.deadRightFistPlr = Prefab(Body("Dead Player Right Fist"));
		oversee.damageBall = Prefab(new GameObject("Damage Ball"));
		oversee.damageBallPlr = Prefab(new GameObject("Player Damage Ball"));
		oversee.leftFistTell = Tell("Left Fist Tell");
		oversee.rightFistTell = Tell("Right Fist Tell");
		oversee.torsoTell = Tell("Torso Tell");
		oversee.evilLeftFistTell = Tell("Evil Left Fist Tell");
		oversee.evilRightFistTell = Tell("Evil Right Fist Tell");
		oversee.evilTorsoTell = Tell("Evil Torso Tell");

		GameObject player = Fighter("Player", "Player");
		GameObject snitch = new GameObject("Snitch");
		snitch.transform.position = new Vector3(4, 3, 4);
		snitch.AddComponent<SnitchFollowPlayer>().target = player.transform;
		GameObject shoveBall = new GameObject("Shove Ball");
		shoveBall.transform.position = new Vector3(20, 0, 0);
		// A trigger sphere of radius 3, set well away from the ring at x = 20.
		Sphere(shoveBall, new Vector3(0, 0, 0), 3, true);
		shoveBall.AddComponent<AIShoveBall>();

		// Awake runs here, after every object exists, because PlayerCamera.Awake looks up the
		// Player by tag and reads its camTarget.
		Host.LoadScene();
	}

	/// <summary>Holds the keys a typed line names ("60 w j": 60 frames with W and J held) and returns its frame count, or 0 for a line it can't read.</summary>
	public static int Hold(string line)
	{
		// Empty entries are dropped, so "60  w   j" reads the same as "60 w j": 60 frames with W
		// and J held.
		string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
		int frames;
		// An empty line, a count that is not a number, a count of zero or less, or any unknown key
		// gives 0 and leaves the held keys as they were; "30" alone holds no keys for 30 frames.
		if (words.Length == 0 || !int.TryParse(words[0], out frames) || frames <= 0 || !words.Skip(1).All(keyNames.Contains))
			return 0;
		// Keys from the previous line are released before the new ones are held.
		Input.keys.Clear();
		Input.keys.UnionWith(words.Skip(1));
		return frames;
	}

	/// <summary>What a screen would show now, and the sounds played since the last call.</summary>
	public static string Status()
	{
		OverseeEnemies oversee = GameObject.FindWithTag("World").GetComponent<OverseeEnemies>();
		GameObject player = GameObject.FindWithTag("Player");
		// Once the player is gone, distances are measured from the origin.
		Vector3 from = player ? player.transform.position : new Vector3(0, 0, 0);
		// Each Host.Step adds 1/60 s, so 60 frames show as "t 1.00s".
		string text = string.Format("t {0:0.00}s | ", Time.realtimeSinceStartup);
		if (player)
		{
			CharAnim anim = player.GetComponent<CharAnim>();
			text += string.Format("player {0} health {1:0} {2} | ", from, player.GetComponent<PlayerControl>().health, anim.isAnim ? moveNames[anim.animCurr] : idleNames[anim.idleCurr]);
		}
		else
			text += "player down | ";
		text += string.Format("enemies {0} alive, {1} dead, {2} in ring | ", oversee.numLiving, oversee.numDead, oversee.numEnemiesInRing);
		// This is null when no Enemy-tagged object exists, and then the nearest part is skipped.
		GameObject nearest = GameObject.FindGameObjectsWithTag("Enemy").OrderBy(e => Vector3.Distance(e.transform.position, from)).FirstOrDefault();
		if (nearest)
		{
			AIGlobals enemy = nearest.GetComponent<AIGlobals>();
			text += string.Format("nearest {0:0.0} away, {1}, health {2:0} | ", Vector3.Distance(nearest.transform.position, from), stateNames[(int)enemy.AIState], enemy.health);
		}
		GameObject pup = GameObject.Find("PowerUp");
		if (pup)
			text += "power-up lying at " + pup.transform.position + " | ";
		// Lit icons are counted, so the value reads out of four because Load made four icons.
		int pups = GameObject.FindWithTag("MainCamera").GetComponent<DisplayPUP>().pupIcons.Count(icon => icon.active);
		text += string.Format("fill {0:0.00} | power-ups {1}/4 | hyperspeed {2} | sounds: ", oversee.velocityPercentFull, pups, oversee.inHyperspeed ? "ON" : "off");
		// Repeats are merged in order of first play: bell, bell, jab gives "bell x2, jab".
		text += Host.sounds.Count == 0 ? "none" : string.Join(", ", Host.sounds.GroupBy(s => s).Select(s => s.Count() > 1 ? s.Key + " x" + s.Count() : s.Key));
		// Clearing the list makes the next call report only sounds played after this one.
		Host.sounds.Clear();
		return text;
	}

	/// <summary>A fighter: body, fists with their hit colliders, torso with its health bar, and the scripts of the player or of an enemy.</summary>
	private static GameObject Fighter(string name, string tag)
	{
		// The tag picks the role: FistPunch reads it on the root to decide whom a fist may hit.
		GameObject root = new GameObject(name) { tag = tag };
		root.AddComponent<Rigidbody>();
		Sphere(root, new Vector3(0, 1, 0), 0.9f, false);
		root.AddComponent<AudioSource>();
		foreach (string fist in new[] { "LeftFist", "RightFist" })
		{
			// The hit collider sits two levels under the root (root, fist, Collider), which is the
			// depth FistPunch.Awake climbs with parent.parent.
			GameObject hit = Child(Child(root, fist, new Vector3(0, 1.2f, 0.5f)), "Collider", new Vector3(0, 0, 0));
			Sphere(hit, new Vector3(0, 0, 0), 0.35f, true);
			hit.AddComponent<FistPunch>();
		}
		GameObject torso = Child(root, "Torso", new Vector3(0, 1, 0));
		torso.AddComponent<DisplayHealth>().healthBar = Child(torso, "HealthBar", new Vector3(0, 1.2f, 0)).transform;
		CharAnim anim = root.AddComponent<CharAnim>();
		Clips(anim);
		// This has to be set before the branch, which reads it to add either the player's scripts
		// or the enemy's.
		anim.isPlayer = tag == "Player";
		if (anim.isPlayer)
		{
			PlayerControl control = root.AddComponent<PlayerControl>();
			// PlayerCamera.Awake reads this target to fix its starting offset.
			control.camTarget = Child(root, "CamTarget", new Vector3(0, 1, 0)).transform;
			Clips(control);
			root.AddComponent<PlayerPunchable>();
			GameObject range = Child(root, "Range", new Vector3(0, 0, 0));
			Sphere(range, new Vector3(0, 1, 0), 2.5f, true);
			range.AddComponent<PlayerDisplayTarget>();
		}
		else
		{
			root.AddComponent<AIGlobals>();
			root.AddComponent<AIStateWatching>();
			root.AddComponent<AIStateWalkTo>();
			root.AddComponent<AIStateAttacking>();
			root.AddComponent<AIPunchable>();
			Child(root, "Targeted", new Vector3(0, 2.5f, 0));
		}
		return root;
	}

	private static GameObject Child(GameObject parent, string name, Vector3 localPosition)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.localPosition = localPosition;
		return child;
	}

	private static void Sphere(GameObject go, Vector3 center, float radius, bool isTrigger)
	{
		// In this host every Collider is a sphere, with its centre given in the object's own
		// space.
		Collider sphere = go.AddComponent<Collider>();
		sphere.center = center;
		sphere.radius = radius;
		sphere.isTrigger = isTrigger;
	}

	private static GameObject Body(string name)
	{
		GameObject body = new GameObject(name);
		body.AddComponent<Rigidbody>();
		return body;
	}

	private static GameObject Tell(string name)
	{
		GameObject tell = new GameObject(name);
		tell.AddComponent<PunchTellFollow>();
		return Prefab(tell);
	}

	/// <summary>
	/// The object is returned unchanged, so a template can be built and stored in one expression.
	/// </summary>
	private static GameObject Prefab(GameObject root)
	{
		Host.MakePrefab(root);
		return root;
	}

	/// <summary>A blank placeholder clip, named after its field, in every AudioClip field of the script.</summary>
	private static void Clips(MonoBehaviour script)
	{
		// Only public fields are filled. WorldEffects, for example, gets clips named bell,
		// dyingAlarm and interstitial, and Status lists those names when they play.
		foreach (FieldInfo field in script.GetType().GetFields().Where(f => f.FieldType == typeof(AudioClip)))
			field.SetValue(script, new AudioClip { name = field.Name });
	}
}
