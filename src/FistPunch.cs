using UnityEngine;

/// <summary>
/// Sits on each fist's Collider child. CharAnim.doAnim stamps it with the move (hitBy) and the
/// swing's shared id (rndmHitByIndex). A player's fist lands on Enemy-tagged bodies and an enemy's
/// fist on the Player, so no fist lands on its own fighter and enemies do not hit each other.
/// </summary>
[System.Serializable]
public class FistPunch : MonoBehaviour
{
	public int hitBy = 0;
	public int rndmHitByIndex = 0;
	private Transform fighter;

	public virtual void Awake ()
	{
		// Collider sits under LeftFist or RightFist, which sit under the fighter's root.
		fighter = transform.parent.parent;
	}

	public virtual void OnTriggerEnter ( Collider other  )
	{
		if (fighter.tag == "Player" && other.gameObject.tag == "Enemy") {
			((AIPunchable)other.gameObject.GetComponent("AIPunchable")).gotPunched(hitBy, rndmHitByIndex, transform);
		}
		if (fighter.tag == "Enemy" && other.gameObject.tag == "Player") {
			((PlayerPunchable)other.gameObject.GetComponent("PlayerPunchable")).gotPunched(hitBy, rndmHitByIndex, transform);
		}
	}
}
