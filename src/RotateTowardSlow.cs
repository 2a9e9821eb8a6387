/*
 * Gradually turns this object toward facing target, after other updates each frame.
 */
using UnityEngine;

public class RotateTowardSlow : MonoBehaviour
{
	public Transform target;
	public float strength = 0.5f;

	public virtual void LateUpdate ()
	{
		var targetRot = Quaternion.LookRotation (target.position - transform.position);
		// Blend fraction per frame, capped at 1: strength 0.5 at 60 fps gives about 0.0083.
		var str = Mathf.Min (strength * Time.deltaTime, 1.0f);
		
		transform.rotation = Quaternion.Lerp (transform.rotation, targetRot, str);
	}
}
