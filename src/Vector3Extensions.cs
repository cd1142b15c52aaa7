using UnityEngine;

public static class Vector3Extensions
{
    /// <summary>
    /// The vector flattened to the ground: y set to 0.
    /// </summary>
    public static Vector3 XZ(this Vector3 v)
    {
        return new Vector3(v.x, 0, v.z);
    }
}
