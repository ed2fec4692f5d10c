using UnityEngine;

/// <summary>
/// Sits on each fighter's Torso and shows its health by scaling healthBar along local X, full at
/// 100 and empty at 0.
/// </summary>
[System.Serializable]
public class DisplayHealth : MonoBehaviour
{
	public Transform healthBar;
	private float barSize;

	public virtual void Awake ()
	{
		barSize = healthBar.localScale.x;
	}

	public virtual void setHealth ( float health  )
	{
		if (health < 0) {
			health = 0;
		}
		healthBar.localScale = new Vector3((health / 100 * barSize), healthBar.localScale.y, healthBar.localScale.z);
	}
}
