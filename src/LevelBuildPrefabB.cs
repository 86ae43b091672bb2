/*
 * A component with no state whose Update does nothing each frame.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelBuildPrefabB : MonoBehaviour
{
    public virtual void Update()
    {
    }
}
