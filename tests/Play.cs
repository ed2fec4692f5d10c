// Drives the arena as the example loads it: frames with keys held, and the fighters by name.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	public static OverseeEnemies World { get { return GameObject.FindWithTag("World").GetComponent<OverseeEnemies>(); } }
	public static GameObject Player { get { return GameObject.FindWithTag("Player"); } }
	public static GameObject Camera { get { return GameObject.FindWithTag("MainCamera"); } }

	/// <summary>Loads the arena with its engine log silenced.</summary>
	public static void Load(int seed = 1)
	{
		Console.SetError(TextWriter.Null);
		Arena.Load(seed);
	}

	public static void Frames(int frames, params string[] keys)
	{
		Input.keys.Clear();
		Input.keys.UnionWith(keys);
		for (int i = 0; i < frames; i++) Host.Step();
		Input.keys.Clear();
	}

	public static GameObject Enemy(int index)
	{
		return GameObject.FindGameObjectsWithTag("Enemy").First(e => e.GetComponent<AIGlobals>().enemyIndex == index);
	}

	/// <summary>Sends every enemy to a far ring, out of the fight.</summary>
	public static void Clear()
	{
		foreach (GameObject e in GameObject.FindGameObjectsWithTag("Enemy"))
		{
			float angle = e.GetComponent<AIGlobals>().enemyIndex * 0.08f;
			e.transform.position = new Vector3(200 * (float)System.Math.Cos(angle), 0, 200 * (float)System.Math.Sin(angle));
		}
	}

	/// <summary>Puts the enemy at that distance straight ahead of the player, facing it.</summary>
	public static GameObject Face(int index, float distance)
	{
		GameObject enemy = Enemy(index);
		Transform player = Player.transform;
		enemy.transform.position = player.position + player.forward * distance;
		enemy.transform.LookAt(player);
		return enemy;
	}

	/// <summary>Plays a move and the frames until it ends.</summary>
	public static void Swing(GameObject fighter, int move)
	{
		CharAnim anim = fighter.GetComponent<CharAnim>();
		anim.doAnim(move);
		for (int i = 0; i < 600 && anim.isAnim; i++) Host.Step();
	}
}
