using UnityEngine;

/// <summary>
/// This util class is used to store information about an attacks moveset.
/// Best when paired with a Punch datatype that can extend it.
/// </summary>
[System.Serializable]
public class CharPos
{
    public Vector3 lPos; //The position of the enemy's left hand. 
    public Vector3 lRot; //The rotation of the enemy's left hand. 
    public Vector3 rPos; //The position of the enemy's right hand. 
    public Vector3 rRot; //The rotation of the enemy's right hand. 
    public Vector3 tPos; //The position of the enemy's torso. 
    public Vector3 tRot; //The rotation of the enemy's torso. 
    public float timeTill; //The time at which we want to hit. 
    public float zOffset; // The offset in the Z axis from the camera that this should be. 
    public float rotOffset; //The offset in the camera's Y axis rotation from what it normal should be. 
    public bool lHit; //A bool representing whether or not our left hand works to hit anything. 
    public bool rHit; //A bool representing whether or not our right hand works to hit anything. 

	/// <summary>
	/// Constructor for the datatype CharPos
	/// </summary>
	/// <returns>A new CharPos.</returns>
	/// <param name="lp">The position of the enemy's left hand. </param>
	/// <param name="lr">The rotation of the enemy's left hand. </param>
	/// <param name="rp">The position of the enemy's right hand. </param>
	/// <param name="rr">The rotation of the enemy's right hand. </param>
	/// <param name="tp">The position of the enemy's torso. </param>
	/// <param name="tr">The rotation of the enemy's torso. </param>
	/// <param name="tt">The time at which we want to hit. </param>
	/// <param name="zo">The offset in the Z axis from the camera that this should be. </param>
	/// <param name="ro">The offset in the camera's Y axis rotation from what it normal should be. </param>
	/// <param name="lh">If set to <c>true</c> then this indicates that the left has something to hit. </param>
	/// <param name="rh">If set to <c>true</c> then this indicates that the right has something to hit. </param>
	public CharPos(Vector3 lp, Vector3 lr, Vector3 rp, Vector3 rr, Vector3 tp, Vector3 tr, float tt, float zo, float ro, bool lh, bool rh)
    {
        // Rotations are stored as Vector3, so they are Euler angles rather than quaternions, and
        // any consumer must convert them.
        lPos = lp;
        lRot = lr;
        rPos = rp;
        rRot = rr;
        tPos = tp;
        tRot = tr;
        // timeTill is a hit time, not a duration; the code does not say which clock or which start
        // point it is measured against.
        timeTill = tt;

        // zOffset and rotOffset are applied relative to the camera, so the same record gives
        // different world poses as the camera moves.
        zOffset = zo;
        rotOffset = ro;

        // Both flags may be true or both false; a false pair means the pose can land no hit at
        // all.
        lHit = lh;
        rHit = rh;
    }
}
