using UnityEngine;

/// <summary>
/// Sits on the Main Camera. Keeps the offset it starts at from the player's camTarget and looks at
/// it. Once the player is gone the camera stays where it is.
/// </summary>
[System.Serializable]
public class PlayerCamera : MonoBehaviour
{
	private Transform camTarget;
	private Vector3 offset;

	public virtual void Awake ()
	{
		camTarget = ((PlayerControl)GameObject.FindWithTag("Player").GetComponent("PlayerControl")).camTarget;
		offset = transform.position - camTarget.position;
	}

	public virtual void Update ()
	{
		if (!camTarget) {
			return;
		}
		transform.position = camTarget.position + offset;
		transform.LookAt(camTarget);
	}
}
