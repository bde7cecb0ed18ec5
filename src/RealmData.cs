public enum DropgroupType
{
    weapon,
    item,
}

public class RealmData
{
    public string realmName;
    public string bossName;
    public int sp;
    /// <summary>
    /// 1 to 5.
    /// </summary>
    public int star;
    /// <summary>
    /// The boss prefab's name under Battle/.
    /// </summary>
    public string bossPrefab;
    public DropgroupType[] types;
    public int[] ids;
}
