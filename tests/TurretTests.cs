using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 5-8 (buy, turret panel, move, castle panel) and the rules they rest on, through the Game scene.</summary>
public class TurretTests
{
    const string Cell = "Canvas/Main/Turrets/Cells/Cell", Depot = "Canvas/Main/Turrets/Depot/Depot";
    const string Info = "Canvas/Reinforce/Panel/Info/", Yes = "Canvas/Reinforce/Confirm/Panel/Yes";
    const string Big = "Canvas/Main/Castle/Panel/Big/", Items = "Canvas/Main/Castle/Panel/Items/";

    static int Coin => PlayerPrefs.GetInt("Coin");

    /// <summary>A turret under Gun, active or hidden (null once destroyed).</summary>
    static GameObject Turret(string name) =>
        Host.SceneObjects.FirstOrDefault(g => g.name == name && g.transform.parent != null && g.transform.parent.name == "Gun");

    static void Press(string path, int times)
    {
        for (int i = 0; i < times; i++) Play.Click(path);
    }

    /// <summary>Clicks path and expects the NoCoin panel with text, coins unchanged; closes the panel.</summary>
    static void Refused(string path, string text)
    {
        int coin = Coin;
        Play.Click(path);
        Assert.Equal(text, Play.Text("Canvas/NoCoin/Panel/Text"));
        Assert.Equal(coin, Coin);
        Play.Click("Canvas/NoCoin/Panel/Close");
        Assert.False(Play.Shown("Canvas/NoCoin"));
    }

    /// <summary>No exception was logged from a listener or message since the last call.</summary>
    static void NoErrors() => Assert.DoesNotContain("ERROR", Play.Printed());

    [Fact] // job 5: an empty unlocked cell or a depot slot opens the shop; a buy spends its price and places the icon
    public void BuyTurretIntoCellAndDepot()
    {
        Play.Start("Game", starts: 2);               // Init 2: one T1 ("T11") in Cell0, 4 unlocked cells
        PlayerPrefs.SetInt("Coin", 150);
        Play.Click("Canvas/Menu/FYT");
        Play.Click(Cell + "5/Slot");                 // a locked cell opens nothing
        Assert.False(Play.Shown("Canvas/Purchase"));
        Play.Click(Cell + "1/Slot");
        Assert.True(Play.Shown("Canvas/Purchase/Panel/T2"));
        Play.Click("Canvas/Purchase/Panel/T2");      // exactly the price: allowed
        Assert.Equal(0, Coin);
        Assert.False(Play.Shown("Canvas/Purchase"));
        Assert.Equal("lv1", Play.Text(Cell + "1/Slot/2/Lv"));
        Assert.True(Play.Shown("Gun/T21"));

        PlayerPrefs.SetInt("Coin", 1000);
        Play.Click(Depot + "0/Slot");
        Play.Click("Canvas/Purchase/Panel/T6");
        Assert.Equal(750, Coin);
        Assert.True(Play.Shown(Depot + "0/Slot/6"));
        Assert.False(Turret("T61").activeSelf);      // a stored turret is hidden
        Assert.Equal(2, PlayerPrefs.GetInt("WarehouseT61"));
        NoErrors();
    }

    [Fact] // job 6: icon → panel with stats; upgrade; sell with confirm (No, then Yes); close sets InitClose
    public void TurretPanelUpgradeSellClose()
    {
        Play.Start("Game");                          // first start: T10 (lv30) in Cell0
        Play.Click("Canvas/Menu/FYT");
        Play.Click(Cell + "0/Slot/1/Btn");
        Assert.Equal("Lv 30", Play.Text(Info + "Icon/Image/Lv"));
        Assert.Equal("150", Play.Text(Info + "Attack/Value"));   // Tower row 30
        Assert.Equal("160", Play.Text(Info + "Speed/Value"));
        Assert.Equal("630", Play.Text(Info + "Upgrade/Text"));
        Play.Click(Info + "Upgrade");
        Assert.Equal(500000 - 630, Coin);
        Assert.Equal(31, PlayerPrefs.GetInt("T10"));
        Assert.Equal("Lv 31", Play.Text(Info + "Icon/Image/Lv"));
        Assert.Equal("lv31", Play.Text(Cell + "0/Slot/1/Lv"));

        Play.Click(Info + "Sell");
        Assert.Equal("出售防御塔获得6510金币", Play.Text("Canvas/Reinforce/Confirm/Panel/Text")); // 60 % of Gold 1..31
        Play.Click("Canvas/Reinforce/Confirm/Panel/No");
        Assert.False(Play.Shown("Canvas/Reinforce/Confirm"));
        Assert.True(Play.Shown("Gun/T10"));
        PlayerPrefs.SetInt("Init", 2);               // past the no-sale stage
        Play.Click(Info + "Sell");
        Play.Click(Yes);
        Assert.Equal(500000 - 630 + 6510, Coin);
        Assert.Null(Turret("T10"));
        Assert.Equal(0, Play.Find(Cell + "0/Slot").transform.childCount);
        Assert.False(Play.Shown("Canvas/Reinforce"));

        Play.Click(Cell + "1/Slot/1/Btn");
        Play.Click("Canvas/Reinforce/Panel/Close");
        Assert.False(Play.Shown("Canvas/Reinforce"));
        Assert.Equal(1, PlayerPrefs.GetInt("InitClose"));
        NoErrors();
    }

    [Fact] // job 7: drag an icon to the depot (hidden, saved 2) and back (shown, saved 1); elsewhere it returns; restarts keep it
    public void MoveTurretBetweenCellAndDepot()
    {
        Play.Start("Game", starts: 2);               // T11 in Cell0
        Play.Click("Canvas/Menu/FYT");
        Host.Drag(Play.Find(Cell + "0/Slot/1"), Play.Find(Depot + "0/Slot"));
        Host.Step();
        Assert.True(Play.Shown(Depot + "0/Slot/1"));
        Assert.False(Play.Shown(Cell + "0/Slot/1"));
        Assert.False(Turret("T11").activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("WarehouseT11"));
        Host.Drag(Play.Find(Depot + "0/Slot/1"), Play.Find(Cell + "10/Slot"));   // a locked cell: back it goes
        Host.Step();
        Host.Drag(Play.Find(Depot + "0/Slot/1/Btn"), Play.Find(Depot + "1/Slot")); // pressed on its button: a click, no drag
        Host.Step();
        Assert.True(Play.Shown(Depot + "0/Slot/1"));

        Host.LoadScene("Game"); Host.Step();          // restart: still stored
        Play.Click("Canvas/Menu/FYT");
        Assert.True(Play.Shown(Depot + "0/Slot/1"));
        Assert.False(Turret("T11").activeSelf);
        PlayerPrefs.SetInt("Coin", 50);               // a stored turret upgrades too, and stays hidden
        Play.Click(Depot + "0/Slot/1/Btn");
        Play.Click(Info + "Upgrade");
        Assert.Equal((0, 2), (Coin, PlayerPrefs.GetInt("T11")));
        Assert.False(Turret("T11").activeSelf);
        Play.Click("Canvas/Reinforce/Panel/Close");
        Host.Drag(Play.Find(Depot + "0/Slot/1"), Play.Find(Cell + "2/Slot"));
        Host.Step();
        Assert.True(Play.Shown(Cell + "2/Slot/1"));
        Assert.True(Play.Shown("Gun/T11"));
        Assert.Equal(1, PlayerPrefs.GetInt("WarehouseT11"));

        Host.LoadScene("Game"); Host.Step();          // restart: on the field (first free cell)
        Play.Click("Canvas/Menu/FYT");
        Assert.True(Play.Shown(Cell + "0/Slot/1"));
        Assert.True(Play.Shown("Gun/T11"));
        NoErrors();
    }

    [Fact] // job 8: more slots, castle tier, wall and energy levels, each at the price shown
    public void CastlePanelUpgrades()
    {
        Play.Start("Game");                          // TurretNums 15, BigCB 4, MyHPLV 41, MFLV 41, 500000 coins
        Play.Click("Canvas/Menu/CB");
        Assert.Equal("3750", Play.Text(Items + "Slots/Upgrade/Text"));
        Play.Click(Items + "Slots/Upgrade");
        Assert.Equal(16, PlayerPrefs.GetInt("TurretNums"));
        Assert.Equal(500000 - 3750, Coin);
        Assert.Equal("lv13", Play.Text(Items + "Slots/Lv"));
        Assert.Equal("最高级", Play.Text(Items + "Slots/Upgrade/Text"));

        Assert.Equal("3999", Play.Text(Big + "Attr/Upgrade/Text"));   // tier 4 → 5 needs PTLV 13, CBLV 40, MFLV 40
        int coin = Coin;
        Play.Click(Big + "Attr/Upgrade");
        Assert.Equal(5, PlayerPrefs.GetInt("BigCB"));
        Assert.Equal(coin - 3999, Coin);
        Assert.Equal("已达到最高级", Play.Text(Big + "Describe"));

        Assert.Equal("21500", Play.Text(Items + "Wall/Upgrade/Text"));
        coin = Coin;
        Play.Click(Items + "Wall/Upgrade");
        int wallPaid = coin - Coin;
        Assert.Equal(42, PlayerPrefs.GetInt("MyHPLV"));
        Assert.Equal(401000, PlayerPrefs.GetInt("MyHP"));
        Assert.Equal("lv42", Play.Text(Items + "Wall/Lv"));
        Assert.Equal("22000", Play.Text(Items + "Wall/Upgrade/Text"));

        Assert.Equal("34060", Play.Text(Items + "Energy/Upgrade/Text"));
        coin = Coin;
        Play.Click(Items + "Energy/Upgrade");
        int energyPaid = coin - Coin;
        Assert.Equal(42, PlayerPrefs.GetInt("MFLV"));
        Assert.Equal(350, PlayerPrefs.GetInt("MFLVNum"));
        Assert.Equal("lv42", Play.Text(Items + "Energy/Lv"));
        Assert.Equal("34860", Play.Text(Items + "Energy/Upgrade/Text"));
        Assert.Equal((21500, 34060), (wallPaid, energyPaid));     // what the buttons showed
    }

    [Fact] // rule: too few coins for a turret, a slot, the wall, energy or the tier → "金币不足", nothing bought
    public void CoinsShortRefuseEveryPurchase()
    {
        Play.Start("Game");
        Play.Click("Canvas/Menu/CB");
        PlayerPrefs.SetInt("Coin", 3749);
        Refused(Items + "Slots/Upgrade", "金币不足");
        Assert.Equal(15, PlayerPrefs.GetInt("TurretNums"));
        Refused(Items + "Wall/Upgrade", "金币不足");
        Assert.Equal(41, PlayerPrefs.GetInt("MyHPLV"));
        Refused(Items + "Energy/Upgrade", "金币不足");
        Assert.Equal(41, PlayerPrefs.GetInt("MFLV"));
        PlayerPrefs.SetInt("Coin", 3750 + 3998);
        Play.Click(Items + "Slots/Upgrade");          // PTLV 13: the tier's requirements are met
        Refused(Big + "Attr/Upgrade", "金币不足");
        Assert.Equal(4, PlayerPrefs.GetInt("BigCB"));

        PlayerPrefs.SetInt("Coin", 99);
        Press("Canvas/Menu/FYT", 2);                 // close, reopen on the turret page
        Play.Click(Cell + "15/Slot");
        Refused("Canvas/Purchase/Panel/T1", "金币不足");
        Assert.Equal(0, Play.Find(Cell + "15/Slot").transform.childCount);
    }

    [Fact] // rule: the tier needs PTLV, CBLV and MFLV; one short refuses it even with coins, all met accepts it
    public void CastleTierNeedsEveryRequirement()
    {
        Play.Start("Game", starts: 2);               // defaults: BigCB 1, TurretNums 4 (PTLV 1), wall lv1, energy lv1
        PlayerPrefs.SetInt("Coin", 10000000);
        Play.Click("Canvas/Menu/CB");
        string tier = Big + "Attr/Upgrade", slots = Items + "Slots/Upgrade", wall = Items + "Wall/Upgrade", energy = Items + "Energy/Upgrade";
        Press(slots, 3); Press(wall, 9); Press(energy, 8);   // tier 1 needs 4/10/10: energy short
        Refused(tier, "未达成升级条件");
        Press(energy, 1);
        int coin = Coin;
        Play.Click(tier);
        Assert.Equal(2, PlayerPrefs.GetInt("BigCB"));
        Assert.Equal(coin - 999, Coin);
        Assert.Equal("炮塔:8级，城墙:20级，能量:20级", Play.Text(Big + "Describe"));

        Press(wall, 10); Press(energy, 10);          // tier 2 needs 8/20/20: slots short
        Refused(tier, "未达成升级条件");
        Press(slots, 4);
        Play.Click(tier);
        Assert.Equal(3, PlayerPrefs.GetInt("BigCB"));

        Press(slots, 2); Press(energy, 10); Press(wall, 9);   // tier 3 needs 10/30/30: wall short
        Refused(tier, "未达成升级条件");
        Press(wall, 1);
        Play.Click(tier);
        Assert.Equal(4, PlayerPrefs.GetInt("BigCB"));
    }

    [Fact] // rule: no sale while Init is 1, nor of the last turret (Gun.childCount 7)
    public void SaleRefusedAtInitOneAndForLastTurret()
    {
        Play.Start("Game");                          // Init is 1 during the first start
        Play.Click("Canvas/Menu/FYT");
        Play.Click(Cell + "0/Slot/1/Btn");
        Play.Click(Info + "Sell");
        Refused(Yes, "暂时无法出售");
        Assert.True(Play.Shown("Gun/T10"));

        Play.Start("Game", starts: 2);               // one T1 only
        Play.Click("Canvas/Menu/FYT");
        Play.Click(Cell + "0/Slot/1/Btn");
        Play.Click(Info + "Sell");
        Assert.Equal("出售防御塔获得30金币", Play.Text("Canvas/Reinforce/Confirm/Panel/Text"));
        Refused(Yes, "最后一个塔不能出售");
        Assert.True(Play.Shown("Gun/T11"));
        Assert.True(Play.Shown(Cell + "0/Slot/1"));
    }

    [Fact] // rule: each kind reads its own table: after an upgrade its stats are row LV+1, and the sale refunds 60 % of Gold 1..LV+1
    public void UpgradeThenSaleUsesEachKindsTable()
    {
        Play.Start("Game");
        PlayerPrefs.SetInt("Init", 2);
        Play.Click("Canvas/Menu/FYT");
        int[] cell = { 0, 2, 4, 6, 10, 14 };                     // first starter of T1..T6, all lv30
        int[] attack31 = { 154, 185, 108, 226, 149, 144 };       // Tower, Turret, TurretSpeed, TurretDown, ThunderBolt, Bounce
        int[] refund31 = { 6510, 8184, 8184, 9858, 9858, 11532 };
        for (int k = 0; k < 6; k++)
        {
            string icon = Cell + cell[k] + "/Slot/" + (k + 1), name = "T" + (k + 1) + "0";
            Play.Click(icon + "/Btn");
            Play.Click(Info + "Upgrade");
            Assert.Equal(31, PlayerPrefs.GetInt(name));
            Assert.Equal("Lv 31", Play.Text(Info + "Icon/Image/Lv"));
            Assert.Equal(attack31[k].ToString(), Play.Text(Info + "Attack/Value"));
            Play.Click(Info + "Sell");
            Assert.Equal("出售防御塔获得" + refund31[k] + "金币", Play.Text("Canvas/Reinforce/Confirm/Panel/Text"));
            int coin = Coin;
            Play.Click(Yes);
            Assert.Equal(coin + refund31[k], Coin);
            Assert.Null(Turret(name));
        }
        NoErrors();
    }

    [Fact] // job 6: at the table's last level (50) an upgrade does nothing: no coins spent, the level and panel stay, no error
    public void UpgradeAtLastLevelChangesNothing()
    {
        Play.Start("Game");
        Play.Click("Canvas/Menu/FYT");
        int[] cell = { 0, 2, 4, 6, 10, 14 };                     // first starter of T1..T6
        for (int k = 0; k < 6; k++)
        {
            string name = "T" + (k + 1) + "0";
            PlayerPrefs.SetInt(name, 50);
            Play.Click(Cell + cell[k] + "/Slot/" + (k + 1) + "/Btn");
            int coin = Coin;
            Play.Click(Info + "Upgrade");
            Assert.Equal(coin, Coin);
            Assert.Equal(50, PlayerPrefs.GetInt(name));
            Assert.Equal("Lv 50", Play.Text(Info + "Icon/Image/Lv"));
        }
        NoErrors();
    }

    [Fact] // job 6: a T3 upgrade takes the TurretSpeed price the panel shows (790 at lv30), not TurretDown's (950)
    public void Turret3UpgradeChargesShownPrice()
    {
        Play.Start("Game");
        Play.Click("Canvas/Menu/FYT");
        Play.Click(Cell + "4/Slot/3/Btn");          // T30
        Assert.Equal("790", Play.Text(Info + "Upgrade/Text"));
        PlayerPrefs.SetInt("Coin", 790);
        Play.Click(Info + "Upgrade");
        Assert.Equal(0, Coin);
        Assert.Equal(31, PlayerPrefs.GetInt("T30"));
        Assert.Equal("lv31", Play.Text(Cell + "4/Slot/3/Lv"));
        Refused(Info + "Upgrade", "金币不足");       // 815 now, 0 coins
        Assert.Equal(31, PlayerPrefs.GetInt("T30"));
    }
}
