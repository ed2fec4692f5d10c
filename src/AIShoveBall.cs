/*
 * A trigger that pushes every rigidbody inside it away from its own centre across the ground plane
 * and adds a small upward push. Enemies caught in it are also put in ragdoll for 2 seconds. The
 * push is applied again on each physics step while the collider stays inside.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class AIShoveBall : MonoBehaviour
{
	private int shoveForce = 10;

	public virtual void Update ()
	{
	}

	public virtual void OnTriggerStay ( Collider other  )
	{
		if (!other.rigidbody) {
			return;
		}
		Vector3 myFlatPos = flat(transform.position);
		Vector3 otherFlatPos = flat(other.rigidbody.transform.position);
		float distance = Vector3.Distance(myFlatPos, otherFlatPos);
		// Unit vector from this trigger to the other body, taken on the ground plane; y was zeroed
		// by flat.
		Vector3 direction = ((otherFlatPos - myFlatPos) / distance);
		if (other.gameObject.tag == "Enemy") {
			UnityRuntimeServices.Invoke(other.gameObject.GetComponent("CharAnim"), "setRagdoll", new object[]{2f}, typeof(MonoBehaviour));
		}
		other.attachedRigidbody.AddForce((direction * shoveForce));
		other.attachedRigidbody.AddForce(transform.up);
	}

	public virtual Vector3 flat ( object vect  )
	{
		// Reads only x and z through a runtime property lookup and sets y to 0.
		return new Vector3(RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(vect, "x")), 0, RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(vect, "z")));
	}

	public virtual void Main ()
	{
	}
}
