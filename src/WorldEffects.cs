using UnityEngine;

/// <summary>
/// Sits on the World beside an AudioSource and plays the arena's one-off sounds.
/// </summary>
[System.Serializable]
public class WorldEffects : MonoBehaviour
{
	public AudioClip bell;
	public AudioClip dyingAlarm;
	public AudioClip interstitial;

	public virtual void fireBell ()
	{
		audio.PlayOneShot(bell);
	}

	public virtual void fireDyingAlarm ()
	{
		audio.PlayOneShot(dyingAlarm);
	}

	public virtual void fireInterstitial ()
	{
		audio.PlayOneShot(interstitial);
	}
}
