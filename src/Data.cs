/*
 * Keeps player progress in static fields, and every setter writes its value to PlayerPrefs at
 * once. Each upgrade has an index into a value table and into a cost table. Both tables are read
 * from CsvReader when the type initializes. The price of the next level is costs[index + 1], and
 * -1 means the upgrade is maxed. statisticsDatas and levelUpDatas bind display texts to the
 * getters and setters through delegates, so UI code can read and change values without naming each
 * field. InitData restores every value from PlayerPrefs, while ResetAllData and ResetLevelUpData
 * set them back to zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// getNum is called whenever the value is needed, so the shown count is always the current stored
/// one.
/// </summary>
public class StatisticsData
{
    public int id;
    public string title;
    public Func<int> getNum;

    public StatisticsData(int id, string title, Func<int> getNum)
    {
        this.id = id;
        this.title = title;
        this.getNum = getNum;
    }
}

/// <summary>
/// The delegates let one generic upgrade entry read its price and level and write a new level for
/// any of the seven upgrades.
/// </summary>
public class LevelUpData
{
    public int id;
    public string title;
    public string desc;
    public string tip;
    public Func<int> getCost;
    public Func<int> getLevel;
    public Action<int> setLevel;

    public LevelUpData(int id, string title, string desc, string tip, Func<int> getCost, Func<int> getLevel, Action<int> setLevel)
    {
        this.id = id;
        this.title = title;
        this.desc = desc;
        this.tip = tip;
        this.getCost = getCost;
        this.getLevel = getLevel;
        this.setLevel = setLevel;
    }
}

public static class Data
{
    /// <summary>
    /// The ids run 1 to 8, in display order.
    /// </summary>
    public static List<StatisticsData> statisticsDatas = new List<StatisticsData>()
    {
        new StatisticsData(1, "总时长:", GetAllPlayTime),
        new StatisticsData(2, "击杀数:", GetKillEnemyCnt),
        new StatisticsData(3, "去世数:", GetDieCnt),
        new StatisticsData(4, "总获得魂:", GetAllGetMoneyCnt),
        new StatisticsData(5, "总使用魂:", GetAllSpendMoneyCnt),
        new StatisticsData(6, "升级次数:", GetAllLevelUpCnt),
        new StatisticsData(7, "射出数:", GetAllArrowCnt),
        new StatisticsData(8, "行走里程:", GetAllDistance),
    };
    public static List<LevelUpData> levelUpDatas = new List<LevelUpData>()
    {
        new LevelUpData(1, "生命", "能够承受更多的伤害", "你更耐操了", GetCostHp, GetIndexHp, SetIndexHp),
        new LevelUpData(2, "敏捷", "跑动速度更快", "你治好了膝盖", GetCostSpeed, GetIndexSpeed, SetIndexSpeed),
        new LevelUpData(3, "锋利", "造成更多伤害", "你打磨了箭头", GetCostDamage, GetIndexDamage, SetIndexDamage),
        new LevelUpData(4, "力量", "蓄力更快", "你能轻易举起自己", GetCostChargeTime, GetIndexChargeTime, SetIndexChargeTime),
        new LevelUpData(5, "幻影", "有几率射出多重箭", "你的散光加重了", GetCostMoreArrowRate, GetIndexMoreArrowRate, SetIndexMoreArrowRate),
        new LevelUpData(6, "穿透", "穿透敌人", "你将射透敌人", GetCostPassNum, GetIndexPassNum, SetIndexPassNum),
        new LevelUpData(7, "运气", "更容易获得箭魂", "你转发了一个tRNA", GetCostDropMoneyRate, GetIndexDropMoneyRate, SetIndexDropMoneyRate),
    };



    /// <summary>
    /// These tables are filled on first access to Data. A missing row name makes type
    /// initialization throw, and Data then cannot be used.
    /// </summary>
    private static readonly int[] hps = CsvReader.GetIntData("hps");
    private static readonly int[] hpCosts = CsvReader.GetIntData("hpCosts");
    /// <summary>
    /// Setters do not bound-check, so an index must stay within the value and cost tables, or
    /// GetCur and GetCost lookups throw.
    /// </summary>
    private static int indexHp = 0;

    private static readonly float[] speeds = CsvReader.GetFloatData("speeds");
    private static readonly int[] speedCosts = CsvReader.GetIntData("speedCosts");
    private static int indexSpeed = 0;

    private static readonly float[] damages = CsvReader.GetFloatData("damages");
    private static readonly int[] damageCosts = CsvReader.GetIntData("damageCosts");
    private static int indexDamage = 0;

    private static readonly float[] chargeTimes = CsvReader.GetFloatData("chargeTimes");
    private static readonly int[] chargeTimeCosts = CsvReader.GetIntData("chargeTimeCosts");
    private static int indexChargeTime = 0;

    /// <summary>
    /// The key is the number of arrows in a shot, and Arrow multiplies damage by the mapped value.
    /// </summary>
    public static Dictionary<int, float> fixDamageByArrowNum = CsvReader.GetDic("fixDamageByArrowNum");

    /// <summary>
    /// Each level holds an int list, parsed from a semicolon-separated cell.
    /// </summary>
    private static readonly int[][] moreArrowRates = CsvReader.GetDatas("moreArrowRates");
    private static readonly int[] moreArrowRateCosts = CsvReader.GetIntData("moreArrowRateCosts");
    private static int indexMoreArrowRate = 0;

    private static readonly int[] passNums = CsvReader.GetIntData("passNums");
    private static readonly int[] passNumCosts = CsvReader.GetIntData("passNumCosts");
    private static int indexPassNum = 0;

    private static readonly float[] dropMoneyRates = CsvReader.GetFloatData("dropMoneyRates");
    private static readonly int[] dropMoneyRateCosts = CsvReader.GetIntData("dropMoneyRateCosts");
    private static int indexDropMoneyRate = 0;

    /// <summary>
    /// This lifetime count of bought upgrades is kept apart from GetLevelUpCnt, which sums the
    /// current indices and so goes down on reset.
    /// </summary>
    private static int allLevelUpCnt = 0;

    private static int moneyCount = 0;

    private static GameState gameState = GameState.normal;
    private static int newGamePlusNum = 0;

    private static int allPlayTime = 0;
    private static int killEnemyCnt = 0;
    private static int dieCnt = 0;
    private static int allGetMoneyCnt = 0;
    private static int allSpendMoneyCnt = 0;
    private static int allArrowCnt = 0;
    private static int allDistance = 0;

    /// <summary>
    /// 升级数据重置
    /// </summary>
    public static void ResetLevelUpData()
    {
        SetIndexHp(0);
        SetIndexSpeed(0);
        SetIndexDamage(0);
        SetIndexChargeTime(0);
        SetIndexMoreArrowRate(0);
        SetIndexPassNum(0);
        SetIndexDropMoneyRate(0);
        // In new game plus the drop-money upgrade starts at its last level: with 5 costs, the
        // index becomes 4 and GetCostDropMoneyRate returns -1.
        if (GetNewGamePlusNum() > 0)
        {
            SetIndexDropMoneyRate(dropMoneyRateCosts.Length - 1);
        }
    }

    /// <summary>
    /// newGamePlusNum is zeroed before ResetLevelUpData runs, so this path never applies the new
    /// game plus drop-rate level.
    /// </summary>
    public static void ResetAllData()
    {
        SetMoneyCount(0);
        SetNewGamePlusNum(0);
        SetGameState(GameState.normal);
        SetAllPlayTime(0);
        SetKillEnemyCnt(0);
        SetDieCnt(0);
        SetAllGetMoneyCnt(0);
        SetAllSpendMoneyCnt(0);
        SetAllLevelUpCnt(0);
        SetAllArrowCnt(0);
        SetAllDistance(0);
        ResetLevelUpData();
    }

    /// <summary>
    /// Each setter writes back the value it was given, so InitData also stores any defaults it
    /// used. SetMoneyCount updates the money panel if UIMgr.instance exists.
    /// </summary>
    public static void InitData()
    {
        // 升级
        SetIndexHp(PlayerPrefs.GetInt("indexHp", 0));
        SetIndexSpeed(PlayerPrefs.GetInt("indexSpeed", 0));
        SetIndexDamage(PlayerPrefs.GetInt("indexDamage", 0));
        SetIndexChargeTime(PlayerPrefs.GetInt("indexChargeTime", 0));
        SetIndexMoreArrowRate(PlayerPrefs.GetInt("indexMoreArrowRate", 0));
        SetIndexPassNum(PlayerPrefs.GetInt("indexPassNum", 0));
        SetIndexDropMoneyRate(PlayerPrefs.GetInt("indexDropMoneyRate", 0));
        // 数值
        SetMoneyCount(PlayerPrefs.GetInt("moneyCount", 0));
        SetNewGamePlusNum(PlayerPrefs.GetInt("newGamePlusNum", 0));
        // 统计
        SetGameState((GameState)PlayerPrefs.GetInt("gameState", 0));
        SetAllPlayTime(PlayerPrefs.GetInt("allPlayTime", 0));
        SetKillEnemyCnt(PlayerPrefs.GetInt("killEnemyCnt", 0));
        SetDieCnt(PlayerPrefs.GetInt("dieCnt", 0));
        SetAllGetMoneyCnt(PlayerPrefs.GetInt("allGetMoneyCnt", 0));
        SetAllSpendMoneyCnt(PlayerPrefs.GetInt("allSpendMoneyCnt", 0));
        SetAllLevelUpCnt(PlayerPrefs.GetInt("allLevelUpCnt", 0));
        SetAllArrowCnt(PlayerPrefs.GetInt("allArrowCnt", 0));
        SetAllDistance(PlayerPrefs.GetInt("allDistance", 0));
    }

    public static void Cheat()
    {
    }

    public static int GetIndexHp()
    {
        return indexHp;
    }
    public static void SetIndexHp(int value)
    {
        indexHp = value;
        PlayerPrefs.SetInt("indexHp", indexHp);
    }
    /// <summary>
    /// This is the table value at the current level, so index 0 is the starting health.
    /// </summary>
    public static int GetCurHp()
    {
        return hps[GetIndexHp()];
    }
    /// <summary>
    /// Example: with 4 costs, index 1 returns hpCosts[2] and index 3 returns -1. hpCosts[0] is
    /// never returned as a price.
    /// </summary>
    public static int GetCostHp()
    {
        if (GetIndexHp() < hpCosts.Length - 1)
        {
            return hpCosts[GetIndexHp() + 1];
        }
        else
        {
            return -1;
        }
    }

    public static int GetIndexSpeed()
    {
        return indexSpeed;
    }
    public static void SetIndexSpeed(int value)
    {
        indexSpeed = value;
        PlayerPrefs.SetInt("indexSpeed", indexSpeed);
    }
    public static float GetCurSpeed()
    {
        return speeds[GetIndexSpeed()];
    }
    public static int GetCostSpeed()
    {
        if (GetIndexSpeed() < speedCosts.Length - 1)
        {
            return speedCosts[GetIndexSpeed() + 1];
        }
        else
        {
            return -1;
        }
    }

    public static int GetIndexDamage()
    {
        return indexDamage;
    }
    public static void SetIndexDamage(int value)
    {
        indexDamage = value;
        PlayerPrefs.SetInt("indexDamage", indexDamage);
    }
    public static float GetCurDamage()
    {
        return damages[GetIndexDamage()];
    }
    public static int GetCostDamage()
    {
        if (GetIndexDamage() < damageCosts.Length - 1)
        {
            return damageCosts[GetIndexDamage() + 1];
        }
        else
        {
            return -1;
        }
    }

    public static int GetIndexChargeTime()
    {
        return indexChargeTime;
    }
    public static void SetIndexChargeTime(int value)
    {
        indexChargeTime = value;
        PlayerPrefs.SetInt("indexChargeTime", indexChargeTime);
    }
    public static float GetCurChargeTime()
    {
        return chargeTimes[GetIndexChargeTime()];
    }
    public static int GetCostChargeTime()
    {
        if (GetIndexChargeTime() < chargeTimeCosts.Length - 1)
        {
            return chargeTimeCosts[GetIndexChargeTime() + 1];
        }
        else
        {
            return -1;
        }
    }

    public static int GetIndexMoreArrowRate()
    {
        return indexMoreArrowRate;
    }
    public static void SetIndexMoreArrowRate(int value)
    {
        indexMoreArrowRate = value;
        PlayerPrefs.SetInt("indexMoreArrowRate", indexMoreArrowRate);
    }
    public static int[] GetCurMoreArrowRate()
    {
        return moreArrowRates[GetIndexMoreArrowRate()];
    }
    public static int GetCostMoreArrowRate()
    {
        if (GetIndexMoreArrowRate() < moreArrowRateCosts.Length - 1)
        {
            return moreArrowRateCosts[GetIndexMoreArrowRate() + 1];
        }
        else
        {
            return -1;
        }
    }

    public static int GetIndexPassNum()
    {
        return indexPassNum;
    }
    public static void SetIndexPassNum(int value)
    {
        indexPassNum = value;
        PlayerPrefs.SetInt("indexPassNum", indexPassNum);
    }
    public static int GetCurPassNum()
    {
        return passNums[GetIndexPassNum()];
    }
    /// <summary>
    /// index + 1 &lt; Length is the same bound as index &lt; Length - 1 in the other cost getters.
    /// </summary>
    public static int GetCostPassNum()
    {
        if (GetIndexPassNum() + 1 < passNumCosts.Length)
        {
            return passNumCosts[GetIndexPassNum() + 1];
        }
        else
        {
            return -1;
        }
    }

    public static int GetIndexDropMoneyRate()
    {
        return indexDropMoneyRate;
    }
    public static void SetIndexDropMoneyRate(int value)
    {
        indexDropMoneyRate = value;
        PlayerPrefs.SetInt("indexDropMoneyRate", indexDropMoneyRate);
    }
    public static float GetCurDropMoneyRate()
    {
        return dropMoneyRates[GetIndexDropMoneyRate()];
    }
    public static int GetCostDropMoneyRate()
    {
        if (GetIndexDropMoneyRate() + 1 < dropMoneyRateCosts.Length)
        {
            return dropMoneyRateCosts[GetIndexDropMoneyRate() + 1];
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// This is the total of all current upgrade levels, and DialogData picks its dialogue tier from
    /// it.
    /// </summary>
    public static int GetLevelUpCnt()
    {
        return GetIndexHp() + GetIndexSpeed() + GetIndexDamage() + GetIndexChargeTime() + GetIndexMoreArrowRate() + GetIndexPassNum() + GetIndexDropMoneyRate();
    }

    public static int GetAllLevelUpCnt()
    {
        return allLevelUpCnt;
    }
    public static void SetAllLevelUpCnt(int value)
    {
        allLevelUpCnt = value;
        PlayerPrefs.SetInt("allLevelUpCnt", allLevelUpCnt);
    }

    public static int GetMoneyCount()
    {
        return moneyCount;
    }
    /// <summary>
    /// animName is passed on to the money panel's SetMoney. Without a UIMgr instance the value is
    /// only stored and saved.
    /// </summary>
    public static void SetMoneyCount(int value, string animName = null)
    {
        moneyCount = value;
        PlayerPrefs.SetInt("moneyCount", moneyCount);
        if (UIMgr.instance)
        {
            UIMgr.instance.GetPanel<UIMoneyMgr>(panelType.money).SetMoney(animName);
        }
    }

    public static GameState GetGameState()
    {
        return gameState;
    }
    public static void SetGameState(GameState value)
    {
        gameState = value;
        // The enum is stored as an int, and InitData casts it back the same way.
        PlayerPrefs.SetInt("gameState", (int)gameState);
    }

    public static int GetNewGamePlusNum()
    {
        return newGamePlusNum;
    }
    public static void SetNewGamePlusNum(int value)
    {
        newGamePlusNum = value;
        PlayerPrefs.SetInt("newGamePlusNum", newGamePlusNum);
    }

    public static int GetAllPlayTime()
    {
        return allPlayTime;
    }
    public static void SetAllPlayTime(int value)
    {
        allPlayTime = value;
        PlayerPrefs.SetInt("allPlayTime", allPlayTime);
    }

    public static int GetKillEnemyCnt()
    {
        return killEnemyCnt;
    }
    public static void SetKillEnemyCnt(int value)
    {
        killEnemyCnt = value;
        PlayerPrefs.SetInt("killEnemyCnt", killEnemyCnt);
    }

    public static int GetDieCnt()
    {
        return dieCnt;
    }
    public static void SetDieCnt(int value)
    {
        dieCnt = value;
        PlayerPrefs.SetInt("dieCnt", dieCnt);
    }

    public static int GetAllGetMoneyCnt()
    {
        return allGetMoneyCnt;
    }
    public static void SetAllGetMoneyCnt(int value)
    {
        allGetMoneyCnt = value;
        PlayerPrefs.SetInt("allGetMoneyCnt", allGetMoneyCnt);
    }

    public static int GetAllSpendMoneyCnt()
    {
        return allSpendMoneyCnt;
    }
    public static void SetAllSpendMoneyCnt(int value)
    {
        allSpendMoneyCnt = value;
        PlayerPrefs.SetInt("allSpendMoneyCnt", allSpendMoneyCnt);
    }

    public static int GetAllArrowCnt()
    {
        return allArrowCnt;
    }
    public static void SetAllArrowCnt(int value)
    {
        allArrowCnt = value;
        PlayerPrefs.SetInt("allArrowCnt", allArrowCnt);
    }

    public static int GetAllDistance()
    {
        return allDistance;
    }
    public static void SetAllDistance(int value)
    {
        allDistance = value;
        PlayerPrefs.SetInt("allDistance", allDistance);
    }
}
