using UnityEngine;

/// <summary>
/// Game settings.
/// </summary>
public class SeniaDefineScriptableObject : ScriptableObject
{
    public static readonly SeniaDefineScriptableObject instance = new SeniaDefineScriptableObject();

    /// <summary>
    /// x is the number of bag slots added, y the Violet price.
    /// </summary>
    public Vector2 bagSpaceCost = new Vector2(10, 100);
}
