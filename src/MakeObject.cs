/*
 * On releasing Fire1, spawns a copy of whichObject one unit ahead, facing the same way.
 */
using UnityEngine;

public class MakeObject : MonoBehaviour
{
	public GameObject whichObject;

	public virtual void Update () {
		if(Input.GetButtonUp("Fire1"))
			Instantiate(whichObject, transform.position + transform.forward, transform.rotation);
	}
}
