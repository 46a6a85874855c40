/// <summary>
/// Plain data record of float stat fields, one Extra value, Gold and Describe text.
/// </summary>
public class TurretDownCsv
{
    public int ID;
    public int LV;
    public float Attack;//减速最大比例
    public float AttackSpeed;
    public float AttackRange;//增加攻击距离
    public float Extra;//减速持续时间
    public int Gold;
    public string Describe;
}
