/*
 * Places the dot at the given x and y, with z set to 0.
 */
using UnityEngine;

public class RealmRandomDot : MonoBehaviour
{
    public void OnMove(float x, float y)
    {
        transform.localPosition = new Vector3(x, y, 0);
    }
}
