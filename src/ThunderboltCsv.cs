/// <summary>
/// Plain data record of float attack stats, two Extra values, Gold and Describe text.
/// </summary>
public class ThunderboltCsv
{
    public int ID;
    public int LV;
    public float Attack;//攻击力
    public float AttackSpeed;//攻速
    public float AttackRange;
    public float Extra;
    public float Extra2;
    public int Gold;
    public string Describe;
}
