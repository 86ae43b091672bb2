using UnityEngine;

// Remembers which prefab a loaded object was made from.
public class InfoOnObject : MonoBehaviour
{
	public string prefabName;
}
