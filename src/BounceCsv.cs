/// <summary>
/// Plain data record of float attack stats, two Extra values, integer Gold and Describe text.
/// </summary>
public class BounceCsv
{
    public int ID;
    public int LV;
    public float Attack;
    public float AttackSpeed;//攻速
    public float AttackRange;
    public float Extra;//二级弹射范围
    public float Extra2;
    public int Gold;
    public string Describe;
}
