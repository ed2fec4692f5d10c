// Jobs 2 to 5: the player's movement and moves, the keyframe animation and targeting.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests
{
	/// <summary>
	/// Returns the straight-line distance between the start and end positions, so a curving path
	/// would measure shorter than the ground actually covered.
	/// </summary>
	private static float Walked(int frames, params string[] keys)
	{
		Vector3 start = Play.Player.transform.position;
		Play.Frames(frames, keys);
		return Vector3.Distance(start, Play.Player.transform.position);
	}

	[Fact]
	public void PlayerWalksFromTheCameraFacingItsWayOnTheGround()
	{
		Play.Load();
		Play.Clear();
		// One empty frame runs before the facing check, so the spawn facing is read after a frame
		// has run.
		Play.Frames(1);
		// Standing still keeps the spawn facing.
		Assert.True(Play.Player.transform.forward.z > 0.99f);
		float walking = Walked(30, "w");
		// A key moves the player once a frame, at the walk speed of 2.
		Assert.Equal(30 * Time.deltaTime * 2 * Play.World.playerSpeed, walking, 3);
		Transform player = Play.Player.transform;
		Assert.True(player.position.z > 0.5f && System.Math.Abs(player.position.x) < 0.01f);
		Assert.True(player.forward.z > 0.99f);
		Assert.Equal(0, player.position.y);

		// Holding ";" with "w" for the same 30 frames should cover 0.66 of the plain walk.
		Assert.Equal(walking * 0.66f, Walked(30, "w", ";"), 3);
		Play.Frames(1);
		Walked(30, "d");
		Assert.True(player.forward.x > 0.99f);
		// Ten frames at full speed would be exactly a third of the 30-frame walk, so holding "j"
		// while walking must slow the player.
		Assert.True(Walked(10, "d", "j") < walking / 3);
	}

	[Fact]
	public void KeysPlayJabsHooksUppercutsBlockAndDash()
	{
		Play.Load();
		Play.Clear();
		CharAnim anim = Play.Player.GetComponent<CharAnim>();
		Play.Frames(1, "j");
		// The first jab key plays move 7 and sets the hook likelihood to 0.8.
		Assert.Equal(7, anim.animCurr);
		Assert.Equal(0.8f, Play.World.playerHookLikelyhood, 4);
		// Sixty empty frames give the jab time to end, so the next press starts a fresh move.
		Play.Frames(60);
		Play.Frames(1, "j");
		Assert.Equal(8, anim.animCurr);
		// A second jab plays move 8 and multiplies the likelihood by 0.8 again: 0.8 × 0.8 = 0.64.
		Assert.Equal(0.64f, Play.World.playerHookLikelyhood, 4);
		Play.Frames(60);

		Play.Frames(1, "k");
		Assert.Equal(2, anim.animCurr);
		// The hook raises the likelihood by a fifth of its gap to 1: 0.64 + 0.36 × 0.2 = 0.712.
		Assert.Equal(0.712f, Play.World.playerHookLikelyhood, 4);
		Play.Frames(160);
		Play.Frames(1, "k", "w");
		// The same "k" key with "w" held plays move 1 instead of 2.
		Assert.Equal(1, anim.animCurr);
		Play.Frames(200);

		Play.Frames(1, ";");
		// Block sets idle pose 2 only while ";" is held; the next frame without it returns to pose
		// 1.
		Assert.Equal(2, anim.idleCurr);
		Play.Frames(1);
		Assert.Equal(1, anim.idleCurr);

		Host.sounds.Clear();
		Play.Frames(1, "l");
		Assert.True(anim.isDashing());
		// Holding the key past the 0.6 s gap dashes once; the next press dashes again.
		Play.Frames(40, "l");
		Assert.Single(Host.sounds, s => s.StartsWith("dodge"));
		Play.Frames(1);
		Play.Frames(1, "l");
		Assert.Equal(2, Host.sounds.Count(s => s.StartsWith("dodge")));
	}

	[Fact]
	public void MovesFollowTheirKeyframesWithFistsLiveOnlyIntoHitFrames()
	{
		Play.Load();
		Play.Clear();
		Play.Frames(30);
		GameObject enemy = Play.Enemy(1);
		CharAnim anim = enemy.GetComponent<CharAnim>();
		Assert.Equal(10, anim.activeArray.length);
		Assert.Equal(3, anim.idleArray.length);
		GameObject right = enemy.transform.Find("RightFist").Find("Collider").gameObject;
		GameObject left = enemy.transform.Find("LeftFist").Find("Collider").gameObject;
		Host.sounds.Clear();
		anim.doAnim(0);
		Assert.Contains("punchTell", Host.sounds);
		// Each step records whether the right fist collider is live, whether the move is locked,
		// and whether the hit warning is up.
		List<(bool live, bool locked, bool warned)> frames = new List<(bool, bool, bool)>();
		while (anim.isAnim)
		{
			Assert.False(left.active);
			frames.Add((right.active, anim.isLocked, anim.aboutToDamage));
			Host.Step();
		}
		// The jab holds 0.8 s, strikes in 0.2 s and recovers in 0.3 s, at the enemies' half speed.
		int windup = frames.FindIndex(f => f.live);
		int strike = frames.FindLastIndex(f => f.live) - windup + 1;
		// These ranges centre on 96 and 24 frames, which are 0.8 s and 0.2 s doubled at 60 steps a
		// second.
		Assert.InRange(windup, 94, 98);
		Assert.InRange(strike, 23, 25);
		// The lock holds through the strike; the warning looks 0.2 ahead of the hit frame.
		Assert.True(frames.Skip(windup).Take(strike).All(f => f.locked));
		Assert.True(frames[windup - 10].warned && !frames[windup - 30].warned);
		Assert.False(anim.isLocked);
	}

	[Fact]
	public void PlayersMovesRunFasterAsTheVelocityFillRises()
	{
		Play.Load();
		Play.Clear();
		Play.Frames(10);
		int slow = Frames(() => Play.Swing(Play.Player, 7));
		Play.World.velocityPercentFull = 1;
		int fast = Frames(() => Play.Swing(Play.Player, 7));
		// With the fill at 1, the same move should take about a third of the frames; the range
		// allows small rounding slack.
		Assert.InRange(fast * 3, slow - 3, slow + 6);
	}

	private static int Frames(System.Action play)
	{
		float start = Time.realtimeSinceStartup;
		play();
		// Elapsed real time divided by the step length gives a whole number of frames.
		return (int)System.Math.Round((Time.realtimeSinceStartup - start) / Host.step);
	}

	[Fact]
	public void EnemyInRangeIsTargetedAndPunchesTurnToIt()
	{
		Play.Load();
		Play.Clear();
		Play.Frames(1);
		GameObject enemy = Play.Enemy(1);
		// Places the enemy two units along +x from the player.
		enemy.transform.position = Play.Player.transform.position + new Vector3(2, 0, 0);
		Play.Frames(1);
		PlayerControl control = Play.Player.GetComponent<PlayerControl>();
		Assert.True(enemy.transform.Find("Targeted").gameObject.active);
		Assert.Same(enemy.transform, control.returnTarget());

		Play.Frames(1, "j");
		Play.Frames(30);
		// A forward x above 0.9 shows the jab turned the player toward the enemy on +x.
		Assert.True(Play.Player.transform.forward.x > 0.9f);

		// Fifty units away puts the enemy out of range, so targeting should drop.
		enemy.transform.position = new Vector3(50, 0, 0);
		Play.Frames(1);
		Assert.False(enemy.transform.Find("Targeted").gameObject.active);
		Assert.False(control.hasTarget());
	}
}
