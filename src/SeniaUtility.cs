using UnityEngine;

public static class SeniaUtility
{
    /// <summary>
    /// Sets the layer on the object and all its children.
    /// </summary>
    public static void SetAllGameObjectLayer(GameObject p_obj, int p_layer)
    {
        p_obj.layer = p_layer;
        foreach (Transform child in p_obj.transform)
        {
            SetAllGameObjectLayer(child.gameObject, p_layer);
        }
    }
}
