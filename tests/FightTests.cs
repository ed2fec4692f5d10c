// Jobs 6, 7, 8, 13 and 14: punches landing both ways, deaths, punch tells and the shove ball.
using System.Linq;
using UnityEngine;
using Xunit;

public class FightTests
{
	/// <summary>The arena with one enemy facing the player, the rest far off.</summary>
	private static GameObject Duel(int enemy = 1, float distance = 1.6f)
	{
		Play.Load();
		Play.Clear();
		Play.Frames(10);
		return Play.Face(enemy, distance);
	}

	private static float Health(GameObject enemy) { return enemy.GetComponent<AIGlobals>().health; }

	private static float PlayerHealth { get { return Play.Player.GetComponent<PlayerControl>().health; } }

	[Fact]
	public void PlayersJabLandsOnceWithItsEffects()
	{
		GameObject enemy = Duel();
		Transform bar = enemy.transform.Find("Torso").Find("HealthBar");
		// One frame with the j key starts the player's jab; the 40 frames after it let the punch
		// land and the knockback play out.
		Play.Frames(1, "j");
		Play.Frames(40);
		Assert.Equal(92, Health(enemy));
		// Knocked back: a watcher only backs off about half as far on its own.
		Assert.True(Vector3.Distance(enemy.transform.position, Play.Player.transform.position) > 3);
		// Eight damage leaves 92, and the health bar's x scale follows health out of 100: 0.92.
		Assert.Equal(0.92f, bar.localScale.x, 4);
		Assert.NotNull(GameObject.Find("Damage Ball"));
		Assert.InRange(Play.World.velocityPercentFull, 0.06f, 0.08f);
		Assert.Equal(0, (int)enemy.GetComponent<AIGlobals>().AIState);
	}

	/// <summary>
	/// Rows give move, enemy index, hyperspeed, blocking and health left. Moves 7 and 8 take 8,
	/// moves 0 and 1 take 25, and move 2 takes 70. The rows fit the evil enemy 75 taking 0.33 of a
	/// hit and hyperspeed halving it: 25 × 0.33 = 8.25 leaves 91.75, 25 × 0.5 = 12.5 leaves 87.5,
	/// and 70 × 0.5 × 0.33 = 11.55 leaves 88.45.
	/// </summary>
	[Theory]
	[InlineData(7, 1, false, false, 92)]
	[InlineData(8, 1, false, false, 92)]
	[InlineData(0, 1, false, false, 75)]
	[InlineData(1, 1, false, false, 75)]
	[InlineData(2, 1, false, false, 30)]
	[InlineData(0, 75, false, false, 91.75f)]
	[InlineData(0, 1, true, false, 87.5f)]
	[InlineData(2, 75, true, false, 88.45f)]
	public void DamageFollowsTheMoveHyperspeedAndEvil(int move, int enemyIndex, bool hyperspeed, bool blocking, float left)
	{
		GameObject enemy = Duel(enemyIndex);
		if (hyperspeed) Play.World.startHyperspeed();
		if (blocking) enemy.GetComponent<AIGlobals>().setBlocking();
		Play.Swing(Play.Player, move);
		Assert.Equal(left, Health(enemy), 3);
		// Outside hyperspeed a hook or uppercut drags the enemy into the fight.
		Assert.Equal(!hyperspeed && (move == 1 || move == 2), (int)enemy.GetComponent<AIGlobals>().AIState == 2);
	}

	[Fact]
	public void BlocksStopJabsButNotHooks()
	{
		GameObject enemy = Duel();
		enemy.GetComponent<AIGlobals>().setBlocking();
		Play.World.velocityPercentFull = 0.5f;
		Play.Frames(1, "j");
		Play.Frames(30);
		// A blocked jab does no damage, the enemy plays move 5, and the bar, started at half, ends
		// between 0.43 and 0.46.
		Assert.Equal(100, Health(enemy));
		Assert.True(enemy.GetComponent<CharAnim>().isDoing(5));
		Assert.InRange(Play.World.velocityPercentFull, 0.43f, 0.46f);

		GameObject attacker = Play.Face(2, 1.5f);
		// Swing never clears keys, so ; stays held through both enemy swings until the Clear
		// below. The held block stops move 0 and lifts the bar near full, but move 1 still takes
		// 21.
		Input.keys.Add(";");
		Play.Swing(attacker, 0);
		Assert.Equal(100, PlayerHealth);
		Assert.InRange(Play.World.velocityPercentFull, 0.95f, 1);
		// The attacker is put back at 1.5 straight ahead before its second swing.
		Play.Face(2, 1.5f);
		Play.Swing(attacker, 1);
		Input.keys.Clear();
		Assert.Equal(79, PlayerHealth);
	}

	[Fact]
	public void EachSwingLandsOnceAndAnUnstampedFistNever()
	{
		Play.Load();
		Play.Clear();
		// The player's fists start live but unstamped, with id 0.
		GameObject enemy = Play.Enemy(1);
		// Overlapping the player for two frames before any swing must do no damage.
		enemy.transform.position = Play.Player.transform.position + new Vector3(0, 0, 0.5f);
		Play.Frames(2);
		Assert.Equal(100, Health(enemy));

		enemy = Play.Face(1, 1.6f);
		Play.Frames(1, "j");
		Play.Frames(24);
		// After 25 frames the right fist's collider is still active, and the jab has landed
		// exactly once.
		Assert.True(Play.Player.transform.Find("RightFist").Find("Collider").gameObject.active);
		Assert.Equal(92, Health(enemy));
		// The same swing touching again does not land again.
		enemy.transform.position = new Vector3(30, 0, 30);
		// Moving the enemy away for a frame and back lets the still-live fist touch it again, and
		// health must stay at 92.
		Play.Frames(1);
		Play.Face(1, 1.6f);
		Play.Frames(1);
		Assert.Equal(92, Health(enemy));
	}

	[Theory]
	[InlineData(0, 84)]
	[InlineData(1, 79)]
	[InlineData(2, 74)]
	public void EnemyMovesHurtThePlayerByTheirOwnDamage(int move, float left)
	{
		// Rows: move 0 takes 16, move 1 takes 21 and move 2 takes 26 of the player's 100.
		GameObject enemy = Duel(1, 1.5f);
		Play.Swing(enemy, move);
		Assert.Equal(left, PlayerHealth);
	}

	[Fact]
	public void EnemyAtNoHealthDiesAndTheNextEntryApplies()
	{
		GameObject enemy = Duel();
		// Five is below a jab's 8, so this jab kills.
		enemy.GetComponent<AIGlobals>().health = 5;
		Play.Frames(1, "j");
		Play.Frames(40);
		// The stub's bool conversion gives false for a destroyed object, so this checks that the
		// enemy was destroyed.
		Assert.False(enemy);
		Assert.Equal(1, Play.World.numDead);
		Assert.Equal(79, Play.World.numLiving);
		// One death puts the entry for one dead in force, with a block baseline of 0.05.
		Assert.Equal(0.05f, Play.World.blockBaseline);
		GameObject fist = GameObject.Find("Dead Left Fist");
		Assert.NotNull(fist);
		Assert.True(fist.rigidbody.velocity.magnitude > 1);
		// Both dead fists are flung off at the same speed.
		Assert.Equal(fist.rigidbody.velocity.magnitude, GameObject.Find("Dead Right Fist").rigidbody.velocity.magnitude, 3);
	}

	[Fact]
	public void DeathsDropPowerUpsOneTimeInFourOutsideHyperspeed()
	{
		// Seed 2 fixes the draws. Kills 1 to 16 happen outside hyperspeed and must drop 2 to 7
		// power-ups, about one in four; kills 17 to 24 happen inside it and must drop none.
		Play.Load(2);
		Play.Clear();
		Play.Frames(10);
		int drops = 0;
		for (int i = 1; i <= 24; i++)
		{
			if (i == 17)
			{
				// The count is reset here, so the final check covers only the hyperspeed kills.
				Assert.InRange(drops, 2, 7);
				drops = 0;
				Play.World.startHyperspeed();
			}
			// Health 1 lets move 7 kill each of enemies 1 to 24, none of them evil.
			Play.Face(i, 1.6f).GetComponent<AIGlobals>().health = 1;
			Play.Swing(Play.Player, 7);
			Play.Frames(2);
			// A power-up that lands on the player is picked up at once.
			drops += Host.sounds.Count(s => s == "pupSound");
			Host.sounds.Clear();
			// A drop that misses the player stays as an object; it is counted here, then destroyed
			// so the next Find does not count it again.
			GameObject dropped = GameObject.Find("PowerUp");
			if (dropped)
			{
				drops++;
				Object.Destroy(dropped);
			}
			Play.Frames(1);
		}
		Assert.Equal(24, Play.World.numDead);
		Assert.Equal(0, drops);
	}

	[Fact]
	public void EnemyPunchesHurtThePlayerUntilItFalls()
	{
		GameObject enemy = Duel(1, 1.5f);
		AudioSource music = Play.Camera.GetComponent<AudioSource>();
		Vector3 start = Play.Player.transform.position;
		enemy.GetComponent<CharAnim>().doAnim(0);
		// Steps until the punch lands, or for at most 200 frames.
		for (int i = 0; i < 200 && PlayerHealth == 100; i++) Host.Step();
		// Sixteen damage: the bar goes to 0.84, music dips to 0.3, a damage ball appears, and no
		// alarm sounds at 84. After 60 frames the player has been pushed back and music is full
		// again.
		Assert.Equal(84, PlayerHealth);
		Assert.Equal(0.84f, Play.Player.transform.Find("Torso").Find("HealthBar").localScale.x, 4);
		Assert.Equal(0.3f, music.volume);
		Assert.NotNull(GameObject.Find("Player Damage Ball"));
		Assert.DoesNotContain("dyingAlarm", Host.sounds);
		Play.Frames(60);
		Assert.True(Vector3.Distance(start, Play.Player.transform.position) > 0.5f);
		Assert.Equal(1, music.volume);

		// At 40 the punch leaves 24 and sounds the alarm. At 10 it kills, and Player is then null
		// because FindWithTag skips destroyed objects.
		Play.Player.GetComponent<PlayerControl>().health = 40;
		Play.Face(1, 1.5f);
		Play.Swing(enemy, 0);
		Assert.Contains("dyingAlarm", Host.sounds);

		Play.Player.GetComponent<PlayerControl>().health = 10;
		Play.Face(1, 1.5f);
		Play.Swing(enemy, 0);
		Assert.Null(Play.Player);
		Assert.NotNull(GameObject.Find("Dead Player Left Fist"));
		Assert.Contains("bell", Host.sounds);
		Assert.Equal(0, music.volume);
		// The enemies stand once the player is gone.
		Vector3 standing = enemy.transform.position;
		Play.Frames(120);
		Assert.Equal(standing.x, enemy.transform.position.x, 2);
	}

	[Fact]
	public void AttacksShowTellsOnFistsAndTorsoForAQuarterSecond()
	{
		Play.Load();
		Play.Clear();
		Play.Frames(10);
		// Enemy 1 shows the plain tells and enemy 75, an evil one, the evil tells.
		Play.Enemy(1).GetComponent<CharAnim>().doAnim(1);
		Play.Enemy(75).GetComponent<CharAnim>().doAnim(0);
		string[] tells = { "Left Fist Tell", "Right Fist Tell", "Torso Tell", "Evil Left Fist Tell", "Evil Right Fist Tell", "Evil Torso Tell" };
		Assert.All(tells, t => Assert.NotNull(GameObject.Find(t)));
		// Ten frames on, a tell still tracks its fist's x position; by frame 32 all six are gone.
		Play.Frames(10);
		Assert.Equal(Play.Enemy(75).transform.Find("RightFist").position.x, GameObject.Find("Evil Right Fist Tell").transform.position.x, 3);
		Play.Frames(22);
		Assert.All(tells, t => Assert.Null(GameObject.Find(t)));
	}

	[Fact]
	public void ShoveBallPushesEnemiesOutAndKnocksThemDown()
	{
		Play.Load();
		Play.Clear();
		Play.Frames(120);
		GameObject enemy = Play.Enemy(1);
		// Distances below are taken from (20, 0, 0), so the enemy starts at offset (1, 0, 0.5).
		// Two frames later it is ragdolled; after 60 it is more than 3 away along nearly the same
		// direction, z/x near 0.5, and still ragdolled.
		enemy.transform.position = new Vector3(21, 0, 0.5f);
		Play.Frames(2);
		Assert.Equal(2, enemy.GetComponent<CharAnim>().isRagdoll, 1);
		Play.Frames(60);
		Vector3 away = enemy.transform.position - new Vector3(20, 0, 0);
		Assert.True(away.magnitude > 3);
		Assert.InRange(away.z / away.x, 0.4f, 0.6f);
		Assert.True(enemy.GetComponent<CharAnim>().inRagdoll());
		// The push is the same however long the game has run.
		Play.Frames(180);
		// The same placement 180 frames later must end within 0.3 of the first distance.
		enemy.transform.position = new Vector3(21, 0, 0.5f);
		Play.Frames(62);
		float later = (enemy.transform.position - new Vector3(20, 0, 0)).magnitude;
		Assert.InRange(later, away.magnitude - 0.3f, away.magnitude + 0.3f);
	}
}
