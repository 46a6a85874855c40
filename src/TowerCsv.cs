/// <summary>
/// Plain data record of float attack stats, Gold and Describe text.
/// </summary>
public class TowerCsv
{
    public int ID;
    public int LV;
    public float Attack;
    public float AttackSpeed;//攻速
    public float AttackRange;//攻击距离
    public float Extra;
    public int Gold;
    public string Describe;
}
