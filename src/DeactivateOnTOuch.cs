using UnityEngine;

public class DeactivateOnTOuch : MonoBehaviour
{

	// Use this for initialization
	private float timer;
	void Start ()
	{
		// Taps are ignored for the first two seconds of real time, regardless of Time.timeScale.
		timer = Time.realtimeSinceStartup + 2;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.touchCount == 1)
		{
			if (Input.GetTouch (0).phase == TouchPhase.Began && timer < Time.realtimeSinceStartup)
			{
				gameObject.SetActiveRecursively(false);
			}
		}
	}
}
