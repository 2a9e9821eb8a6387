/*
 * Hides the mouse cursor once, when this object starts.
 */
using UnityEngine;

public class HideCursor : MonoBehaviour
{
	public virtual void Start() {Screen.showCursor = false;}
}
