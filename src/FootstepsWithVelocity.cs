/*
 * Chooses footstep sounds by surface tag and by the character controller's speed. While grounded,
 * speeds between 5 and 7 play a quiet walk step, speeds above 8 play a louder run step, and speeds
 * of 5 or less, or from 7 to 8, play nothing. Untagged ground is treated as stone. Each coroutine
 * clears the shared step flag, plays a random clip from its surface's array, and sets the flag
 * again after the walk or run interval. Checks run stone, water, grass, cloud, with walk before
 * run, and the first match returns.
 */
using System;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class FootstepsWithVelocity : MonoBehaviour
{
	public AudioClip[] stone;
	public AudioClip[] water;
	public AudioClip[] grass;
	public AudioClip[] cloud;

	/// <summary>
	/// Shared by all eight coroutines, so while any step is waiting, no new step starts on any
	/// surface or at either pace.
	/// </summary>
	bool step = true;
	/// <summary>
	/// Seconds before another walk step may start; with the step flag this sets the walking
	/// cadence.
	/// </summary>
	public float audioStepLengthWalk = 0.45f;
	public float audioStepLengthRun = 0.25f;

	public virtual void OnControllerColliderHit (ControllerColliderHit hit)
	{
		// Fetched on every hit; all speed tests below read this controller's velocity magnitude.
		CharacterController character = (CharacterController) GetComponent(typeof(CharacterController));
		
		// Stone step
		
		if (character.isGrounded && 
			character.velocity.magnitude < 7 && 
			character.velocity.magnitude > 5 && 
			hit.gameObject.tag == "Stone" && 
			step || character.isGrounded && 
			character.velocity.magnitude < 7 && 
			character.velocity.magnitude > 5 && 
			hit.gameObject.tag == "Untagged" && 
			step)
		{
			StartCoroutine(WalkOnStone());
			return ;
		}
		
		// Reached only when the walk test failed; a speed of 7.5 passes neither test, so stone
		// stays silent in that gap.
		if (character.isGrounded && 
			character.velocity.magnitude > 8 && 
			hit.gameObject.tag == "Stone" && 
			step || character.isGrounded && 
			character.velocity.magnitude > 8 && 
			hit.gameObject.tag == "Untagged" && 
			step)
		{
			StartCoroutine(RunOnStone());
			return ;
		}
		
		// Water step
		
		if (character.isGrounded)
		if (character.velocity.magnitude < 7)
		if (character.velocity.magnitude > 5 && 
			hit.gameObject.tag == "Water" && 
			step)
		{
			StartCoroutine(WalkOnWater());
			return ;
		}
		
		if (character.isGrounded)
		if (character.velocity.magnitude > 8 && 
			hit.gameObject.tag == "Water" && 
			step)
		{
			StartCoroutine(RunOnWater());
			return ;
		}
		
		// Grass step
		
		if (character.isGrounded)
		if (character.velocity.magnitude < 7)
		if (character.velocity.magnitude > 5 && 
			hit.gameObject.tag == "Grass" && 
			step)
		{
			StartCoroutine(WalkOnGrass());
			return ;
		}
		
		if (character.isGrounded)
		if (character.velocity.magnitude > 8 && 
			hit.gameObject.tag == "Grass" && 
			step)
		{
			StartCoroutine(RunOnGrass());
			return ;
		}
		
		// Cloud step
		
		if (character.isGrounded)
		if (character.velocity.magnitude < 7)
		if (character.velocity.magnitude > 5 && 
			hit.gameObject.tag == "Cloud" && 
			step)
		{
			StartCoroutine(WalkOnCloud());
			return ;
		}
		
		if (character.isGrounded)
		if (character.velocity.magnitude > 8 && 
			hit.gameObject.tag == "Cloud" && 
			step)
			StartCoroutine(RunOnCloud());
	}
	
	// Walk on Stone
	public virtual IEnumerator WalkOnStone ()
	{
		step = false;
		
		// The integer Random.Range excludes its upper bound, so any clip from index 0 to Length-1
		// may play.
		audio.clip = stone[UnityEngine.Random.Range(0, stone.Length)];
		audio.volume = 0.1f;
		audio.Play();
		
		yield return new WaitForSeconds(audioStepLengthWalk);
		step = true;
	}
	
	// Run on Stone
	public virtual IEnumerator RunOnStone ()
	{
		step = false;
		
		audio.clip = stone[UnityEngine.Random.Range(0, stone.Length)];
		// Running plays at three times the walking volume, 0.3 against 0.1.
		audio.volume = 0.3f;
		audio.Play();
		
		// The shorter run interval lets steps repeat sooner, 0.25 seconds against 0.45 for
		// walking.
		yield return new WaitForSeconds(audioStepLengthRun);
		step = true;
	}
	
	// Walk on Water
	public virtual IEnumerator WalkOnWater ()
	{
		step = false;
		
		audio.clip = water[UnityEngine.Random.Range(0, water.Length)];
		audio.volume = 0.1f;
		audio.Play();
		
		yield return new WaitForSeconds(audioStepLengthWalk);
		step = true;
	}
	
	// Run on Water
	public virtual IEnumerator RunOnWater ()
	{
		step = false;
		
		audio.clip = water[UnityEngine.Random.Range(0, water.Length)];
		audio.volume = 0.3f;
		audio.Play();
		
		yield return new WaitForSeconds(audioStepLengthRun);
		step = true;
	}

	// Walk on Grass
	public virtual IEnumerator WalkOnGrass ()
	{
		step = false;
		
		audio.clip = grass[UnityEngine.Random.Range(0, grass.Length)];
		audio.volume = 0.1f;
		audio.Play();
		
		yield return new WaitForSeconds(audioStepLengthWalk);
		step = true;
	}
	
	// Run on Grass
	public virtual IEnumerator RunOnGrass ()
	{
		step = false;
		
		audio.clip = grass[UnityEngine.Random.Range(0, grass.Length)];
		audio.volume = 0.3f;
		audio.Play();
		
		yield return new WaitForSeconds(audioStepLengthRun);
		step = true;
	}
	
	// Walk on Cloud
	public virtual IEnumerator WalkOnCloud ()
	{
		step = false;
		
		audio.clip = cloud[UnityEngine.Random.Range(0, cloud.Length)];
		audio.volume = 0.1f;
		audio.Play();
		
		yield return new WaitForSeconds(audioStepLengthWalk);
		step = true;
	}
	
	// Run on Cloud
	public virtual IEnumerator RunOnCloud ()
	{
		step = false;
		
		audio.clip = cloud[UnityEngine.Random.Range(0, cloud.Length)];
		audio.volume = 0.3f;
		audio.Play();
		
		yield return new WaitForSeconds(audioStepLengthRun);
		step = true;
	}
}
