/// <summary>
/// Plain data record of float stat fields, two Extra values, Gold and Describe text.
/// </summary>
public class TurretSpeedCsv
{
    public int ID;
    public int LV;
    public float Attack;
    public float AttackSpeed;//攻速修正值
    public float AttackRange;
    public float Extra;//技能概率
    public float Extra2;//可连接数量
    public int Gold;
    public string Describe;
}
