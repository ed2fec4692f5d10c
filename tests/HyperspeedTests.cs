// Jobs 11, 12, 15 and 16: the velocity bar, power-ups and hyperspeed, the snitch, music, effects
// and the camera.
using System.Linq;
using UnityEngine;
using Xunit;

public class HyperspeedTests
{
	private static float Fill { get { return Play.World.velocityPercentFull; } }

	/// <summary>A power-up dropped onto the player.</summary>
	private static void PickUp()
	{
		Object.Instantiate(Play.World.pupPrefab, Play.Player.transform.position, Quaternion.identity);
		Play.Frames(2);
	}

	[Fact]
	public void FillDrainsWithinBoundsAndTheFillerGrowsFromItsLeftEdge()
	{
		Play.Load();
		Play.Clear();
		Play.Frames(10);
		Transform filler = Play.Camera.transform.Find("VelocityBar").Find("BarFiller");
		// From 0.5 the bar drains 0.05 in 60 frames. The filler's x scale is 4 × fill, 1.8, and
		// its left edge, centre minus half width, stays at −2.
		Play.World.velocityPercentFull = 0.5f;
		Play.Frames(60);
		Assert.Equal(0.45f, Fill, 3);
		Assert.Equal(0.45f * 4, filler.localScale.x, 3);
		Assert.Equal(-2, filler.localPosition.x - filler.localScale.x / 2, 3);

		// Fill is clamped to 0 to 1 within one frame.
		Play.World.velocityPercentFull = 1.5f;
		Play.Frames(1);
		Assert.Equal(1, Fill);
		Assert.Equal(-2, filler.localPosition.x - filler.localScale.x / 2, 3);
		Play.World.velocityPercentFull = -0.5f;
		Play.Frames(1);
		Assert.Equal(0, Fill);
	}

	[Fact]
	public void FourthPowerUpStartsFifteenRealSecondsOfHyperspeed()
	{
		Play.Load();
		Play.Clear();
		Play.Frames(10);
		GameObject[] icons = Play.Camera.GetComponent<DisplayPUP>().pupIcons;
		AudioSource music = Play.Camera.GetComponent<AudioSource>();
		for (int held = 1; held <= 3; held++)
		{
			// Each of the first three pickups lights one more icon and leaves no PowerUp behind.
			PickUp();
			Assert.Equal(held, icons.Count(icon => icon.active));
			Assert.Null(GameObject.Find("PowerUp"));
		}
		Assert.Equal(3, Host.sounds.Count(s => s == "pupSound"));
		Assert.False(Play.World.inHyperspeed);
		Assert.Equal(-1, Play.World.hyperspeedPercentFull());

		// The fourth pickup empties the icons and starts hyperspeed: time scale 0.3, player speed
		// 0.7 × 15 = 10.5, and music silent.
		PickUp();
		Assert.True(Play.World.inHyperspeed);
		Assert.Equal(0, icons.Count(icon => icon.active));
		Assert.Equal(0.3f, Time.timeScale, 4);
		Assert.Equal(0.7f * 15, Play.World.playerSpeed, 3);
		Assert.Equal(0, music.volume);
		Assert.Contains("interstitial", Host.sounds);

		// The bar sweeps between empty and full.
		float low = 1, high = 0;
		// Host.Step is called directly so the fill can be sampled every frame; over these 3 s it
		// touches both 0 and 1.
		for (int i = 0; i < 180; i++)
		{
			Host.Step();
			low = System.Math.Min(low, Fill);
			high = System.Math.Max(high, Fill);
		}
		Assert.Equal(0, low);
		Assert.Equal(1, high);
		Play.Frames(180);
		// After 360 frames, 6 real seconds, 1 − 6/15 = 0.6 of the hyperspeed remains, and the
		// director grants no attack.
		Assert.Equal(0.6f, Play.World.hyperspeedPercentFull(), 2);
		Assert.Equal(0, Play.World.shouldIAttack());

		// Frame 900, 15 s, ends hyperspeed despite the 0.3 time scale. Time scale, speed and fill
		// reset, and music fades in over the next second.
		Play.Frames(60 * 9 - 4);
		Assert.True(Play.World.inHyperspeed);
		Play.Frames(4);
		Assert.False(Play.World.inHyperspeed);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0.7f, Play.World.playerSpeed, 3);
		Assert.Equal(0, Fill);
		Play.Frames(60);
		Assert.InRange(music.volume, 0.2f, 0.3f);
	}

	[Fact]
	public void SnitchEasesToThePlayersHeadAndRisesWithoutIt()
	{
		Play.Load();
		Play.Clear();
		Transform snitch = GameObject.Find("Snitch").transform;
		Vector3 head = Play.Player.transform.position + new Vector3(0, 0.5f, 0);
		float gap = Vector3.Distance(snitch.position, head);
		Play.Frames(30);
		// The target is half a unit above the player; after 30 frames 12.6% of the first gap is
		// left.
		Assert.Equal(gap * 0.126f, Vector3.Distance(snitch.position, head), 2);

		// Without a player the snitch rises 0.01 a frame: 0.1 over 10 frames.
		Object.Destroy(Play.Player);
		Play.Frames(1);
		float y = snitch.position.y;
		Play.Frames(10);
		Assert.Equal(y + 0.1f, snitch.position.y, 4);
	}

	[Fact]
	public void CameraKeepsToThePlayerWhileMusicAndEffectsPlay()
	{
		Play.Load();
		Play.Clear();
		Play.Frames(1);
		Transform camera = Play.Camera.transform;
		Transform target = Play.Player.GetComponent<PlayerControl>().camTarget;
		// The offset from camTarget at frame 1 must still hold after walking with w and then d,
		// and the camera must look back along it.
		Vector3 offset = camera.position - target.position;
		Play.Frames(120, "w");
		Play.Frames(120, "d");
		// The camera's Update runs before the player's, so it catches up a frame later.
		Play.Frames(1);
		Assert.True(target.position.magnitude > 3);
		Assert.Equal(0, Vector3.Distance(offset, camera.position - target.position), 3);
		Assert.Equal(1, Vector3.Dot(camera.forward, -offset.normalized), 3);

		AudioSource music = Play.Camera.GetComponent<AudioSource>();
		// dipMusic drops the volume to 0.3, then it climbs back: 0.65 after 15 frames and full by
		// 31.
		Play.World.dipMusic();
		Assert.Equal(0.3f, music.volume);
		Play.Frames(15);
		Assert.Equal(0.65f, music.volume, 3);
		Play.Frames(16);
		Assert.Equal(1, music.volume);
		// With music off, a dip leaves it at 0; fadeMusicOn then reaches 0.25 after 60 frames.
		Play.World.turnMusicOff();
		Play.World.dipMusic();
		Play.Frames(60);
		Assert.Equal(0, music.volume);
		Play.World.fadeMusicOn();
		Play.Frames(60);
		Assert.Equal(0.25f, music.volume, 2);

		Host.sounds.Clear();
		Play.World.endingBell();
		Play.World.dyingAlarm();
		// Sounds are logged in call order.
		Assert.Equal(new[] { "bell", "dyingAlarm" }, Host.sounds);
	}
}
