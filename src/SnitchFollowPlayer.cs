using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

	[Serializable()]
	/**<p>Drags the transform to the player's head.</p>
	
	<p>Attached to the Snitch Prefab's root transform.</p>
	
	<p>Update(): Without a target, the transform drifts slowly upward. With a target, it smoothly follows the target's position raised by headHeight.</p>**/
	public class SnitchFollowPlayer : MonoBehaviour
	{
		public Transform target;
		private float smooth = 4.0f;
		private float headHeight = 0.5f;
		
		public virtual void  Update (){
			if (!target){
				// With no target, the snitch rises 0.01 per frame, so it rises faster at higher
				// frame rates.
				transform.position = (new Vector3(transform.position.x, transform.position.y + 0.01f, transform.position.z));
			}
			else{
				Vector3 targetPos = target.position;
				targetPos.y += headHeight;
				// Closes deltaTime * 4 of the remaining gap each frame, about 6.7% per frame at 60
				// fps. It eases in and never quite arrives.
				transform.position = (Vector3.Lerp(transform.position, targetPos, (Time.deltaTime * smooth)));
			}
		}
	}
