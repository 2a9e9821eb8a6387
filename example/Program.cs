// The start: builds level 0 with every script, then runs one frame a line of standard input and
// prints the scene's state. It does the engine's part (input, walking, hits) and no more.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Handles to the level's objects. BuildLevel0 assigns them on every build, so after a reload
	/// they point at the newly built objects, not at any object that was kept.
	/// </summary>
	static GameObject ground, crate, player, portal;
	static AudioSource playerAudio, walkerAudio, music;
	static Rigidbody crateBody;
	static Light lamp;
	static Transform turret;
	/// <summary>
	/// Walking speed from the last "speed=" token. Frame never clears it, so it stays set across
	/// frames, and while it is null Walk moves nothing.
	/// </summary>
	static float? speed;

	public static void Main()
	{
		// With the invariant culture, float.Parse and the printed state use a point as the decimal
		// separator, whatever the machine's locale.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		Application.levels = new Action[] {BuildLevel0};
		Application.LoadLevel(0);
		string line;
		// The quit flag is checked before the next line is read, so the line that sets it is still
		// processed and printed before the loop stops.
		for (int frame = 1; !Application.hasQuit && (line = Console.ReadLine()) != null; frame++)
		{
			// Tokens are split on commas and trimmed, so "w, Mouse X=10" gives "w" and "Mouse
			// X=10". An empty line gives one empty token, which Apply records as a pressed key
			// with an empty name.
			string[] tokens = Array.ConvertAll(line.Split(','), token => token.Trim());
			// Input is set first, then walkers move and hit the ground, then touches are sent.
			// Frame runs last because the scripts read the input there and Frame clears it at the
			// end.
			foreach (string token in tokens) Apply(token);
			// A copy of the scene list, so handlers that add or remove objects during the walk
			// cannot break the enumeration.
			foreach (GameObject walker in PlayerLoop.scene.ToArray()) Walk(walker);
			foreach (string token in tokens) Touch(token);
			PlayerLoop.Frame();
			string state = frame + ":";
			// Every object named Player is reported, so after a reload that keeps the old player,
			// both players appear.
			foreach (GameObject gameObject in PlayerLoop.scene)
				if (gameObject.name == "Player") state += " Player at " + gameObject.transform.position + " facing " + gameObject.transform.forward + ";";
			// The crate force is the running total of every push and landing since this crate was
			// made.
			Console.WriteLine(state + " steps " + Playing(playerAudio) + " and " + Playing(walkerAudio) + "; crate force " + crateBody.force + "; turret facing " + turret.forward
				+ "; light " + (lamp.enabled ? "on" : "off") + "; music " + (music.isPlaying ? "on" : "off") + "; cursor " + (Screen.showCursor ? "shown" : "hidden") + "; " + PlayerLoop.scene.Count + " objects");
		}
	}

	static string Playing(AudioSource source) {return source.isPlaying ? source.clip.name + " at " + source.volume : "-";}

	// Keys pressed, Fire1 released, mouse axes, the walking speed and the Ground's tag.
	static void Apply(string token)
	{
		// For example, "speed=6" sets the walk speed, "ground=Water" retags the ground, "Mouse
		// X=10" sets an axis for this frame, "Fire1" marks the button released and "escape" marks
		// a key pressed. A malformed number makes float.Parse throw.
		string[] pair = token.Split('=');
		if (pair[0] == "speed") speed = float.Parse(pair[1]);
		else if (pair[0] == "ground") ground.tag = pair[1];
		else if (pair.Length == 2) Input.axes[pair[0]] = float.Parse(pair[1]);
		else if (token == "Fire1") Input.buttonsUp.Add(token);
		else Input.keysDown.Add(token);
	}

	static void Walk(GameObject walker)
	{
		// Only objects with a character controller walk, and none move until a speed has been
		// given.
		CharacterController controller = (CharacterController) walker.GetComponent(typeof(CharacterController));
		if (controller == null || speed == null) return;
		controller.isGrounded = true;
		// Velocity is facing times speed. At speed 6 facing +Z it is (0,0,6), so at 1/60 s a frame
		// the object moves 0.1.
		controller.velocity = walker.transform.forward * speed.Value;
		walker.transform.position += controller.velocity * Time.deltaTime;
		// Each walking object gets one grounded, downward hit on the ground every frame it walks.
		walker.SendMessage("OnControllerColliderHit", Hit(controller, ground, new Vector3(0, -1, 0)));
	}

	static void Touch(string token)
	{
		// The player field holds the latest build's player, so touches go to the newest one.
		CharacterController controller = (CharacterController) player.GetComponent(typeof(CharacterController));
		// "push" hits the crate along the player's facing, and "land" hits it from above.
		if (token == "push" || token == "land")
			player.SendMessage("OnControllerColliderHit", Hit(controller, crate, token == "push" ? player.transform.forward : new Vector3(0, -1, 0)));
		else if (token == "enter")
			portal.SendMessage("OnTriggerEnter", controller);
	}

	static ControllerColliderHit Hit(CharacterController controller, GameObject other, Vector3 moveDirection)
	{
		// The collider is the other object's first component that is a Collider, and the hit point
		// is that object's position.
		return new ControllerColliderHit {controller = controller, collider = (Collider) other.GetComponent(typeof(Collider)), point = other.transform.position, moveDirection = moveDirection};
	}

	static GameObject Make(string name, float x, float y, float z)
	{
		GameObject gameObject = new GameObject(name);
		gameObject.transform.position = new Vector3(x, y, z);
		return gameObject;
	}

	// Two clips a surface, set on the footsteps' fields as the editor sets them.
	static void Clips(Component steps)
	{
		// GetField finds public fields by these exact names, so each footsteps type needs all
		// four, or SetValue is called on null and throws. Each clip is 0.2 s, which is 12 frames.
		foreach (string surface in new[] {"stone", "water", "grass", "cloud"})
			steps.GetType().GetField(surface).SetValue(steps, new[] {new AudioClip {name = surface + "1", length = 0.2f}, new AudioClip {name = surface + "2", length = 0.2f}});
	}

	static void BuildLevel0()
	{
		// Ground is made with new GameObject, so it sits at the origin, and it stays Untagged
		// until a "ground=" token arrives.
		ground = new GameObject("Ground");
		ground.AddComponent<Collider>();
		// The crate is built before the player that MakeObject is given it on, and the player
		// before the turret that targets it. Each AddComponent runs Awake at once, so the
		// controller and audio source exist before the scripts added after them.
		crate = Make("Crate", 0, 0.5f, 2);
		crate.AddComponent<Collider>();
		crateBody = crate.AddComponent<Rigidbody>();
		player = Make("Player", 0, 1, 0);
		player.AddComponent<CharacterController>();
		playerAudio = player.AddComponent<AudioSource>();
		Clips(player.AddComponent<FootstepsWithVelocity>());
		player.AddComponent<CollisionWithWeightFP>();
		player.AddComponent<MoveFPMouse>();
		player.AddComponent<MakeObject>().whichObject = crate;
		player.AddComponent<HideCursor>();
		player.AddComponent<KeepPosOnReset>();
		player.AddComponent<Quit>();
		player.AddComponent<Reset>();
		player.AddComponent<Footsteps>();
		GameObject walker = Make("Walker", 3, 1, 0);
		walker.AddComponent<CharacterController>();
		walkerAudio = walker.AddComponent<AudioSource>();
		Clips(walker.AddComponent<FootstepsNotwork>());
		turret = Make("Turret", 0, 1, 10).transform;
		turret.gameObject.AddComponent<RotateTowardSlow>().target = player.transform;
		GameObject lampObject = new GameObject("Lamp"), musicObject = new GameObject("Music");
		lamp = lampObject.AddComponent<Light>();
		lampObject.AddComponent<LightsToggle>();
		music = musicObject.AddComponent<AudioSource>();
		// The clip is 600 s, or 36000 frames, so the music plays for the whole run unless toggled.
		music.clip = new AudioClip {name = "music", length = 600};
		music.Play();
		musicObject.AddComponent<SoundToggle>();
		portal = new GameObject("Portal");
		// The destination is its own object at (50,1,50), and Teleport gets its transform.
		portal.AddComponent<Teleport>().destination = Make("Destination", 50, 1, 50).transform;
	}
}
