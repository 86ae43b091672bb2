// The host: does Unity's part. It registers the scenes and the prefabs, loads scene 0, then reads one command a line
// from standard input, runs frames and prints what happened.
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class HostSession
{
	// Registers the scenes and prefabs on a fresh engine; nothing is loaded yet.
	public static void Setup()
	{
		EngineHost.Reset();
		Prefabs.Register();
		EngineHost.RegisterScene(0, "Start", Scene0.Build);
		EngineHost.RegisterScene(1, "Level", Scene1.Build);
		EngineHost.RegisterScene(2, "Tournament", Scene1.BuildTournament);
	}

	public static void Start()
	{
		Setup();
		EngineHost.LoadScene(0);
		// StartGUI takes no taps for its first half second.
		EngineHost.Step(40);
	}

	static float F(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	// Runs frames; a little real time passes too, so that requests to a server can come back.
	public static void Wait(float seconds)
	{
		for (int i = 0; i < (int)(seconds * 60); i++)
		{
			EngineHost.Step(1);
			Thread.Sleep(2);
		}
	}

	public static Vector2 ScreenPoint(GameObject go)
	{
		Vector3 p = go.transform.position;
		return new Vector2(p.x * Screen.width, p.y * Screen.height);
	}

	public static void Tap(Vector2 point)
	{
		EngineHost.SetTouches(point);
		EngineHost.Step(1);
		EngineHost.SetTouches();
		EngineHost.Step(2);
	}

	// Runs one command; false once the session should end.
	public static bool Run(string line)
	{
		string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0 || a[0].StartsWith("#")) return true;
		string rest = line.Trim().Substring(a[0].Length).Trim();
		Console.WriteLine("> " + line.Trim());
		switch (a[0])
		{
			case "tap":
				var target = GameObject.Find(rest);
				if (target == null) { Console.WriteLine("tap: no active object named " + rest); break; }
				Tap(ScreenPoint(target));
				break;
			case "tapxy":
				Tap(new Vector2(F(a[1]), F(a[2])));
				break;
			case "drag":
				Vector2 from = new Vector2(F(a[1]), F(a[2])), to = new Vector2(F(a[3]), F(a[4]));
				for (int i = 0; i <= 10; i++)
				{
					EngineHost.SetTouches(from + (to - from) * (i / 10f));
					EngineHost.Step(1);
				}
				EngineHost.SetTouches();
				EngineHost.Step(2);
				break;
			case "touch":
				if (a.Length >= 5) EngineHost.SetTouches(new Vector2(F(a[1]), F(a[2])), new Vector2(F(a[3]), F(a[4])));
				else EngineHost.SetTouches(new Vector2(F(a[1]), F(a[2])));
				EngineHost.Step(1);
				break;
			case "release":
				EngineHost.SetTouches();
				EngineHost.Step(1);
				break;
			case "key":
				EngineHost.SetKey(rest, true);
				EngineHost.Step(1);
				EngineHost.SetKey(rest, false);
				EngineHost.Step(1);
				break;
			case "hold":
				string key = string.Join(" ", a.Skip(1).Take(a.Length - 2));
				EngineHost.SetKey(key, true);
				EngineHost.Step(int.Parse(a[a.Length - 1]));
				EngineHost.SetKey(key, false);
				EngineHost.Step(1);
				break;
			case "pad":
				Pad(a);
				break;
			case "tilt":
				EngineHost.SetAcceleration(new Vector3(0, F(a[1]), 0));
				EngineHost.Step(1);
				break;
			case "type":
				EngineHost.TypeText(rest);
				EngineHost.Step(1);
				break;
			case "move":
				string name = string.Join(" ", a.Skip(1).Take(a.Length - 4));
				var moved = GameObject.Find(name);
				if (moved == null) { Console.WriteLine("move: no active object named " + name); break; }
				moved.transform.position = new Vector3(F(a[a.Length - 3]), F(a[a.Length - 2]), F(a[a.Length - 1]));
				EngineHost.Step(2);
				break;
			case "wait":
				Wait(F(a[1]));
				break;
			case "show":
				Show();
				break;
			case "find":
				Find(rest);
				break;
			case "prefs":
				foreach (string k in a.Skip(1))
				{
					string s = PlayerPrefs.GetString(k);
					Console.WriteLine(k + " = " + (s != "" ? s : PlayerPrefs.GetInt(k) != 0 ? PlayerPrefs.GetInt(k).ToString() : PlayerPrefs.GetFloat(k).ToString(CultureInfo.InvariantCulture)));
				}
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("unknown command: " + a[0]);
				break;
		}
		if (EngineHost.QuitRequested) { Console.WriteLine("The game quit."); return false; }
		return true;
	}

	// The MOGA pad's buttons (Input2): each press lasts one frame; A and B are also held for that frame.
	static readonly System.Collections.Generic.Dictionary<string, Action<bool>> PadButtons = new System.Collections.Generic.Dictionary<string, Action<bool>>
	{
		{ "A", v => Input2.mAPress = Input2.aDown = v }, { "B", v => Input2.mBPress = Input2.bDown = v },
		{ "X", v => Input2.mXPress = v }, { "Y", v => Input2.mYPress = v }, { "start", v => Input2.mStartPress = v },
		{ "up", v => Input2.mUp = v }, { "down", v => Input2.mDown = v }, { "left", v => Input2.mLeft = v }, { "right", v => Input2.mRight = v },
		{ "rt", v => Input2.mRTPress = v }, { "lt", v => Input2.mLTPress = v },
	};

	// pad moga|pro|off connects a MOGA, a MOGA Pro or nothing; pad BUTTON presses; pad stick X; pad trigger R L.
	static void Pad(string[] a)
	{
		if (a[1] == "moga" || a[1] == "pro" || a[1] == "off")
		{
			Input2.mogaActive = Input2.padActive = a[1] != "off";
			Input2.mogaPro = a[1] == "pro";
		}
		else if (a[1] == "stick") Input2.mAxisX = F(a[2]);
		else if (a[1] == "trigger")
		{
			Input2.mPadData.rightBottom = F(a[2]);
			Input2.mPadData.leftBottom = F(a[3]);
		}
		else if (PadButtons.TryGetValue(a[1], out var press))
		{
			press(true);
			EngineHost.Step(1);
			press(false);
		}
		else
		{
			Console.WriteLine("pad: no pad button " + a[1]);
			return;
		}
		EngineHost.Step(1);
	}

	static bool IsGui(GameObject o)
	{
		return o && (o.guiTexture || o.guiText);
	}

	// A GUI element on screen, with what sits on it (a medal, a lock, a label) in brackets.
	static string Describe(GameObject o)
	{
		if (o.guiText) return o.name + ": " + o.guiText.text;
		var marks = new System.Collections.Generic.List<string>();
		foreach (Transform c in o.transform)
			if (IsGui(c.gameObject) && c.gameObject.activeInHierarchy)
				marks.Add(c.guiText ? c.guiText.text : c.name.Replace("(Clone)", ""));
		// A texture other than its own (a medal, a star, a pad letter, the active sort).
		var texture = o.guiTexture ? o.guiTexture.texture : null;
		if (texture != null && texture.name != "" && texture.name != o.name) marks.Add(texture.name);
		// Lit white by a highlighter (ButtonPress*) under the finger or the gamepad's cursor.
		if (o.guiTexture && o.guiTexture.color.r == 1 && o.guiTexture.color.g == 1 && o.guiTexture.color.b == 1) marks.Add("lit");
		if (o.guiTexture && o.guiTexture.color.a < 0.5f) marks.Add("dim");
		return o.name + (marks.Count > 0 ? " [" + string.Join(" ", marks) + "]" : "");
	}

	// An active object's place, and what its rigidbody and audio source are doing.
	static void Find(string name)
	{
		var o = GameObject.Find(name);
		if (o == null) { Console.WriteLine("find: no active object named " + name); return; }
		string s = name + " at " + o.transform.position + (o.transform.parent ? " in " + o.transform.parent.name : "");
		if (o.rigidbody)
			s += (o.rigidbody.isKinematic ? ", parked" : ", free") + ", velocity " + o.rigidbody.velocity + ", spin " + o.rigidbody.angularVelocity + ", gravity " + Physics.gravity.y.ToString(CultureInfo.InvariantCulture);
		if (o.audio && o.audio.clip != null) s += ", sound " + o.audio.clip.name;
		Console.WriteLine(s);
	}

	static void Show()
	{
		Console.WriteLine("scene " + EngineHost.LoadedLevel + " \"" + EngineHost.LoadedLevelName + "\"");
		var shown = EngineHost.SceneObjects.Where(o => EngineHost.IsActiveInScene(o) && IsGui(o) && !IsGui(o.transform.parent ? o.transform.parent.gameObject : null)
			&& o.transform.position.x >= 0 && o.transform.position.x <= 1 && (o.guiText ? o.guiText.text != "" : o.guiTexture.color.a > 0)).ToList();
		Console.WriteLine("buttons: " + string.Join(", ", shown.Where(o => o.guiTexture).Select(Describe)));
		foreach (var o in shown.Where(o => o.guiText)) Console.WriteLine("text " + Describe(o));
		foreach (string label in EngineHost.Labels)
			Console.WriteLine("label: " + label);
		// Scene 1's level layers: each object's name, position and rotation (Euler angles).
		foreach (string layer in new string[] { "LevelObjects", "LevelObjectsP" })
		{
			var root = GameObject.Find(layer);
			if (root == null) continue;
			var items = new System.Collections.Generic.List<string>();
			foreach (Transform c in root.transform)
				items.Add(c.name.Replace("(Clone)", "") + " " + V(c.position) + " " + V(c.eulerAngles));
			Console.WriteLine(layer + ": " + string.Join(", ", items));
		}
	}

	static string V(Vector3 v)
	{
		return string.Format(CultureInfo.InvariantCulture, "({0:0.##} {1:0.##} {2:0.##})", v.x + 0f, v.y + 0f, v.z + 0f);
	}
}

public static class Program
{
	public static void Main()
	{
		HostSession.Start();
		string line;
		while ((line = Console.ReadLine()) != null)
			if (!HostSession.Run(line)) break;
	}
}
