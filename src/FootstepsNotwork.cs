/*
 * Plays a random footstep clip chosen by the tag of the surface the character controller touches,
 * but only while it is grounded and moving faster than 1 unit per second. Surface checks run in
 * the order stone, water, grass, cloud, and the first match returns, so one hit starts at most one
 * step. Each surface coroutine clears the step flag, plays one clip at volume 0.1, and sets the
 * flag again after audioStepLength seconds, which paces the steps. Hits with other tags play
 * nothing.
 */
using System;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class FootstepsNotwork : MonoBehaviour
{
	public AudioClip[] stone;
	public AudioClip[] water;
	public AudioClip[] grass;
	public AudioClip[] cloud;

	/// <summary>
	/// While false, a step's wait is still running, and no hit starts a new step until the
	/// coroutine sets it back.
	/// </summary>
	bool step = true;
	public float audioStepLength = 0.45f;

	public virtual void OnControllerColliderHit (ControllerColliderHit hit)
	{
		// Looked up again on every hit; the speed tests read this controller's current velocity
		// magnitude.
		CharacterController character = (CharacterController) GetComponent(typeof(CharacterController));
		
		// Stone step
		
		if (character.isGrounded && 
			character.velocity.magnitude > 1 && 
			hit.gameObject.tag == "Stone" && 
			step || character.isGrounded && 
			character.velocity.magnitude > 1 && 
			hit.gameObject.tag == "Untagged" && 
			step)
		{
			// Untagged ground counts as stone.
			StartCoroutine(WalkOnStone());
			return ;
		}
		
		// Water step
		
		if (character.isGrounded)
		if (character.velocity.magnitude > 1 && 
			hit.gameObject.tag == "Water" && 
			step)
		{
			StartCoroutine(WalkOnWater());
			return ;
		}
		
		// Grass step
		
		if (character.isGrounded)
		if (character.velocity.magnitude > 1 && 
			hit.gameObject.tag == "Grass" && 
			step)
		{
			StartCoroutine(WalkOnGrass());
			return ;
		}
		
		// Cloud step
		
		if (character.isGrounded)
		if (character.velocity.magnitude > 1 && 
			hit.gameObject.tag == "Cloud" && 
			step)
			StartCoroutine(WalkOnCloud());
	}
	
	// Walk on Stone
	public virtual IEnumerator WalkOnStone ()
	{
		step = false;
		
		// The integer Random.Range excludes its upper bound, so any index from 0 to Length-1 may
		// play; an empty array makes this indexing throw.
		audio.clip = stone[UnityEngine.Random.Range(0, stone.Length)];
		audio.volume = 0.1f;
		audio.Play();
		
		yield return new WaitForSeconds(audioStepLength);
		step = true;
	}
	
	// Walk on Water
	public virtual IEnumerator WalkOnWater ()
	{
		step = false;
		
		audio.clip = water[UnityEngine.Random.Range(0, water.Length)];
		audio.volume = 0.1f;
		audio.Play();
		
		yield return new WaitForSeconds(audioStepLength);
		step = true;
	}

	// Walk on Grass
	public virtual IEnumerator WalkOnGrass ()
	{
		step = false;
		
		audio.clip = grass[UnityEngine.Random.Range(0, grass.Length)];
		audio.volume = 0.1f;
		audio.Play();
		
		yield return new WaitForSeconds(audioStepLength);
		step = true;
	}
	
	// Walk on Cloud
	public virtual IEnumerator WalkOnCloud ()
	{
		step = false;
		
		audio.clip = cloud[UnityEngine.Random.Range(0, cloud.Length)];
		audio.volume = 0.1f;
		audio.Play();
		
		yield return new WaitForSeconds(audioStepLength);
		step = true;
	}
}
