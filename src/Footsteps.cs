using UnityEngine;

/// <summary>
/// Empty component: Start and Update do nothing, so attaching it has no effect.
/// </summary>
public class Footsteps : MonoBehaviour
{
	// Use this for initialization
	public virtual void Start() {}

	// Update is called once per frame
	public virtual void Update() {}
}
