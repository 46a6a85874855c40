using UnityEngine;
using Xunit;

public class DataTests
{
    [Fact] // job 3: the seven tables load from the shipped CSVs and each lookup returns its row
    public void LoadAllCfgReadsEveryTable()
    {
        DataCtrl data = new DataCtrl();
        data.LoadAllCfg();
        Assert.Equal(30, data.LoadTowerID(30).LV);
        Assert.Equal(30, data.LoadTTurretID(30).LV);
        Assert.Equal(30, data.LoadTTurretDownID(30).LV);
        Assert.Equal(30, data.LoadTTurretSpeedID(30).LV);
        Assert.Equal(30, data.LoadThunderboltID(30).LV);
        Assert.Equal(30, data.LoadBounceID(30).LV);
        Assert.Equal("Boos", data.LoadLeveID(246).Leve);
        Assert.Equal(300, data.GetInfoCount(data.dicLevelData));
        Assert.True(data.LoadTowerID(31).Gold > data.LoadTowerID(30).Gold);
    }

    [Fact] // job 3: a level's wave cells split into Type|Num entries, "null" cells and unknown waves give null; raw cells by column
    public void WaveCellsAndRawCells()
    {
        DataCtrl data = new DataCtrl();
        data.LoadAllCfg();
        Assert.Equal(new[] { "C|2", "D|1" }, data.LoadLeveD(241, 1));
        Assert.Equal(new[] { "D|2" }, data.LoadLeveD(241, 2));
        Assert.Equal(new[] { "H|2" }, data.LoadLeveD(241, 6));
        Assert.Null(data.LoadLeveD(241, 7));   // "null" cell: no wave
        Assert.Null(data.LoadLeveD(241, 11));  // waves are D1..D10
        Assert.Null(data.LoadLeveD(999, 1));   // no such level
        Assert.Equal(new[] { "C", "2" }, data.LoadLeveDNum(241, 1)); // first entry only
        Assert.Equal(new[] { "J", "1" }, data.LoadLeveDNum(240, 1));
        Assert.Null(data.LoadLeveDNum(240, 2));
        Assert.Equal("第241关", data.ReadData("Leve", 241, data.dicLevelData));
        Assert.Equal("6", data.ReadData("Sum", 241, data.dicLevelData));
        Assert.Equal(data.LoadTowerID(30).Gold.ToString(), data.ReadData("Gold", 30, data.dicTower));
        Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => data.ReadData("Leve", 999, data.dicLevelData));
        // GameTool's parsers, which every table's numeric cells go through
        Assert.Equal(44, GameTool.IntNum("44"));
        Assert.Equal(102f, GameTool.FloatNum("102"));
        Assert.Throws<System.FormatException>(() => GameTool.IntNum("null"));
        Assert.Equal(102f, data.LoadTowerID(1).AttackSpeed);
    }
}
