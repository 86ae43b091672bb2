// The host's helpers for building scene objects the way Unity's scene files would hold them.
// (Named Make, not Build: the scene classes have a Build method, which would hide a class of that name.)
using UnityEngine;

public static class Make
{
	// A plain object under a parent, at a local position.
	public static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	// A GUITexture: centre (x, y) and size (w, h) in screen fractions. Art is a blank placeholder.
	public static GameObject Tex(string name, GameObject parent, float x, float y, float w = 0.1f, float h = 0.1f)
	{
		var go = Obj(name, parent, x, y, 1);
		go.transform.localScale = new Vector3(w, h, 1);
		go.AddComponent(typeof(GUITexture));
		return go;
	}

	// A GUIText at (x, y) in screen fractions, sized for hit tests like a line of text.
	public static GameObject Text(string name, GameObject parent, float x, float y, string text = "", float w = 0.2f, float h = 0.06f)
	{
		var go = Obj(name, parent, x, y, 2);
		go.transform.localScale = new Vector3(w, h, 1);
		((GUIText)go.AddComponent(typeof(GUIText))).text = text;
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return (T)go.AddComponent(typeof(T));
	}

	// Inactive at load, as the scene's pop-ups are.
	public static GameObject Off(GameObject go)
	{
		go.SetActiveRecursively(false);
		return go;
	}
}
