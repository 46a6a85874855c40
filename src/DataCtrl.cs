/*
 * Loads seven CSV tables (LevelData, Tower, Turret, TurretDown, TurretSpeed, ThunderBolt, Bounce)
 * and turns each one into a dictionary of typed records keyed by integer ID. Each Load method asks
 * ExcelData.LoadExcelFormCSV for a column-major table, where a column header maps to a row key,
 * which maps to the cell text. It stores that table in a public raw field and then calls the
 * matching Change method. A Change method copies each known column into its own dictionary keyed
 * by the integer row key, then builds one record for each ID read from the Index column. The
 * public lookups at the end read these typed dictionaries or the raw tables, and can split a
 * level's D1–D10 text into entries.
 */
using System.Collections.Generic;
using System;
using System.Security;
using Object = UnityEngine.Object;

/// <summary>
/// All state lives in instance fields reached through the Singleton&lt;DataCtrl&gt; base. Init or
/// LoadAllCfg must run before any lookup. Until then the typed dictionaries are empty and the raw
/// fields are null, so passing a raw field to ReadData or GetInfoCount would throw a
/// NullReferenceException.
/// </summary>
public class DataCtrl : Singleton<DataCtrl>{    
    /// <summary>
    /// Raw tables as ExcelData returns them. The outer key is a column header, the inner key is a
    /// row key as text, and the value is the cell text. Each field is null until its Load method
    /// runs, and a later Load replaces it as a whole.
    /// </summary>
    public Dictionary<string, Dictionary<string, string>> dicLevelData;
    public Dictionary<string, Dictionary<string, string>> dicTower;
    public Dictionary<string, Dictionary<string, string>> dicTurret;
    public Dictionary<string, Dictionary<string, string>> dicTurretDown;
    public Dictionary<string, Dictionary<string, string>> dicTurretSpeed;
    public Dictionary<string, Dictionary<string, string>> dicThunderbolt;
    public Dictionary<string, Dictionary<string, string>> dicBounce;

    /// <summary>
    /// Typed records keyed by the integer ID from each table's Index column. These dictionaries are
    /// created empty here, filled only by the Change methods, and never cleared. A reload
    /// overwrites IDs that appear again but keeps records whose IDs are no longer in the CSV.
    /// </summary>
    public Dictionary<int, LevelDataCsv> dicLevelDataData = new Dictionary<int, LevelDataCsv>();
    public Dictionary<int, TowerCsv> dicTowerCsvData = new Dictionary<int, TowerCsv>();
    public Dictionary<int, TurretCsv> dicTurretsvData = new Dictionary<int, TurretCsv>();
    public Dictionary<int, TurretDownCsv> dicTurretDownData = new Dictionary<int, TurretDownCsv>();
    public Dictionary<int, TurretSpeedCsv> dicTurretSpeedData = new Dictionary<int, TurretSpeedCsv>();
    public Dictionary<int, ThunderboltCsv> dicThunderboltData = new Dictionary<int, ThunderboltCsv>();
    public Dictionary<int, BounceCsv> dicBounceData = new Dictionary<int, BounceCsv>();

    /// <summary>
    /// Public entry point. It has the same effect as calling LoadAllCfg directly.
    /// </summary>
    public void Init()
    {
        LoadAllCfg();   
    }


    /// <summary>
    /// The call order here does not matter. Each table writes only its own raw and typed fields,
    /// and no Change method reads another table. If one table throws, for example from a missing
    /// cell, the tables listed after it are never loaded.
    /// </summary>
    public void LoadAllCfg()  
    {
        LoadLevelData();
        LoadTowerData();
        LoadTurretData();
        LoadTurretDownData();
        LoadTurreSpeedData();
        LoadThunderboltData();
        LoadBounceData();
    }

    /// <summary>
    /// Inside each Load method the two steps must stay in this order. The Change method reads the
    /// raw field that the out argument has just assigned, so calling it first would read null or
    /// stale data.
    /// </summary>
    public void LoadLevelData()
    {
        ExcelData.LoadExcelFormCSV("LevelData", out dicLevelData);  
        ChangeLevelDataData();
    }
    /// <summary>
    /// Tower table. Its records have no Extra2 field, so ChangeTowerData reads one column fewer
    /// than the Bounce converter.
    /// </summary>
    public void LoadTowerData()
    {
        ExcelData.LoadExcelFormCSV("Tower", out dicTower);
        ChangeTowerData();
    }
    public void LoadTurretData()
    {
        ExcelData.LoadExcelFormCSV("Turret", out dicTurret);
        ChangeTurretData();
    }
    public void LoadTurretDownData()
    {
        ExcelData.LoadExcelFormCSV("TurretDown", out dicTurretDown);
        ChangeTurretDownData();
    }
    /// <summary>
    /// The method name is spelled LoadTurreSpeedData. Callers must use this exact spelling even
    /// though the table and the fields say TurretSpeed.
    /// </summary>
    public void LoadTurreSpeedData()
    {
        ExcelData.LoadExcelFormCSV("TurretSpeed", out dicTurretSpeed);
        ChangeTurretSpeedData();
    }

    public void LoadThunderboltData()
    {
        // The table name passed here is "ThunderBolt" with a capital B, while the method and the
        // fields write Thunderbolt. ExcelData receives exactly this string.
        ExcelData.LoadExcelFormCSV("ThunderBolt", out dicThunderbolt);
        ChangeThunderboltData();
    }

    public void LoadBounceData()
    {
        ExcelData.LoadExcelFormCSV("Bounce", out dicBounce);
        ChangeBounceData();
    }

    /// <summary>
    /// Works in two passes. The outer loop fills one dictionary per recognized column header and
    /// ignores any other header. Records are built only after all columns are loaded, so the column
    /// order in the CSV does not affect the result.
    /// </summary>
    void ChangeBounceData()
    {
        List<int> listIndex = new List<int>();
        Dictionary<int, int> DicLV = new Dictionary<int, int>();/*用于转换数据，读取一个表的方式。一个DIC读取一个CSV表*/
        Dictionary<int, float> DicAttack = new Dictionary<int, float>();
        Dictionary<int, float> DicAttackSpeed = new Dictionary<int, float>();
        Dictionary<int, float> DicAttackRange = new Dictionary<int, float>();
        Dictionary<int, float> DicExtra = new Dictionary<int, float>();
        Dictionary<int, float> DicExtra2 = new Dictionary<int, float>();
        Dictionary<int, int> DGold = new Dictionary<int, int>();
        Dictionary<int, string> DicDescribe = new Dictionary<int, string>();


        // Each if below tests the header of the current column. The inner loop then fetches that
        // same column again by name, so dicBounce["Index"] is the same dictionary as item.Value
        // when item.Key is "Index".
        foreach (KeyValuePair<string, Dictionary<string, string>> item in dicBounce)
        {
            if (item.Key == "Index")
            {

                foreach (var ID in dicBounce["Index"])
                {
                    // The Index column is read by cell value and its row keys are ignored. These
                    // values become the record IDs, in the column's enumeration order, and they
                    // alone decide which records get built.
                    listIndex.Add(GameTool.IntNum(ID.Value));
                }
            }
            if (item.Key == "LV")
            {
                foreach (var lv in dicBounce["LV"])
                {
                    // Every other column is keyed by its converted row key, not by the Index
                    // value. The second pass therefore finds a row only when its Index value
                    // equals its row key. For example, row key "3" with Index 3 puts its converted
                    // LV in DicLV[3], and that value is read back for ID 3.
                    DicLV[GameTool.IntNum(lv.Key)] = GameTool.IntNum(lv.Value);
                }
            }

            if (item.Key == "Attack")
            {
                foreach (var attack in dicBounce["Attack"])
                {
                    DicAttack[GameTool.IntNum(attack.Key)] = GameTool.FloatNum(attack.Value);
                }
            }
            if (item.Key == "AttackSpeed")
            {
                foreach (var attackSpeed in dicBounce["AttackSpeed"])
                {
                    DicAttackSpeed[GameTool.IntNum(attackSpeed.Key)] = GameTool.FloatNum(attackSpeed.Value);
                }
            }
            if (item.Key == "AttackRange")
            {
                foreach (var attackRange in dicBounce["AttackRange"])
                {
                    DicAttackRange[GameTool.IntNum(attackRange.Key)] = GameTool.FloatNum(attackRange.Value);
                }
            }
            if (item.Key == "Extra")
            {
                foreach (var extra in dicBounce["Extra"])
                {
                    DicExtra[GameTool.IntNum(extra.Key)] = GameTool.FloatNum(extra.Value);
                }
            }
            if (item.Key == "Extra2")
            {
                foreach (var extra2 in dicBounce["Extra2"])
                {
                    DicExtra2[GameTool.IntNum(extra2.Key)] = GameTool.FloatNum(extra2.Value);
                }
            }
            if (item.Key == "Gold")
            {
                foreach (var gold in dicBounce["Gold"])
                {
                    DGold[GameTool.IntNum(gold.Key)] = GameTool.IntNum(gold.Value);
                }
            }
            if (item.Key == "Describe")
            {
                foreach (var describe in dicBounce["Describe"])
                {
                    // Describe is stored as the raw cell text with no conversion.
                    DicDescribe[GameTool.IntNum(describe.Key)] = describe.Value;
                }
            }

        }
        // Each ID from Index must be present in all eight column dictionaries. If one is missing,
        // the indexer throws KeyNotFoundException and the load stops partway, but the records
        // already built stay in dicBounceData.
        foreach (int id in listIndex)
        {
            BounceCsv data = new BounceCsv();
            data.ID = id;
            data.LV = DicLV[id];
            data.Attack = DicAttack[id];
            data.AttackSpeed = DicAttackSpeed[id];
            data.AttackRange = DicAttackRange[id];
            data.Extra = DicExtra[id];
            data.Extra2 = DicExtra2[id];
            data.Gold = DGold[id];
            data.Describe = DicDescribe[id];
            // Storing by indexer means a repeated ID in Index replaces the earlier record instead
            // of throwing. Both copies read the same column entries, so the values are the same.
            dicBounceData[data.ID] = data;
        }

    }
    /// <summary>
    /// Follows the same two-pass conversion as ChangeBounceData over dicThunderbolt, with the same
    /// nine columns including Extra2. The records go into dicThunderboltData, and any ID missing
    /// from a column throws KeyNotFoundException.
    /// </summary>
    void ChangeThunderboltData()
    {
        List<int> listIndex = new List<int>();
        Dictionary<int, int> DicLV = new Dictionary<int, int>();/*用于转换数据，读取一个表的方式。一个DIC读取一个CSV表*/
        Dictionary<int, float> DicAttack = new Dictionary<int, float>();
        Dictionary<int, float> DicAttackSpeed = new Dictionary<int, float>();
        Dictionary<int, float> DicAttackRange = new Dictionary<int, float>();
        Dictionary<int, float> DicExtra = new Dictionary<int, float>();
        Dictionary<int, float> DicExtra2 = new Dictionary<int, float>();
        Dictionary<int, int> DGold = new Dictionary<int, int>();
        Dictionary<int, string> DicDescribe = new Dictionary<int, string>();


        foreach (KeyValuePair<string, Dictionary<string, string>> item in dicThunderbolt)
        {
            if (item.Key == "Index")
            {

                foreach (var ID in dicThunderbolt["Index"])
                {
                    // The Index cell values become the IDs to build, and their row keys are
                    // ignored, as in the Bounce converter.
                    listIndex.Add(GameTool.IntNum(ID.Value));
                }
            }
            if (item.Key == "LV")
            {
                foreach (var lv in dicThunderbolt["LV"])
                {
                    DicLV[GameTool.IntNum(lv.Key)] = GameTool.IntNum(lv.Value);
                }
            }

            if (item.Key == "Attack")
            {
                foreach (var attack in dicThunderbolt["Attack"])
                {
                    DicAttack[GameTool.IntNum(attack.Key)] = GameTool.FloatNum(attack.Value);
                }
            }
            if (item.Key == "AttackSpeed")
            {
                foreach (var attackSpeed in dicThunderbolt["AttackSpeed"])
                {
                    DicAttackSpeed[GameTool.IntNum(attackSpeed.Key)] = GameTool.FloatNum(attackSpeed.Value);
                }
            }
            if (item.Key == "AttackRange")
            {
                foreach (var attackRange in dicThunderbolt["AttackRange"])
                {
                    DicAttackRange[GameTool.IntNum(attackRange.Key)] = GameTool.FloatNum(attackRange.Value);
                }
            }
            if (item.Key == "Extra")
            {
                foreach (var extra in dicThunderbolt["Extra"])
                {
                    DicExtra[GameTool.IntNum(extra.Key)] = GameTool.FloatNum(extra.Value);
                }
            }
            if (item.Key == "Extra2")
            {
                foreach (var extra2 in dicThunderbolt["Extra2"])
                {
                    // Extra2 is read for this table, so a Thunderbolt CSV without an Extra2 column
                    // fails in the second pass when DicExtra2[id] is read.
                    DicExtra2[GameTool.IntNum(extra2.Key)] = GameTool.FloatNum(extra2.Value);
                }
            }
            if (item.Key == "Gold")
            {
                foreach (var gold in dicThunderbolt["Gold"])
                {
                    DGold[GameTool.IntNum(gold.Key)] = GameTool.IntNum(gold.Value);
                }
            }
            if (item.Key == "Describe")
            {
                foreach (var describe in dicThunderbolt["Describe"])
                {
                    DicDescribe[GameTool.IntNum(describe.Key)] = describe.Value;
                }
            }

        }
        // Builds one ThunderboltCsv for each Index value by looking that ID up in every column
        // dictionary.
        foreach (int id in listIndex)
        {
            ThunderboltCsv data = new ThunderboltCsv();
            data.ID = id;
            data.LV = DicLV[id];
            data.Attack = DicAttack[id];
            data.AttackSpeed = DicAttackSpeed[id];
            data.AttackRange = DicAttackRange[id];
            data.Extra = DicExtra[id];
            data.Extra2 = DicExtra2[id];
            data.Gold = DGold[id];
            data.Describe = DicDescribe[id];
            dicThunderboltData[data.ID] = data;
        }

    }

    /// <summary>
    /// Follows the same two-pass conversion over dicTurretSpeed into dicTurretSpeedData. It reads
    /// all nine columns, Extra2 included, so every listed ID needs a cell in each of them.
    /// </summary>
    void ChangeTurretSpeedData()
    {

        List<int> listIndex = new List<int>();
        Dictionary<int, int> DicLV = new Dictionary<int, int>();/*用于转换数据，读取一个表的方式。一个DIC读取一个CSV表*/
        Dictionary<int, float> DicAttack = new Dictionary<int, float>();
        Dictionary<int, float> DicAttackSpeed = new Dictionary<int, float>();
        Dictionary<int, float> DicAttackRange = new Dictionary<int, float>();
        Dictionary<int, float> DicExtra = new Dictionary<int, float>();
        Dictionary<int, float> DicExtra2 = new Dictionary<int, float>();
        Dictionary<int, int> DGold = new Dictionary<int, int>();
        Dictionary<int, string> DicDescribe = new Dictionary<int, string>();


        foreach (KeyValuePair<string, Dictionary<string, string>> item in dicTurretSpeed)
        {
            if (item.Key == "Index")
            {

                foreach (var ID in dicTurretSpeed["Index"])
                {
                    // Collects the IDs from the Index cell values and ignores their row keys.
                    listIndex.Add(GameTool.IntNum(ID.Value));
                }
            }
            if (item.Key == "LV")
            {
                foreach (var lv in dicTurretSpeed["LV"])
                {
                    DicLV[GameTool.IntNum(lv.Key)] = GameTool.IntNum(lv.Value);
                }
            }

            if (item.Key == "Attack")
            {
                foreach (var attack in dicTurretSpeed["Attack"])
                {
                    DicAttack[GameTool.IntNum(attack.Key)] = GameTool.FloatNum(attack.Value);
                }
            }
            if (item.Key == "AttackSpeed")
            {
                foreach (var attackSpeed in dicTurretSpeed["AttackSpeed"])
                {
                    DicAttackSpeed[GameTool.IntNum(attackSpeed.Key)] = GameTool.FloatNum(attackSpeed.Value);
                }
            }
            if (item.Key == "AttackRange")
            {
                foreach (var attackRange in dicTurretSpeed["AttackRange"])
                {
                    DicAttackRange[GameTool.IntNum(attackRange.Key)] = GameTool.FloatNum(attackRange.Value);
                }
            }
            if (item.Key == "Extra")
            {
                foreach (var extra in dicTurretSpeed["Extra"])
                {
                    DicExtra[GameTool.IntNum(extra.Key)] = GameTool.FloatNum(extra.Value);
                }
            }
            if (item.Key == "Extra2")
            {
                foreach (var extra2 in dicTurretSpeed["Extra2"])
                {
                    DicExtra2[GameTool.IntNum(extra2.Key)] = GameTool.FloatNum(extra2.Value);
                }
            }
            if (item.Key == "Gold")
            {
                foreach (var gold in dicTurretSpeed["Gold"])
                {
                    DGold[GameTool.IntNum(gold.Key)] = GameTool.IntNum(gold.Value);
                }
            }
            if (item.Key == "Describe")
            {
                foreach (var describe in dicTurretSpeed["Describe"])
                {
                    DicDescribe[GameTool.IntNum(describe.Key)] = describe.Value;
                }
            }

        }
        // Each ID needs an entry in every column dictionary. A missing entry throws
        // KeyNotFoundException and leaves the IDs built before it in dicTurretSpeedData.
        foreach (int id in listIndex)
        {
            TurretSpeedCsv data = new TurretSpeedCsv();
            data.ID = id;
            data.LV = DicLV[id];
            data.Attack = DicAttack[id];
            data.AttackSpeed = DicAttackSpeed[id];
            data.AttackRange = DicAttackRange[id];
            data.Extra = DicExtra[id];
            data.Extra2 = DicExtra2[id];
            data.Gold = DGold[id];
            data.Describe = DicDescribe[id];
            dicTurretSpeedData[data.ID] = data;
        }

    }

    /// <summary>
    /// Same two-pass conversion over dicTurretDown into dicTurretDownData, but without Extra2. An
    /// Extra2 column in this CSV, if present, matches none of the tests and is skipped.
    /// </summary>
    void ChangeTurretDownData()
    {

        List<int> listIndex = new List<int>();
        Dictionary<int, int> DicLV = new Dictionary<int, int>();/*用于转换数据，读取一个表的方式。一个DIC读取一个CSV表*/
        Dictionary<int, float> DicAttack = new Dictionary<int, float>();
        Dictionary<int, float> DicAttackSpeed = new Dictionary<int, float>();
        Dictionary<int, float> DicAttackRange = new Dictionary<int, float>();
        Dictionary<int, float> DicExtra = new Dictionary<int, float>();
        Dictionary<int, int> DicGold = new Dictionary<int, int>();
        Dictionary<int, string> DicDescribe = new Dictionary<int, string>();

        foreach (KeyValuePair<string, Dictionary<string, string>> item in dicTurretDown)
        {
            if (item.Key == "Index")
            {

                foreach (var ID in dicTurretDown["Index"])
                {
                    // Index cell values become the IDs of the records built below.
                    listIndex.Add(GameTool.IntNum(ID.Value));
                }
            }
            if (item.Key == "LV")
            {
                foreach (var lv in dicTurretDown["LV"])
                {
                    DicLV[GameTool.IntNum(lv.Key)] = GameTool.IntNum(lv.Value);
                }
            }

            if (item.Key == "Attack")
            {
                foreach (var attack in dicTurretDown["Attack"])
                {
                    DicAttack[GameTool.IntNum(attack.Key)] = GameTool.FloatNum(attack.Value);
                }
            }
            if (item.Key == "AttackSpeed")
            {
                foreach (var attackSpeed in dicTurretDown["AttackSpeed"])
                {
                    DicAttackSpeed[GameTool.IntNum(attackSpeed.Key)] = GameTool.FloatNum(attackSpeed.Value);
                }
            }
            if (item.Key == "AttackRange")
            {
                foreach (var attackRange in dicTurretDown["AttackRange"])
                {
                    DicAttackRange[GameTool.IntNum(attackRange.Key)] = GameTool.FloatNum(attackRange.Value);
                }
            }
            if (item.Key == "Extra")
            {
                foreach (var extra in dicTurretDown["Extra"])
                {
                    DicExtra[GameTool.IntNum(extra.Key)] = GameTool.FloatNum(extra.Value);
                }
            }
           
            if (item.Key == "Gold")
            {
                foreach (var gold in dicTurretDown["Gold"])
                {
                    DicGold[GameTool.IntNum(gold.Key)] = GameTool.IntNum(gold.Value);
                }
            }
            if (item.Key == "Describe")
            {
                foreach (var describe in dicTurretDown["Describe"])
                {
                    DicDescribe[GameTool.IntNum(describe.Key)] = describe.Value;
                }
            }

        }
        // Builds one TurretDownCsv for each listed ID. A missing entry in any of the seven column
        // dictionaries throws KeyNotFoundException.
        foreach (int id in listIndex)
        {
            TurretDownCsv data = new TurretDownCsv();
            data.ID = id;
            data.LV = DicLV[id];
            data.Attack = DicAttack[id];
            data.AttackSpeed = DicAttackSpeed[id];
            data.AttackRange = DicAttackRange[id];
            data.Extra = DicExtra[id];
            data.Gold = DicGold[id];
            data.Describe = DicDescribe[id];
            dicTurretDownData[data.ID] = data;
        }

    }

    /// <summary>
    /// Same conversion as ChangeTurretDownData, reading the same seven columns, but from dicTurret
    /// into dicTurretsvData.
    /// </summary>
    void ChangeTurretData()
    {

        List<int> listIndex = new List<int>();
        Dictionary<int, int> DicLV = new Dictionary<int, int>();/*用于转换数据，读取一个表的方式。一个DIC读取一个CSV表*/
        Dictionary<int, float> DicAttack = new Dictionary<int, float>();
        Dictionary<int, float> DicAttackSpeed = new Dictionary<int, float>();
        Dictionary<int, float> DicAttackRange = new Dictionary<int, float>();
        Dictionary<int, float> DicExtra = new Dictionary<int, float>();
        Dictionary<int, int> DicGold = new Dictionary<int, int>();
        Dictionary<int, string> DicDescribe = new Dictionary<int, string>();

        foreach (KeyValuePair<string, Dictionary<string, string>> item in dicTurret)
        {
            if (item.Key == "Index")
            {

                foreach (var ID in dicTurret["Index"])
                {
                    // Index cell values become the IDs of the records built below.
                    listIndex.Add(GameTool.IntNum(ID.Value));
                }
            }
            if (item.Key == "LV")
            {
                foreach (var lv in dicTurret["LV"])
                {
                    DicLV[GameTool.IntNum(lv.Key)] = GameTool.IntNum(lv.Value);
                }
            }

            if (item.Key == "Attack")
            {
                foreach (var attack in dicTurret["Attack"])
                {
                    DicAttack[GameTool.IntNum(attack.Key)] = GameTool.FloatNum(attack.Value);
                }
            }
            if (item.Key == "AttackSpeed")
            {
                foreach (var attackSpeed in dicTurret["AttackSpeed"])
                {
                    DicAttackSpeed[GameTool.IntNum(attackSpeed.Key)] = GameTool.FloatNum(attackSpeed.Value);
                }
            }
            if (item.Key == "AttackRange")
            {
                foreach (var attackRange in dicTurret["AttackRange"])
                {
                    DicAttackRange[GameTool.IntNum(attackRange.Key)] = GameTool.FloatNum(attackRange.Value);
                }
            }
            if (item.Key == "Extra")
            {
                foreach (var extra in dicTurret["Extra"])
                {
                    DicExtra[GameTool.IntNum(extra.Key)] = GameTool.FloatNum(extra.Value);
                }
            }
          
            if (item.Key == "Gold")
            {
                foreach (var gold in dicTurret["Gold"])
                {
                    DicGold[GameTool.IntNum(gold.Key)] = GameTool.IntNum(gold.Value);
                }
            }
            if (item.Key == "Describe")
            {
                foreach (var describe in dicTurret["Describe"])
                {
                    DicDescribe[GameTool.IntNum(describe.Key)] = describe.Value;
                }
            }

        }
        // The records are stored in the field named dicTurretsvData, keyed by ID. A repeated ID
        // overwrites the earlier record.
        foreach (int id in listIndex)
        {
            TurretCsv data = new TurretCsv();
            data.ID = id;
            data.LV = DicLV[id];
            data.Attack = DicAttack[id];
            data.AttackSpeed = DicAttackSpeed[id];
            data.AttackRange = DicAttackRange[id];
            data.Extra = DicExtra[id];
            data.Gold = DicGold[id];
            data.Describe = DicDescribe[id];
            dicTurretsvData[data.ID] = data;
        }

    }

    /// <summary>
    /// Same seven-column conversion over dicTower into dicTowerCsvData. It has no Extra2, and the
    /// Gold dictionary is named DGold here.
    /// </summary>
    void ChangeTowerData()
    {

        List<int> listIndex = new List<int>();
        Dictionary<int, int> DicLV = new Dictionary<int, int>();/*用于转换数据，读取一个表的方式。一个DIC读取一个CSV表*/
        Dictionary<int, float> DicAttack = new Dictionary<int, float>();
        Dictionary<int, float> DicAttackSpeed = new Dictionary<int, float>();
        Dictionary<int, float> DicAttackRange = new Dictionary<int, float>();
        Dictionary<int, float> DicExtra = new Dictionary<int, float>();
        Dictionary<int, int> DGold = new Dictionary<int, int>();
        Dictionary<int, string> DicDescribe = new Dictionary<int, string>();

        foreach (KeyValuePair<string, Dictionary<string, string>> item in dicTower)
        {
            if (item.Key == "Index")
            {

                foreach (var ID in dicTower["Index"])
                {
                    // Index cell values become the IDs of the records built below.
                    listIndex.Add(GameTool.IntNum(ID.Value));
                }
            }
            if (item.Key == "LV")
            {
                foreach (var lv in dicTower["LV"])
                {
                    DicLV[GameTool.IntNum(lv.Key)] = GameTool.IntNum(lv.Value);
                }
            }

            if (item.Key == "Attack")
            {
                foreach (var attack in dicTower["Attack"])
                {
                    DicAttack[GameTool.IntNum(attack.Key)] = GameTool.FloatNum(attack.Value);
                }
            }
            if (item.Key == "AttackSpeed")
            {
                foreach (var attackSpeed in dicTower["AttackSpeed"])
                {
                    DicAttackSpeed[GameTool.IntNum(attackSpeed.Key)] = GameTool.FloatNum(attackSpeed.Value);
                }
            }
            if (item.Key == "AttackRange")
            {
                foreach (var attackRange in dicTower["AttackRange"])
                {
                    DicAttackRange[GameTool.IntNum(attackRange.Key)] = GameTool.FloatNum(attackRange.Value);
                }
            }
            if (item.Key == "Extra")
            {
                foreach (var extra in dicTower["Extra"])
                {
                    DicExtra[GameTool.IntNum(extra.Key)] = GameTool.FloatNum(extra.Value);
                }
            }
           
            if (item.Key == "Gold")
            {
                foreach (var gold in dicTower["Gold"])
                {
                    DGold[GameTool.IntNum(gold.Key)] = GameTool.IntNum(gold.Value);
                }
            }
            if (item.Key == "Describe")
            {
                foreach (var describe in dicTower["Describe"])
                {
                    DicDescribe[GameTool.IntNum(describe.Key)] = describe.Value;
                }
            }

        }
        // Each ID must appear in every column. Otherwise the lookup throws KeyNotFoundException
        // and the Tower load stops at that ID.
        foreach (int id in listIndex)
        {
            TowerCsv data = new TowerCsv();
            data.ID = id;
            data.LV = DicLV[id];
            data.Attack = DicAttack[id];
            data.AttackSpeed = DicAttackSpeed[id];
            data.AttackRange = DicAttackRange[id];
            data.Extra = DicExtra[id];
            data.Gold = DGold[id];
            data.Describe = DicDescribe[id];
            dicTowerCsvData[data.ID] = data;
        }

    }

    /// <summary>
    /// Same two-pass scheme over dicLevelData, but with 14 value columns. Leve and D1–D10 stay as
    /// text, Sum and Gold go through GameTool.IntNum, and Property goes through GameTool.FloatNum.
    /// D1–D10 are kept unconverted because LoadLeveD splits them later.
    /// </summary>
    void ChangeLevelDataData()
    {

        List<int> listIndex = new List<int>();
        Dictionary<int, string> DicLeve = new Dictionary<int, string>();/*用于转换数据，读取一个表的方式。一个DIC读取一个CSV表*/
        Dictionary<int, int> DicSum = new Dictionary<int, int>();
        Dictionary<int, string> DicD1 = new Dictionary<int, string>();
        Dictionary<int, string> DicD2 = new Dictionary<int, string>();
        Dictionary<int, string> DicD3 = new Dictionary<int, string>();
        Dictionary<int, string> DicD4 = new Dictionary<int, string>();
        Dictionary<int, string> DicD5 = new Dictionary<int, string>();
        Dictionary<int, string> DicD6 = new Dictionary<int, string>();
        Dictionary<int, string> DicD7 = new Dictionary<int, string>();
        Dictionary<int, string> DicD8 = new Dictionary<int, string>();
        Dictionary<int, string> DicD9 = new Dictionary<int, string>();
        Dictionary<int, string> DicD10 = new Dictionary<int, string>();
        Dictionary<int, float> DicProperty = new Dictionary<int, float>();
        Dictionary<int, int> DGold = new Dictionary<int, int>();

        foreach (KeyValuePair<string, Dictionary<string, string>> item in dicLevelData)
        {
            if (item.Key == "Index")
            {

                foreach (var ID in dicLevelData["Index"])
                {
                    // Only the Index cell values choose which level records exist.
                    listIndex.Add(GameTool.IntNum(ID.Value));
                }
            }
            if (item.Key == "Leve")
            {
                foreach (var leve in dicLevelData["Leve"])
                {
                    DicLeve[GameTool.IntNum(leve.Key)] = leve.Value;
                }
            }

            if (item.Key == "Sum")
            {
                foreach (var sum in dicLevelData["Sum"])
                {
                    DicSum[GameTool.IntNum(sum.Key)] = GameTool.IntNum(sum.Value);
                }
            }
            if (item.Key == "D1")
            {
                foreach (var d1 in dicLevelData["D1"])
                {
                    // D1–D10 cells are copied verbatim, including any "null" marker text.
                    // LoadLeveD checks for that marker later.
                    DicD1[GameTool.IntNum(d1.Key)] = d1.Value;
                }
            }
            if (item.Key == "D2")
            {
                foreach (var d2 in dicLevelData["D2"])
                {
                    DicD2[GameTool.IntNum(d2.Key)] = d2.Value;
                }
            }
            if (item.Key == "D3")
            {
                foreach (var d3 in dicLevelData["D3"])
                {
                    DicD3[GameTool.IntNum(d3.Key)] = d3.Value;
                }
            }
            if (item.Key == "D4")
            {
                foreach (var d4 in dicLevelData["D4"])
                {
                    DicD4[GameTool.IntNum(d4.Key)] = d4.Value;
                }
            }
            if (item.Key == "D5")
            {
                foreach (var d5 in dicLevelData["D5"])
                {
                    DicD5[GameTool.IntNum(d5.Key)] = d5.Value;
                }
            }
            if (item.Key == "D6")
            {
                foreach (var d6 in dicLevelData["D6"])
                {
                    DicD6[GameTool.IntNum(d6.Key)] = d6.Value;
                }
            }
            if (item.Key == "D7")
            {
                foreach (var d7 in dicLevelData["D7"])
                {
                    DicD7[GameTool.IntNum(d7.Key)] = d7.Value;
                }
            }
            if (item.Key == "D8")
            {
                foreach (var d8 in dicLevelData["D8"])
                {
                    DicD8[GameTool.IntNum(d8.Key)] = d8.Value;
                }
            }
            if (item.Key == "D9")
            {
                foreach (var d9 in dicLevelData["D9"])
                {
                    DicD9[GameTool.IntNum(d9.Key)] = d9.Value;
                }
            }
            if (item.Key == "D10")
            {
                foreach (var d10 in dicLevelData["D10"])
                {
                    DicD10[GameTool.IntNum(d10.Key)] = d10.Value;
                }
            }
            if (item.Key == "Property")
            {
                foreach (var property in dicLevelData["Property"])
                {
                    // Property is the only floating-point column in this table.
                    DicProperty[GameTool.IntNum(property.Key)] = GameTool.FloatNum(property.Value);
                }
            }
            if (item.Key == "Gold")
            {
                foreach (var gold in dicLevelData["Gold"])
                {
                    DGold[GameTool.IntNum(gold.Key)] = GameTool.IntNum(gold.Value);
                }
            }

        }
        // Each level ID needs a cell in all fourteen columns. Missing any one, for example an
        // unused D10, throws KeyNotFoundException unless the cell holds some text such as the
        // "null" marker.
        foreach (int id in listIndex)
        {
            LevelDataCsv data = new LevelDataCsv();
            data.ID = id;
            data.Leve = DicLeve[id];
            data.Sum = DicSum[id];
            data.D1 = DicD1[id];
            data.D2 = DicD2[id];
            data.D3 = DicD3[id];
            data.D4 = DicD4[id];
            data.D5 = DicD5[id];
            data.D6 = DicD6[id];
            data.D7 = DicD7[id];
            data.D8 = DicD8[id];
            data.D9 = DicD9[id];
            data.D10 = DicD10[id];
            data.Property = DicProperty[id];
            data.Gold = DGold[id];
            // The record is keyed by its own ID, so the lookups below can use either the key or
            // data.ID.
            dicLevelDataData[data.ID] = data;
        }

    }
    /// <summary>
    /// Direct indexer lookup. It throws KeyNotFoundException when no record has this ID, unlike
    /// LoadLeveID, which returns null.
    /// </summary>
    public LevelDataCsv LoadLevelDataCt(int Id)
    {
        return dicLevelDataData[Id];
    }

    /// <summary>
    /// Scans the records linearly and compares each record's ID. Keys always equal IDs, so the
    /// result matches LoadLevelDataCt except that a missing level gives null instead of an
    /// exception.
    /// </summary>
    public LevelDataCsv LoadLeveID(int leveId)
    {
        foreach (KeyValuePair<int, LevelDataCsv> item in dicLevelDataData)
        {
            if (item.Value.ID == leveId)
            {
                return item.Value;
            }
        }

        return null;
    }
    /// <summary>
    /// Linear scan over the Tower records. It returns null when no record has this ID, so callers
    /// must check for null.
    /// </summary>
    public TowerCsv LoadTowerID(int id)
    {
        foreach (KeyValuePair<int, TowerCsv> item in dicTowerCsvData)
        {
            if (item.Value.ID == id)
            {
                return item.Value;
            }
        }

        return null;
    }
    /// <summary>
    /// Linear scan over the Turret records. It returns null when the ID was not in the Turret CSV's
    /// Index column.
    /// </summary>
    public TurretCsv LoadTTurretID(int id)
    {
        foreach (KeyValuePair<int, TurretCsv> item in dicTurretsvData)
        {
            if (item.Value.ID == id)
            {
                return item.Value;
            }
        }

        return null;
    }
    /// <summary>
    /// Linear scan over the TurretDown records. It returns null for an unknown ID.
    /// </summary>
    public TurretDownCsv LoadTTurretDownID(int id)
    {
        foreach (KeyValuePair<int, TurretDownCsv> item in dicTurretDownData)
        {
            if (item.Value.ID == id)
            {
                return item.Value;
            }
        }

        return null;
    }
    /// <summary>
    /// Linear scan over the TurretSpeed records. It returns null for an unknown ID.
    /// </summary>
    public TurretSpeedCsv LoadTTurretSpeedID(int id)
    {
        foreach (KeyValuePair<int, TurretSpeedCsv> item in dicTurretSpeedData)
        {
            if (item.Value.ID == id)
            {
                return item.Value;
            }
        }

        return null;
    }
    /// <summary>
    /// Linear scan over the Thunderbolt records. It returns null for an unknown ID.
    /// </summary>
    public ThunderboltCsv LoadThunderboltID(int id)
    {
        foreach (KeyValuePair<int, ThunderboltCsv> item in dicThunderboltData)
        {
            if (item.Value.ID == id)
            {
                return item.Value;
            }
        }

        return null;
    }
    /// <summary>
    /// Linear scan over the Bounce records. It returns null for an unknown ID.
    /// </summary>
    public BounceCsv LoadBounceID(int id)
    {
        foreach (KeyValuePair<int, BounceCsv> item in dicBounceData)
        {
            if (item.Value.ID == id)
            {
                return item.Value;
            }
        }

        return null;
    }


    /// <summary>
    /// Picks column D1–D10 of one level by the number d and splits that column's text on ';'. For
    /// example, d = 2 with a D2 cell of "x|1;y|2" returns ["x|1", "y|2"]. At most one record can
    /// match leveId, because keys are unique IDs.
    /// </summary>
    public string[] LoadLeveD(int leveId, int d)
    {
        foreach (KeyValuePair<int, LevelDataCsv> item in dicLevelDataData)
        {
            // The "null" test is a case-sensitive substring check. Any cell text that contains
            // "null" anywhere counts as empty, so the branch is skipped and the loop goes on to
            // the other records, none of which match.
            if (d == 1 && item.Value.ID == leveId && !item.Value.D1.Contains("null"))
            {
                return item.Value.D1.Split(';');
            }
            else if (d == 2 && item.Value.ID == leveId && !item.Value.D2.Contains("null"))
            {
                return item.Value.D2.Split(';');
            }
            else if (d == 3 && item.Value.ID == leveId && !item.Value.D3.Contains("null"))
            {
                return item.Value.D3.Split(';');
            }
            else if (d == 4 && item.Value.ID == leveId && !item.Value.D4.Contains("null"))
            {
                return item.Value.D4.Split(';');
            }
            else if (d == 5 && item.Value.ID == leveId && !item.Value.D5.Contains("null"))
            {
                return item.Value.D5.Split(';');
            }
            else if (d == 6 && item.Value.ID == leveId && !item.Value.D6.Contains("null"))
            {
                return item.Value.D6.Split(';');
            }
            else if (d == 7 && item.Value.ID == leveId && !item.Value.D7.Contains("null"))
            {
                return item.Value.D7.Split(';');
            }
            else if (d == 8 && item.Value.ID == leveId && !item.Value.D8.Contains("null"))
            {
                return item.Value.D8.Split(';');
            }
            else if (d == 9 && item.Value.ID == leveId && !item.Value.D9.Contains("null"))
            {
                return item.Value.D9.Split(';');
            }
            else if (d == 10 && item.Value.ID == leveId && !item.Value.D10.Contains("null"))
            {
                return item.Value.D10.Split(';');
            }
        }
        // Reached when the level does not exist, when d is outside 1–10, or when the chosen column
        // contains "null". Callers must handle this null.
        return null;
    }


    /// <summary>
    /// Returns the fields of only the first ';' entry of the chosen D column, split on '|'.
    /// </summary>
    public string[] LoadLeveDNum(int leveId, int d)
    {
        string[] entries = LoadLeveD(leveId, d);
        if (entries != null)
        {
            foreach (string item in entries)
            {
                // Returns during the first iteration, so the entries after the first are never
                // examined. For example, "x|1;y|2" yields ["x", "1"].
                return item.Split('|');
            }
        }

        // String.Split always returns at least one element, so the loop returns whenever entries
        // is non-null. This line is reached only when LoadLeveD returned null.
        return null;
    }

    /// <summary>
    /// 读取关键字ID的数据
    /// </summary>
    /// <param name="keyWord">关键字</param>
    /// <param name="id">ID</param>
    public string ReadData(string keyWord, int id,Dictionary<string, Dictionary<string, string>> theDic)
    {
        // The row key is the decimal text of id, so id 5 reads theDic[keyWord]["5"]. An absent
        // column or row throws KeyNotFoundException. Any of the raw table fields can be passed in
        // once it is loaded.
        return theDic[keyWord][id.ToString()];
    }
    /// <summary>
    /// 获取信息数量，在配置文件数量只需要为ID字段有填写
    /// </summary>
    public int GetInfoCount(Dictionary<string, Dictionary<string, string>> theDic)
    {
        // Starts at 0, so an empty table returns 0.
        int count = 0;
        foreach (KeyValuePair<string, Dictionary<string, string>> item in theDic)
        {
            // Takes the entry count of the first column the enumeration yields and stops. Other
            // columns are not compared, so the result is only that first column's row count.
            count = item.Value.Count;
            break;
        }
        return count;
    }
}
