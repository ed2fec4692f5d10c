// Jobs 1, 9 and 10: the arena's start, the enemies' states and the director.
using System.Linq;
using UnityEngine;
using Xunit;

public class ArenaTests
{
	[Fact]
	public void StartSpawnsTheRingAndAppliesTheFirstEntry()
	{
		Play.Load();
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		AIGlobals[] ai = enemies.Select(e => e.GetComponent<AIGlobals>()).ToArray();
		// Enemies 72 to 79 are the evil ones and index 0 alone starts in state 1; the 81 entries
		// fit one per count of dead from 0 through 80, and the values read here are those of the
		// entry for none dead.
		Assert.Equal(80, enemies.Length);
		Assert.All(enemies, e => Assert.True(e.transform.position.magnitude < 30));
		Assert.Equal(Enumerable.Range(0, 80), ai.Select(g => g.enemyIndex).OrderBy(i => i));
		Assert.All(ai, g => Assert.Equal(g.enemyIndex >= 72, g.isEvil));
		Assert.Equal(new[] { 0 }, ai.Where(g => (int)g.AIState == 1).Select(g => g.enemyIndex));
		Assert.Equal(81, Play.World.WorldStateArray.length);
		Assert.Equal(10, Play.World.attackFrequency);
		Assert.Equal(2, Play.World.targetNumEnemiesInRing);

		// With the bar at half and the player at 50, the bar is still above 0.4 after 5 frames and
		// empty after 8, while health stays 50 at frame 8 and is back to 100 by frame 14.
		Play.World.velocityPercentFull = 0.5f;
		Play.Player.GetComponent<PlayerControl>().health = 50;
		Play.Frames(5);
		Assert.True(Play.World.velocityPercentFull > 0.4f);
		Play.Frames(3);
		Assert.Equal(0, Play.World.velocityPercentFull);
		Assert.Equal(50, Play.Player.GetComponent<PlayerControl>().health);
		Play.Frames(6);
		Assert.Equal(100, Play.Player.GetComponent<PlayerControl>().health);
	}

	[Fact]
	public void WalkersCloseInToAttackAndWalkAgainWhenLeftBehind()
	{
		Play.Load();
		Play.Clear();
		// Enemy 0 is the one that starts in state 1; from 12 units it is still in state 1 after 30
		// frames, and after 70 it is in state 2 between 2.5 and 5 from the player.
		GameObject walker = Play.Face(0, 12);
		Play.Frames(30);
		Assert.Equal(1, (int)walker.GetComponent<AIGlobals>().AIState);
		Play.Frames(40);
		Assert.Equal(2, (int)walker.GetComponent<AIGlobals>().AIState);
		Assert.InRange(Vector3.Distance(walker.transform.position, Play.Player.transform.position), 2.5f, 5);

		// Nine units from the player is far enough for one frame to send it back to state 1.
		walker.transform.position = Play.Player.transform.position + new Vector3(0, 0, 9);
		Play.Frames(1);
		Assert.Equal(1, (int)walker.GetComponent<AIGlobals>().AIState);
	}

	[Fact]
	public void WatchersKeepSevenToTwelveAwayAndAskTheDirectorToAttack()
	{
		Play.Load();
		Play.Clear();
		// Enemy 0 is the only one that starts in state 1, so it is set watching before the near
		// and far enemies are placed.
		Play.Enemy(0).GetComponent<AIGlobals>().setWatching();
		GameObject near = Play.Face(1, 3);
		GameObject far = Play.Face(2, 16);
		Play.Frames(60);
		// doWatch steps 6 units a second for one frame in six: about one unit a second.
		Assert.InRange(Vector3.Distance(near.transform.position, Play.Player.transform.position), 3.7f, 4.3f);
		Assert.InRange(Vector3.Distance(far.transform.position, Play.Player.transform.position), 14.7f, 15.3f);
		Play.Frames(60 * 7);
		Assert.InRange(Vector3.Distance(near.transform.position, Play.Player.transform.position), 7, 12);
		Assert.InRange(Vector3.Distance(far.transform.position, Play.Player.transform.position), 7, 12);

		// The check comes every 5 to 10 s of enemy time, and enemies run at half speed.
		Play.Frames(60 * 13);
		// By 1260 frames, 21 s, exactly targetNumEnemiesInRing, 2, enemies have left state 0.
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Enemy").Count(e => (int)e.GetComponent<AIGlobals>().AIState != 0));
	}

	[Fact]
	public void DirectorAdmitsUpToTheRingTargetAndSharesOneAttackTimer()
	{
		Play.Load();
		Play.Frames(1);
		OverseeEnemies world = Play.World;
		// After one frame enemy 0 is the one enemy counted in the ring; with a target of 2 the
		// director grants one more attacker place and then refuses, and entry 0 grants no evil
		// attacker.
		Assert.Equal(1, world.numEnemiesInRing);
		Assert.True(world.shouldIBeAttacker());
		Assert.False(world.shouldIBeAttacker());
		Assert.False(world.shouldIBeEvilAttacker());

		// The shared timer grants nothing at first, grants once after attackFrequency's 10 s, and
		// is spent again by that grant.
		Assert.Equal(0, world.shouldIAttack());
		Play.Frames(60 * 10);
		Assert.InRange(world.shouldIAttack(), 1, 3);
		Assert.Equal(0, world.shouldIAttack());
	}

	[Fact]
	public void EachDeathAppliesTheEntryForTheNewCount()
	{
		Play.Load();
		OverseeEnemies world = Play.World;
		// Ten deadEnemy calls count ten deaths without any fight; after one frame the entry for 10
		// dead is in force.
		for (int i = 0; i < 10; i++)
			world.deadEnemy(i);
		Play.Frames(1);
		Assert.Equal(10, world.numDead);
		Assert.Equal(70, world.numLiving);
		Assert.Equal(3, world.targetNumEnemiesInRing);
		Assert.Equal(8, world.attackFrequency);
		Assert.Equal(0.55f, world.enemySpeed);
		Assert.Equal(1.05f, world.worldSpeed);
		// Entry 10 adds one evil attacker, granted once.
		Assert.True(world.shouldIBeEvilAttacker());
		Assert.False(world.shouldIBeEvilAttacker());
	}
}
