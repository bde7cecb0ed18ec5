using UnityEngine;

public class BattleBossBase : MonoBehaviour
{
    /// <summary>
    /// Where the boss stands on the realm screen, from its place there.
    /// </summary>
    public Vector3 realmUiOffset;
}
