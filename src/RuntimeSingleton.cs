using UnityEngine;

/// <summary>
/// The scene's one instance of T, found on first use; never created when absent.
/// </summary>
public abstract class RuntimeSingleton<T> : MonoBehaviour where T : RuntimeSingleton<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            // A destroyed instance compares equal to null, so a new scene's one is found.
            if (instance == null)
            {
                instance = FindFirstObjectByType<T>();
            }
            return instance;
        }
    }

    public static bool InstanceExists => Instance != null;
}
