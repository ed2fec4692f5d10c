using UnityEngine;

/// <summary>
/// Sits on the Main Camera and shows how many of the four power-ups are held: one icon lit for
/// each.
/// </summary>
[System.Serializable]
public class DisplayPUP : MonoBehaviour
{
	public GameObject[] pupIcons;

	public virtual void setPUPS ( float pups  )
	{
		for ( int i = 0; i < pupIcons.Length; i++ )
		{
			pupIcons[i].active = i < pups;
		}
	}
}
