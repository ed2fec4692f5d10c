using UnityEngine;

/// <summary>
/// Sits on the power-up that OverseeEnemies.spawnPUP launches. When the Player's body touches it,
/// the player gets it through PlayerControl.addPUP and it is gone.
/// </summary>
[System.Serializable]
public class PUPPickup : MonoBehaviour
{
	public virtual void OnTriggerEnter ( Collider other  )
	{
		if (other.gameObject.tag == "Player") {
			((PlayerControl)other.gameObject.GetComponent("PlayerControl")).addPUP();
			Destroy(gameObject);
		}
	}
}
