// The prefabs the scripts load with Resources.Load("Prefabs/..."), built in code as Unity's project would hold them.
// Art is a blank placeholder; what matters is the names, tags, colliders, components and inspector values the code reads.
using UnityEngine;

public static class Prefabs
{
	// Colliders the bike's Crash sensor must pass through (start, finish, checkpoint, plank joints) carry this
	// friction: Crash.OnTriggerEnter ignores colliders whose material has dynamicFriction 0.95532.
	public const float PassThroughFriction = 0.95532f;

	public static void Register()
	{
		// Scene 0: medal badges, the lock, the tick of the option toggles, the level button of CreateSlider.
		foreach (string medal in new string[] { "Bronze", "Silver", "Gold", "Tick" })
			Badge(medal);
		Badge("Lock");
		var buttonPre = EngineHost.Prefab("Prefabs/ButtonPre", "ButtonPre");
		Make.Add<GUITexture>(buttonPre);
		// Lights the level button under the finger or the gamepad cursor.
		var pressed = Make.Add<ButtonPressSlider>(buttonPre);
		pressed.SliderB = new Texture();
		pressed.SliderBP = new Texture();
		var label = Make.Obj("Label", buttonPre, 0, 0, 1);
		label.transform.localScale = new Vector3(0.8f, 0.5f, 1);
		Make.Add<GUIText>(label);

		// Scene 1: the parts that scripts instantiate from inspector references.
		var ragdoll = EngineHost.Prefab("Prefabs/RiderRagDoll", "RiderRagDoll");
		Make.Add<Rigidbody>(ragdoll);
		// Same child names as the rider, so ReplacementCrash copies their poses.
		Make.Obj("Torso", ragdoll, 0, 0.5f, 0);
		Make.Obj("Head", ragdoll, 0, 1.1f, 0);

		var explosion = EngineHost.Prefab("Prefabs/Explosion", "Explosion");
		Make.Add<Explosion>(explosion);
		Make.Add<ParticleEmitter>(explosion).emit = false;

		// What is left of a barrel. Tagged Explode: DamageReceiver sets off a barrel that the debris lands in.
		// (Not the barrels themselves: every restart reloads the physics layer, and for that frame each old barrel
		// overlaps its replacement, so Explode-tagged barrels would blow each other up on every restart.)
		var debris = EngineHost.Prefab("Prefabs/BarrelDebris", "BarrelDebris");
		debris.tag = "Explode";
		Make.Add<Rigidbody>(debris);
		Box(debris, 0.5f, 0.3f, 0.5f, false);

		// Plank-end marker made by LevelBuildMover.CreatePJ (its name must start with "PJ").
		EngineHost.Prefab("Prefabs/PJ", "PJ");

		// The builder's palette objects: the path's last digit is the size (Plus/Minus step it 1..3).
		float[] plankLength = { 5, 10, 20 };
		float[] crateSize = { 0.5f, 1, 1.5f };
		float[] width = { 1.5f, 2, 3 };
		float[] barrelWidth = { 0.6f, 0.8f, 1.1f };
		float[] barrelHeight = { 0.8f, 1, 1.4f };
		for (int n = 1; n <= 3; n++)
		{
			Plank(n, plankLength[n - 1]);

			var crate = EngineHost.Prefab("Prefabs/Crate" + n, "Crate" + n);
			Box(crate, crateSize[n - 1], crateSize[n - 1], crateSize[n - 1], false);

			var barrel = EngineHost.Prefab("Prefabs/Barrel" + n, "Barrel" + n);
			// The trigger is what DamageReceiver.OnTriggerEnter hears when the bike touches the barrel.
			Box(barrel, barrelWidth[n - 1], barrelHeight[n - 1], barrelWidth[n - 1], true);
			var damage = Make.Add<DamageReceiver>(barrel);
			damage.explosion = explosion.transform;
			damage.deadReplacement = debris.rigidbody;

			// Checkpoint: TriggerC respawns the bike 4 below and 1 behind the gate's origin.
			var gate = EngineHost.Prefab("Prefabs/Gate" + n, "Gate" + n);
			PassThrough(Box(gate, width[n - 1], 10, 1, true));
			Make.Add<TriggerC>(gate);

			var prop = EngineHost.Prefab("Prefabs/Prop" + n, "Prop" + n);
			prop.tag = "Scaf";
			Box(prop, 0.4f, 1.5f * n, 0.4f, false);

			// Start and finish lines, placed by the level files (the same three sizes, so Plus/Minus find them).
			var start = EngineHost.Prefab("Prefabs/Start" + n, "Start" + n);
			PassThrough(Box(start, width[n - 1], 2, 1, true));
			Make.Add<TriggerStart>(start);

			var finish = EngineHost.Prefab("Prefabs/Finish" + n, "Finish" + n);
			PassThrough(Box(finish, width[n - 1], 2, 1, true));
			Make.Add<TriggerEnd>(finish);
		}

		// A zone that turns gravity over for the bike until its next reset (Levels/Level2 has one); the Crash sensor
		// passes through it.
		var antiGravity = EngineHost.Prefab("Prefabs/AntiGravity", "AntiGravity");
		PassThrough(Box(antiGravity, 3, 10, 2, true));
		Make.Add<TriggerAntiGravity>(antiGravity);

		Backgrounds();
	}

	static GameObject Badge(string name)
	{
		var go = EngineHost.Prefab("Prefabs/" + name, name);
		Make.Add<GUITexture>(go);
		return go;
	}

	// A box collider of the given size on the object itself (centre = the object's position).
	static BoxCollider Box(GameObject go, float x, float y, float z, bool trigger)
	{
		var box = Make.Add<BoxCollider>(go);
		box.size = new Vector3(x, y, z);
		box.isTrigger = trigger;
		return box;
	}

	static void PassThrough(Collider c)
	{
		var m = new PhysicMaterial("PassThrough");
		m.dynamicFriction = PassThroughFriction;
		c.material = m;
	}

	// A plank: tag Plank, the collider on the root (size.z = length), and one child at the +z end whose trigger
	// tells the plank (SphereTrigger → PJTrue/PJFalse) which other plank it touches, for snapping in the builder.
	static void Plank(int n, float length)
	{
		var plank = EngineHost.Prefab("Prefabs/Plank" + n, "Plank" + n);
		plank.tag = "Plank";
		Box(plank, 2, 0.5f, length, false);
		var end = Make.Obj("PlankEnd", plank, 0, 0, length * 0.5f);
		end.layer = 2; // Ignore Raycast: builder taps select the plank, not its joint
		PassThrough(Box(end, 0.8f, 0.8f, 0.8f, true));
		Make.Add<SphereTrigger>(end);
	}

	// Backgrounds 0..14: a BackgroundBuilder whose side flags are the bits of the number (1 roof, 2 floor,
	// 4 left wall, 8 right wall); it always builds the back wall. The walls' names start with "Back", which is
	// how the builder's background mode recognises them (a tap deletes the wall's parent).
	static void Backgrounds()
	{
		var wall = Wall("BackWall", 0.1f, 30, 30);
		var floor = Wall("BackFloor", 20, 0.1f, 30);
		var roof = Wall("BackRoof", 21.3f, 0.1f, 30);
		var side = Wall("BackSide", 0.1f, 30, 20);
		for (int i = 0; i < 15; i++)
		{
			var bg = EngineHost.Prefab("Prefabs/Background/" + i, "Background" + i);
			var builder = Make.Add<BackgroundBuilder>(bg);
			builder.Bwall = wall;
			builder.Floor = floor;
			builder.Roof = roof;
			builder.Swall = side;
			builder.top = (i & 1) != 0;
			builder.bottom = (i & 2) != 0;
			builder.left = (i & 4) != 0;
			builder.right = (i & 8) != 0;
		}
	}

	static GameObject Wall(string name, float x, float y, float z)
	{
		var go = EngineHost.Prefab("Prefabs/Background/" + name, name);
		go.transform.localScale = new Vector3(x, y, z);
		Make.Add<BoxCollider>(go);
		return go;
	}
}
