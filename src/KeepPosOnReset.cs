/*
 * Keeps this object and its position alive when another scene loads.
 */
using UnityEngine;

public class KeepPosOnReset : MonoBehaviour
{
	public virtual void Awake() {DontDestroyOnLoad(transform.gameObject);}
}
