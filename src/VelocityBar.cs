using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

	[Serializable()]
	/**<p>Controls the Velocity Bar by scaling barFiller along local X.</p>
	
	<p>Awake(): References OverseeEnemies and stores barFiller's starting X scale and local X position.</p>**/
	public class VelocityBar : MonoBehaviour
	{
		/**<p>Bar transform.</p>**/
		public Transform barFiller;
		
		/**<p>Velocity will fall by amount multiplied by deltatime.</p>**/
		private float lossPerSecond = 0.05f;
		
		/**<p>Attached OverseeEnemies script for referencing stored velocity%.</p>**/
		private OverseeEnemies OverseeEnemies;
		
		/**<p>Stores the x size for sizing via percentage.</p>**/
		private float barSize;
		
		/**<p>Store the x start. Bar will increase by staying locked to the left edge.</p>**/
		private float barStartX;
		
		/**<p>Speed of animation when hyper is active.</p>**/
		private float animVel = 3f;
		
		/**<p>Animation direction.</p>**/
		private bool isAscending;
		
		public virtual void  Awake (){
			OverseeEnemies = ((OverseeEnemies)(GameObject.FindWithTag("World").GetComponent("OverseeEnemies")));
			barSize = barFiller.transform.localScale.x;
			barStartX = barFiller.transform.localPosition.x;
		}
		
		/**<p>While in hyperspeed, animates the velocity up and down by animVel. Otherwise deducts velocity based on loss per second and deltatime (so the frame rate doesn't affect velocity loss.) If velocity is above 100% or below 0%, clamps it. Calls setBar to reflect this.</p>**/
		public virtual void  Update (){
			if (OverseeEnemies.inHyperspeed){
				// The bar moves at 3 per second, so each sweep between 0 and 1 takes about a third
				// of a second.
				if (isAscending){
					OverseeEnemies.velocityPercentFull = (OverseeEnemies.velocityPercentFull + animVel * Time.deltaTime);
					if (OverseeEnemies.velocityPercentFull > 1){
						OverseeEnemies.velocityPercentFull = 1;
						isAscending = false;
					}
				}
				else{
					OverseeEnemies.velocityPercentFull = (OverseeEnemies.velocityPercentFull - animVel * Time.deltaTime);
					if (OverseeEnemies.velocityPercentFull < 0){
						OverseeEnemies.velocityPercentFull = 0;
						isAscending = true;
					}
				}
			}
			else{
				// At 0.05 per second, a full bar drains to empty in 20 seconds.
				OverseeEnemies.velocityPercentFull = OverseeEnemies.velocityPercentFull - lossPerSecond * Time.deltaTime;
				if (OverseeEnemies.velocityPercentFull < 0)
					OverseeEnemies.velocityPercentFull = 0;
				if (OverseeEnemies.velocityPercentFull > 1)
					OverseeEnemies.velocityPercentFull = 1;
			}
			
			setBar();
		}
		
		/**<p>Scales barFiller's local X by the velocity percentage, then shifts its local X by half the missing size from the starting local X. This keeps the bar flush with its starting left edge.</p>**/
		public virtual void  setBar (){
			barFiller.transform.localScale = (new Vector3((OverseeEnemies.velocityPercentFull * barSize), barFiller.transform.localScale.y, barFiller.transform.localScale.z));
			
			// Assumes the filler is centred on its pivot. With a velocity of 0.5 and a barSize of
			// 2, the scale is 1 and the bar shifts left by 0.5, so its left edge stays at barStartX -
			// 1.
			barFiller.transform.localPosition = (new Vector3((barStartX - (1- OverseeEnemies.velocityPercentFull)/2*barSize), barFiller.transform.localPosition.y, barFiller.transform.localPosition.z));
			
		}
	}
