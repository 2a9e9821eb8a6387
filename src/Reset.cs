/*
 * Pressing Escape reloads the scene at build index 0.
 */
using UnityEngine;

public class Reset : MonoBehaviour
{
	public virtual void Update() {if(Input.GetKeyDown(KeyCode.Escape)) Application.LoadLevel(0);}
}
