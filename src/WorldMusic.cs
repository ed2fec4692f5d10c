using UnityEngine;

/// <summary>
/// Sits on the Main Camera beside the music's AudioSource. A dip drops the volume and lets it climb
/// back quickly; turning the music off silences it until fadeMusicOn brings it slowly back to full.
/// </summary>
[System.Serializable]
public class WorldMusic : MonoBehaviour
{
	private float dipVolume = 0.3f;
	private float dipRecoverySpeed = 1.4f;
	private float fadeOnSpeed = 0.25f;
	private float riseSpeed = 0;
	private bool musicOn = true;

	public virtual void Update ()
	{
		if (musicOn && audio.volume < 1) {
			audio.volume += riseSpeed * Time.deltaTime;
			if (audio.volume > 1) {
				audio.volume = 1;
			}
		}
	}

	public virtual void dipMusic ()
	{
		// Silent music stays silent.
		if (!musicOn) {
			return;
		}
		if (audio.volume > dipVolume) {
			audio.volume = dipVolume;
		}
		riseSpeed = dipRecoverySpeed;
	}

	public virtual void turnMusicOff ()
	{
		musicOn = false;
		audio.volume = 0;
	}

	public virtual void fadeMusicOn ()
	{
		musicOn = true;
		riseSpeed = fadeOnSpeed;
	}
}
