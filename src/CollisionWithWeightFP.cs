/*
 * When the character controller bumps a non-kinematic rigidbody, pushes it at that point along the
 * controller's velocity, or presses it down when landing on it.
 */
using UnityEngine;

public class CollisionWithWeightFP : MonoBehaviour
{
	public float pushPower = 4.0f;
	public float weight = 6.0f;

	public virtual void OnControllerColliderHit(ControllerColliderHit hit)
	{
		Rigidbody body = hit.collider.attachedRigidbody;
		Vector3 forceVector;
		if (body == null || body.isKinematic) return;
		// Moving down with a direction y below -0.3 counts as landing and uses a fixed downward
		// force, so weight 6 gives (0, -60, 0).
		if (hit.moveDirection.y < -0.3f) forceVector = new Vector3(0, -0.5f, 0) * 20 * weight;
		else forceVector = hit.controller.velocity * pushPower;
		body.AddForceAtPosition(forceVector, hit.point);
	}
}
