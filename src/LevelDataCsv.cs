/// <summary>
/// One row per level: the HUD label, the waves and the wave factor.
/// </summary>
public class LevelDataCsv
{
    public int ID;
    public string Leve;//关卡名称，Boos为BOSS关
    public int Sum;//波数
    public string D1;//每波敌人 类型|数量;类型|数量
    public string D2;
    public string D3;
    public string D4;
    public string D5;
    public string D6;
    public string D7;
    public string D8;
    public string D9;
    public string D10;
    public float Property;//波次属性倍率
    public int Gold;//击杀金币
}
