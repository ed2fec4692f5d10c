// Stand-in for the Unity engine's physics bodies, sphere colliders, sound, randomness, clock, input and
// log: the members the game's scripts call, doing the plain work behind them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Mass 1, gravity, and the ground at y = 0 with friction.</summary>
	public class Rigidbody : Component
	{
		private const float gravity = 9.81f;
		private const float friction = 0.6f;
		private const float maxAngularVelocity = 7;
		public Vector3 velocity;
		public Vector3 angularVelocity;

		public Vector3 position { get { return transform.position; } }

		public void AddForce(Vector3 force) { velocity += force * Time.deltaTime; }
		public void AddTorque(Vector3 torque) { angularVelocity += torque * Time.deltaTime; }

		internal void Step(float dt)
		{
			velocity.y -= gravity * dt;
			if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
			Transform t = transform;
			Vector3 p = t.position + velocity * dt;
			if (angularVelocity.magnitude > 0)
				t.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Quaternion.Rad2Deg, angularVelocity) * t.rotation;
			if (p.y <= 0)
			{
				p.y = 0;
				if (velocity.y < 0) velocity.y = 0;
				// Sliding and spinning on the ground slow down until the body rests.
				float slow = friction * gravity * dt;
				Vector3 slide = new Vector3(velocity.x, 0, velocity.z);
				slide = slide.magnitude > slow ? slide - slide.normalized * slow : new Vector3(0, 0, 0);
				velocity = new Vector3(slide.x, velocity.y, slide.z);
				angularVelocity = angularVelocity.magnitude > slow ? angularVelocity - angularVelocity.normalized * slow : new Vector3(0, 0, 0);
			}
			t.position = p;
		}
	}

	/// <summary>A sphere, its centre given in the object's own space.</summary>
	public class Collider : Component
	{
		public Vector3 center;
		public float radius = 0.5f;
		public bool isTrigger;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; !ReferenceEquals(t, null); t = t.parent)
					if (t.rigidbody) return t.rigidbody;
				return null;
			}
		}
	}

	/// <summary>A placeholder sound: its name is all it holds.</summary>
	public class AudioClip : Object { }

	/// <summary>Plays nothing aloud; each clip played is listed in Host.sounds for the screen.</summary>
	public class AudioSource : Behaviour
	{
		public float volume = 1;

		public void PlayOneShot(AudioClip clip)
		{
			if (clip) Host.sounds.Add(clip.name);
		}
	}

	public static class Random
	{
		private static System.Random rng = new System.Random(0);

		/// <summary>Set by the host to repeat a run.</summary>
		public static int seed { set { rng = new System.Random(value); } }

		/// <summary>0 to 1, both included.</summary>
		public static float value { get { return rng.Next(0x1000001) / (float)0x1000000; } }

		/// <summary>Both ends included.</summary>
		public static float Range(float min, float max) { return min + (max - min) * value; }

		/// <summary>The maximum is excluded.</summary>
		public static int Range(int min, int max) { return max > min ? rng.Next(min, max) : min; }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale = 1;
	}

	/// <summary>The keys, buttons and axes that the host holds down.</summary>
	public static class Input
	{
		public static readonly HashSet<string> keys = new HashSet<string>();
		public static readonly HashSet<string> buttons = new HashSet<string>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool GetKey(string name) { return keys.Contains(name); }
		public static bool GetButton(string name) { return buttons.Contains(name); }
		public static float GetAxisRaw(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
	}

	/// <summary>Logs to standard error, so the screen on standard output stays readable.</summary>
	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}
}
