/// <summary>
/// One wave entry: an enemy type code and how many four-enemy groups to spawn.
/// </summary>
public class EnemyParse
{
    public string Type;
    public int Num;
}
