using System;
using UnityEngine;
using Xunit;

// One class, so the tests run one at a time on the stand-in's static state.
public class Tests
{
	public Tests() {PlayerLoop.scene.Clear();}

	/// <summary>
	/// Each frame adds 1/60 s to Time.time, so Frames(30) is half a second.
	/// </summary>
	static void Frames(int count) {for (int i = 0; i < count; i++) PlayerLoop.Frame();}

	static void Press(string key)
	{
		// Keys use the lowercase KeyCode names, such as "escape" and "delete", because
		// GetKeyDown(KeyCode) lowercases the enum name. Frame clears the key, so it is down for
		// this one frame only.
		Input.keysDown.Add(key);
		PlayerLoop.Frame();
	}

	static void Toggles(string key, Func<bool> isOn)
	{
		// The state must start on: the first press turns it off and the second turns it back on.
		Press(key);
		Assert.False(isOn());
		Press(key);
		Assert.True(isOn());
	}

	/// <summary>
	/// Two vectors match when they are less than 1e-4 apart.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) {Assert.True((expected - actual).magnitude < 1e-4f, expected + " != " + actual);}

	/// <summary>
	/// Each surface gets one clip named just the surface, 0.1 s long, so it stops playing 6 frames
	/// after it starts.
	/// </summary>
	static AudioClip[] Clips(string surface) {return new[] {new AudioClip {name = surface, length = 0.1f}};}

	static T Walker<T>() where T : Component, new()
	{
		// The controller and audio source are added first, so they exist when T's Awake runs.
		GameObject walker = new GameObject("Walker");
		walker.AddComponent<CharacterController>();
		walker.AddComponent<AudioSource>();
		return walker.AddComponent<T>();
	}

	// A grounded hit on ground with that tag at that speed, as the engine sends it; returns what then plays.
	static string Step(Component steps, string tag, float speed)
	{
		CharacterController character = (CharacterController) steps.GetComponent(typeof(CharacterController));
		character.isGrounded = true;
		character.velocity = new Vector3(0, 0, speed);
		// Each call adds a new Ground object to the scene, and no frame runs between the hit and
		// the check below.
		GameObject ground = new GameObject("Ground");
		ground.tag = tag;
		steps.gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit {controller = character, collider = ground.AddComponent<Collider>(), moveDirection = new Vector3(0, -1, 0)});
		return steps.audio.isPlaying ? steps.audio.clip.name + " " + steps.audio.volume : "-";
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
		// A head-on push is expected to give four times the controller's velocity: (1,0,2) becomes
		// (4,0,8).
		Near(new Vector3(4, 0, 8), body.force);
		hit.moveDirection = new Vector3(0, -1, 0);
		player.SendMessage("OnControllerColliderHit", hit);
		Near(new Vector3(4, -60, 8), body.force);
		// The landing adds (0,-60,0) to the total; once the body is kinematic, a further hit must
		// leave the total unchanged.
		body.isKinematic = true;
		player.SendMessage("OnControllerColliderHit", hit);
		Near(new Vector3(4, -60, 8), body.force);
	}

	[Fact]
	public void FootstepsWithVelocityPlaysTheSurfaceByItsSpeedBandOncePerStep()
	{
		FootstepsWithVelocity steps = Walker<FootstepsWithVelocity>();
		steps.stone = Clips("stone");
		steps.water = Clips("water");
		// Each step: the frames waited before it, the ground's tag, the speed and what then plays.
		foreach (var (wait, tag, speed, plays) in new[] {(0, "Stone", 6, "stone 0.1"), (20, "Stone", 6, "-"), (10, "Water", 9, "water 0.3"),
			(12, "Water", 9, "-"), (6, "Water", 7.5f, "-"), (0, "Water", 9, "water 0.3")})
		{
			// Each clip lasts 6 frames, so a "-" after 20 or 12 frames means no sound was started,
			// not that an earlier one is still playing. The last two rows come at the same time,
			// so only the speed decides: 7.5 gives nothing, 9 gives water.
			Frames(wait);
			Assert.Equal(plays, Step(steps, tag, speed));
		}
	}

	[Fact]
	public void FootstepsNotworkPlaysTheSurfaceWalkedOnOnlyWhileMoving()
	{
		FootstepsNotwork steps = Walker<FootstepsNotwork>();
		steps.grass = Clips("grass");
		steps.stone = Clips("stone");
		Assert.Equal("grass 0.1", Step(steps, "Grass", 2));
		Frames(30);
		// By now the grass clip has ended, so "-" means speed 0 starts nothing; the next check
		// expects Untagged ground to play stone.
		Assert.Equal("-", Step(steps, "Untagged", 0));
		Assert.Equal("stone 0.1", Step(steps, "Untagged", 2));
	}

	[Fact]
	public void HideCursorHidesItAtStart()
	{
		// Set first because showCursor is static and an earlier test may have hidden it. Start
		// runs in the frame below.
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
		Toggles("l", () => light.enabled);
	}

	[Fact]
	public void SoundTogglePausesAndPlaysOnEachM()
	{
		GameObject music = new GameObject("Music");
		AudioSource audio = music.AddComponent<AudioSource>();
		music.AddComponent<SoundToggle>();
		audio.clip = new AudioClip {length = 600};
		audio.Play();
		Toggles("m", () => audio.isPlaying);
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
		// The scene holds the crate, the player and the copy, which is appended last.
		// Euler(0,90,0) makes the player face +X, so one unit ahead of (1,0,0) is (2,0,0).
		Assert.Equal(3, PlayerLoop.scene.Count);
		Near(new Vector3(2, 0, 0), PlayerLoop.scene[2].transform.position);
		Assert.Equal(player.transform.rotation, PlayerLoop.scene[2].transform.rotation);
	}

	[Fact]
	public void MoveFPMouseMovesForwardOnMouseYAndTurnsOnMouseX()
	{
		GameObject player = new GameObject("Player");
		player.AddComponent<MoveFPMouse>();
		Input.axes["Mouse Y"] = 3;
		PlayerLoop.Frame();
		// A Mouse Y of 3 is expected to move the player 0.2 along +Z, its starting facing.
		Near(new Vector3(0, 0, 0.2f), player.transform.position);
		// Frame cleared Mouse Y, so this frame only turns. A Mouse X of 10 is expected to turn 20
		// degrees, giving forward (sin 20°, 0, cos 20°).
		Input.axes["Mouse X"] = 10;
		PlayerLoop.Frame();
		Near(new Vector3((float) Math.Sin(Math.PI / 9), 0, (float) Math.Cos(Math.PI / 9)), player.transform.forward);
	}

	[Fact]
	public void RotateTowardSlowTurnsPartOfTheWayEachFrame()
	{
		GameObject turret = new GameObject("Turret");
		Transform target = new GameObject("Player").transform;
		turret.AddComponent<RotateTowardSlow>().target = target;
		// From the turret at the origin, the target lies along +X, a quarter turn about Y from the
		// start facing.
		target.position = new Vector3(10, 0, 0);
		PlayerLoop.Frame();
		// A quarter turn about Y, mixed 0.5/60 of the way and normalized.
		double t = 0.5 / 60, half = Math.Atan2(t * Math.Sqrt(0.5), 1 - t + t * Math.Sqrt(0.5));
		// A Y rotation with half-angle h turns (0,0,1) into (sin 2h, 0, cos 2h), and normalizing
		// does not change h. With t ≈ 0.00833, y ≈ 0.00589 and w ≈ 0.99756, so the turn is about
		// 0.68 degrees.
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
		// The controller is passed as the entering collider, as the example's "enter" token does.
		portal.SendMessage("OnTriggerEnter", player.AddComponent<CharacterController>());
		Near(new Vector3(50, 1, 50), player.transform.position);
		Assert.Equal(Quaternion.Euler(0, 30, 0), player.transform.rotation);
	}

	[Fact]
	public void QuitQuitsOnDelete()
	{
		// hasQuit is static, so it is cleared before the test.
		Application.hasQuit = false;
		new GameObject("Player").AddComponent<Quit>();
		Press("delete");
		Assert.True(Application.hasQuit);
	}

	[Fact]
	public void ResetReloadsLevelZeroAndKeepPosOnResetKeepsItsObject()
	{
		// Level 0 builds a Player carrying both scripts, then a Crate.
		Application.levels = new Action[] {() => {new GameObject("Player").AddComponent<KeepPosOnReset>().gameObject.AddComponent<Reset>(); new GameObject("Crate");}};
		Application.LoadLevel(0);
		GameObject player = PlayerLoop.scene[0], crate = PlayerLoop.scene[1];
		player.transform.position = new Vector3(5, 0, 0);
		Press("escape");
		// The kept player stays first because RemoveAll keeps order, and the rebuild adds a new
		// Player and a new Crate, making three in all.
		Assert.Equal(3, PlayerLoop.scene.Count);
		Assert.Same(player, PlayerLoop.scene[0]);
		Near(new Vector3(5, 0, 0), player.transform.position);
		Assert.DoesNotContain(crate, PlayerLoop.scene);
	}
}
