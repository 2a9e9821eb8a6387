using UnityEngine;

public class MoveFPMouse : MonoBehaviour
{
	public float moveSpeed = 4.0f;
	public float rotSpeed = 2.0f;

	public virtual void Update ()
	{
		float fwd = moveSpeed * Input.GetAxis("Mouse Y");
		float rot = rotSpeed * Input.GetAxis("Mouse X");
		
		// Vertical mouse movement moves forward or back. Horizontal movement turns about local
		// Y, not scaled by frame time.
		transform.Translate(0, 0, Time.deltaTime*fwd);
		transform.Rotate(0, rot, 0);
	}
}
