/*
 * Pressing L switches the attached light on or off each time.
 */
using UnityEngine;

public class LightsToggle : MonoBehaviour {

	public virtual void Update ()
	{
		if(Input.GetKeyDown("l"))
			light.enabled = !light.enabled;
	}
}
