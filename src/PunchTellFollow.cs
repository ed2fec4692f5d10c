using UnityEngine;


/// <summary>
/// This script is used to follow the player and delete itself when the move attack tells are done. 
/// </summary>
[System.Serializable]
public class PunchTellFollow : MonoBehaviour
{

	/// <summary>
	///     The transform that you want the attack tell to follow (generally the Player). 
	/// </summary>
	private Transform toFollow;

	/// <summary>
	///     The length of time that the attack tell should last until it is deleted. 
	/// </summary>
	float lifeSpan = 0.25f;

	/// <summary>
	///     The time at which the attack tell was spawned. 
	/// </summary>
	float spawnTime = 0;

	/// <summary>
	/// Stamping the spawn time in Awake means the quarter-second lifespan counts from creation, not
	/// from when setFollow is called, so a late setFollow shortens the visible follow time.
	/// </summary>
	public void Awake()
	{
		spawnTime = Time.time;
	}

	/// <summary>
	/// Allows for the setting of what we want to follow by providing a Transform. e.g setFollow(player.transform);
	/// </summary>
	/// <param name="TF">A transform variable containing what we want our attack tell to follow. </param>
	public void setFollow(Transform TF)
	{
		toFollow = TF;
	}

	public void Update()
	{
		// Until setFollow is called, or after the followed object is destroyed, the tell stays
		// where it is but still expires on schedule.
		if (toFollow != null) {
			transform.position = toFollow.position;
			transform.rotation = toFollow.rotation;
		} 
			
		// Strict comparison: with lifeSpan 0.25 and spawnTime 10.0, the object is destroyed on the
		// first frame after Time.time passes 10.25.
		if(spawnTime + lifeSpan < Time.time)
			Destroy(gameObject);
	}
}
