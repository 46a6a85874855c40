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
        Assert.Equal(300, data.GetInfotCount(data.dicLevelData));
        Assert.True(data.LoadTowerID(31).Gold > data.LoadTowerID(30).Gold);
    }
}
