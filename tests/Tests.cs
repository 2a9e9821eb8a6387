using System;
using UnityEngine;
using Xunit;

// One class, so the tests run one at a time on the stand-in's static state.
public class Tests
{
	public Tests() {PlayerLoop.scene.Clear();}

	static void Frames(int count) {for (int i = 0; i < count; i++) PlayerLoop.Frame();}

	static void Press(string key)
	{
		Input.keysDown.Add(key);
		PlayerLoop.Frame();
	}

	static void Near(Vector3 expected, Vector3 actual) {Assert.True((expected - actual).magnitude < 1e-4f, expected + " != " + actual);}

	static AudioClip[] Clips(string surface)
	{
		return new[] {new AudioClip {name = surface + "1", length = 0.1f}, new AudioClip {name = surface + "2", length = 0.1f}};
	}

	static string Playing(AudioSource source) {return source.isPlaying ? source.clip.name.TrimEnd('1', '2') + " " + source.volume : "-";}

	static GameObject Walker()
	{
		GameObject walker = new GameObject("Walker");
		walker.AddComponent<CharacterController>();
		walker.AddComponent<AudioSource>();
		return walker;
	}

	// A grounded hit on ground with that tag while moving at that speed, as the engine sends it.
	static void Step(GameObject walker, string tag, float speed)
	{
		CharacterController character = (CharacterController) walker.GetComponent(typeof(CharacterController));
		character.isGrounded = true;
		character.velocity = new Vector3(0, 0, speed);
		GameObject ground = new GameObject("Ground");
		ground.tag = tag;
		walker.SendMessage("OnControllerColliderHit", new ControllerColliderHit {controller = character, collider = ground.AddComponent<Collider>(), moveDirection = new Vector3(0, -1, 0)});
	}

	[Fact]
	public void CollisionWithWeightFPPushesWithVelocityAndPressesDownOnLanding()
	{
		GameObject player = new GameObject("Player");
		CharacterController controller = player.AddComponent<CharacterController>();
		player.AddComponent<CollisionWithWeightFP>();
		controller.velocity = new Vector3(1, 0, 2);
		GameObject crate = new GameObject("Crate");
		Rigidbody body = crate.AddComponent<Rigidbody>();
		ControllerColliderHit hit = new ControllerColliderHit {controller = controller, collider = crate.AddComponent<Collider>(), moveDirection = new Vector3(0, 0, 1)};
		player.SendMessage("OnControllerColliderHit", hit);
		Near(new Vector3(4, 0, 8), body.force);
		hit.moveDirection = new Vector3(0, -1, 0);
		player.SendMessage("OnControllerColliderHit", hit);
		Near(new Vector3(4, -60, 8), body.force);
		body.isKinematic = true;
		player.SendMessage("OnControllerColliderHit", hit);
		Near(new Vector3(4, -60, 8), body.force);
	}

	[Fact]
	public void FootstepsWithVelocityPlaysTheSurfaceByItsSpeedBandOncePerStep()
	{
		GameObject walker = Walker();
		FootstepsWithVelocity steps = walker.AddComponent<FootstepsWithVelocity>();
		steps.stone = Clips("stone");
		steps.water = Clips("water");
		Step(walker, "Stone", 6);
		Assert.Equal("stone 0.1", Playing(steps.audio));
		Frames(20);
		Step(walker, "Stone", 6);
		Assert.Equal("-", Playing(steps.audio));
		Frames(10);
		Step(walker, "Water", 9);
		Assert.Equal("water 0.3", Playing(steps.audio));
		Frames(12);
		Step(walker, "Water", 9);
		Assert.Equal("-", Playing(steps.audio));
		Frames(6);
		Step(walker, "Water", 7.5f);
		Assert.Equal("-", Playing(steps.audio));
		Step(walker, "Water", 9);
		Assert.Equal("water 0.3", Playing(steps.audio));
	}

	[Fact]
	public void FootstepsNotworkPlaysTheSurfaceWalkedOn()
	{
		GameObject walker = Walker();
		FootstepsNotwork steps = walker.AddComponent<FootstepsNotwork>();
		steps.grass = Clips("grass");
		Step(walker, "Grass", 2);
		Assert.Equal("grass 0.1", Playing(steps.audio));
	}

	[Fact]
	public void HideCursorHidesItAtStart()
	{
		Screen.showCursor = true;
		new GameObject("Player").AddComponent<HideCursor>();
		PlayerLoop.Frame();
		Assert.False(Screen.showCursor);
	}

	[Fact]
	public void LightsToggleSwitchesTheLightOnEachL()
	{
		GameObject lamp = new GameObject("Lamp");
		Light light = lamp.AddComponent<Light>();
		lamp.AddComponent<LightsToggle>();
		Press("l");
		PlayerLoop.Frame();
		Assert.False(light.enabled);
		Press("l");
		Assert.True(light.enabled);
	}

	[Fact]
	public void SoundTogglePausesAndPlaysOnEachM()
	{
		GameObject music = new GameObject("Music");
		AudioSource audio = music.AddComponent<AudioSource>();
		music.AddComponent<SoundToggle>();
		audio.clip = new AudioClip {length = 600};
		audio.Play();
		Press("m");
		Assert.False(audio.isPlaying);
		Press("m");
		Assert.True(audio.isPlaying);
	}

	[Fact]
	public void MakeObjectSpawnsACopyAheadOnRelease()
	{
		GameObject crate = new GameObject("Crate"), player = new GameObject("Player");
		player.AddComponent<MakeObject>().whichObject = crate;
		player.transform.position = new Vector3(1, 0, 0);
		player.transform.rotation = Quaternion.Euler(0, 90, 0);
		Input.buttonsUp.Add("Fire1");
		PlayerLoop.Frame();
		Assert.Equal(3, PlayerLoop.scene.Count);
		Near(new Vector3(2, 0, 0), PlayerLoop.scene[2].transform.position);
		Assert.Equal(player.transform.rotation, PlayerLoop.scene[2].transform.rotation);
	}

	[Fact]
	public void MoveFPMouseMovesForwardOnMouseY()
	{
		GameObject player = new GameObject("Player");
		player.AddComponent<MoveFPMouse>();
		Input.axes["Mouse Y"] = 3;
		PlayerLoop.Frame();
		Near(new Vector3(0, 0, 0.2f), player.transform.position);
	}

	[Fact]
	public void RotateTowardSlowTurnsPartOfTheWayEachFrame()
	{
		GameObject turret = new GameObject("Turret");
		Transform target = new GameObject("Player").transform;
		turret.AddComponent<RotateTowardSlow>().target = target;
		target.position = new Vector3(10, 0, 0);
		PlayerLoop.Frame();
		// From facing Z toward facing X, a quarter turn about Y: the rotations are mixed 0.5/60 of the
		// way and normalized.
		double t = 0.5 / 60, half = Math.Atan2(t * Math.Sqrt(0.5), 1 - t + t * Math.Sqrt(0.5));
		Near(new Vector3((float) Math.Sin(2 * half), 0, (float) Math.Cos(2 * half)), turret.transform.forward);
	}

	[Fact]
	public void TeleportMovesWhatEntersAndKeepsItsRotation()
	{
		GameObject portal = new GameObject("Portal"), player = new GameObject("Player");
		Teleport teleport = portal.AddComponent<Teleport>();
		teleport.destination = new GameObject("Destination").transform;
		teleport.destination.position = new Vector3(50, 1, 50);
		player.transform.rotation = Quaternion.Euler(0, 30, 0);
		portal.SendMessage("OnTriggerEnter", player.AddComponent<CharacterController>());
		Near(new Vector3(50, 1, 50), player.transform.position);
		Assert.Equal(Quaternion.Euler(0, 30, 0), player.transform.rotation);
	}

	[Fact]
	public void QuitQuitsOnDelete()
	{
		Application.hasQuit = false;
		new GameObject("Player").AddComponent<Quit>();
		PlayerLoop.Frame();
		Assert.False(Application.hasQuit);
		Press("delete");
		Assert.True(Application.hasQuit);
	}

	[Fact]
	public void ResetReloadsLevelZeroAndKeepPosOnResetKeepsItsObject()
	{
		Application.levels = new Action[] {() => {new GameObject("Player").AddComponent<KeepPosOnReset>().gameObject.AddComponent<Reset>(); new GameObject("Crate");}};
		Application.LoadLevel(0);
		GameObject player = PlayerLoop.scene[0], crate = PlayerLoop.scene[1];
		player.transform.position = new Vector3(5, 0, 0);
		Press("escape");
		Assert.Equal(3, PlayerLoop.scene.Count);
		Assert.Same(player, PlayerLoop.scene[0]);
		Near(new Vector3(5, 0, 0), player.transform.position);
		Assert.DoesNotContain(crate, PlayerLoop.scene);
	}
}
