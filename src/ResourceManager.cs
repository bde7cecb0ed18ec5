/*
 * Hands the Resources asset to the callback before returning.
 */
using UnityEngine;

public class ResourceManager
{
    public static readonly ResourceManager instance = new ResourceManager();

    public void Load(string p_path, System.Action<Object> p_callback)
    {
        p_callback(Resources.Load(p_path));
    }
}
