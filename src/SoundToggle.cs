/*
 * Pressing M pauses or resumes the attached audio, with playing tracking the state.
 */
using UnityEngine;

public class SoundToggle : MonoBehaviour
{
	public bool playing = true;

	public virtual void Update() {
		if(Input.GetKeyDown("m"))
		{
			playing = !playing;
			
			if (playing)
				audio.Play();
			else
				audio.Pause();
		}
	}
}
