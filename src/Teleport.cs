/*
 * Moves any collider entering this trigger to destination's position.
 */
using UnityEngine;

public class Teleport : MonoBehaviour
{
	public Transform destination;

	public virtual void OnTriggerEnter(Collider other) {other.transform.position = destination.position;}
}
