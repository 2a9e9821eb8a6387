/*
 * Pressing Delete asks the running application to quit.
 */
using UnityEngine;

public class Quit : MonoBehaviour
{
	public virtual void Update() {if(Input.GetKeyDown(KeyCode.Delete)) Application.Quit();}
}
