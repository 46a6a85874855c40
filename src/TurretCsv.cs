/// <summary>
/// Plain data record of float attack stats, one Extra value, Gold and Describe.
/// </summary>
public class TurretCsv
{
    public int ID;
    public int LV;
    public float Attack;//攻击力
    public float AttackSpeed;
    public float AttackRange;//攻击距离
    public float Extra;
    public int Gold;
    public string Describe;
}
