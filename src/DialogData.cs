/*
 * Stores weighted dialogue sets keyed by diaType and picks one line group at random.
 * GetDialogByWeight chooses the set from the total upgrade level given by Data.GetLevelUpCnt. It
 * then builds running totals of the weights and returns the first entry whose total is greater
 * than a random draw. The ending dialogues each hold a single entry, which is returned directly.
 */
using System;
using System.Collections.Generic;
/// <summary>
/// 带权重的随机对话声明
/// </summary>
public class dialogWeight
{
    /// <summary>
    /// Relative chance within its set. An entry with weight 0 adds nothing to the running total, so
    /// an earlier entry always matches first and it is never picked.
    /// </summary>
    public int weight;
    /// <summary>
    /// The lines are shown as one sequence.
    /// </summary>
    public string[] dialog;
    public dialogWeight(int w, string[] d)
    {
        weight = w;
        dialog = d;
    }
}

/// <summary>
/// 游戏剧情文案数据
/// </summary>
public static class DialogData
{
    public static dialogWeight[] dialogsBegin = new dialogWeight[]
    {
        new dialogWeight(100, new string[]
        {
            "箭始已去, 所望之处, 处处是箭, 却又非箭",
            "来自遥远世界的箭之意志啊, 您会拯救这个世界吗"
        }),
    };

    public static dialogWeight[] dialogs1 = new dialogWeight[]
    {
        new dialogWeight(100, new string[]
        {
            "来自遥远世界的箭之意志啊, 您会拯救这个世界吗"
        }),
        new dialogWeight(10, new string[]
        {
            "曾经, 箭之始创造了这个世界",
            "如今, 他已弃我们而去",
        }),
        new dialogWeight(10, new string[]
        {
            "咳咳",
        }),
    };

    public static dialogWeight[] dialogs2 = new dialogWeight[]
    {
        new dialogWeight(100, new string[]
        {
            "您会拯救这个世界吗"
        }),
        new dialogWeight(10, new string[]
        {
            "咳咳",
        }),
        new dialogWeight(20, new string[]
        {
            "您回来了",
        }),
        new dialogWeight(5, new string[]
        {
            "...",
        }),
        new dialogWeight(5, new string[]
        {
            "其实",
            "是我们背叛了箭之始",
            "是我们太自大了",
        }),
        new dialogWeight(5, new string[]
        {
            "猫?",
            "那是什么呀?",
        }),
    };

    public static dialogWeight[] dialogs3 = new dialogWeight[]
    {
        new dialogWeight(100, new string[]
        {
            "今天, 也要加油哦"
        }),
        new dialogWeight(10, new string[]
        {
            "ZZZZZZZ...",
            "ZZZZ...",
            "哦! 额, 抱歉"
        }),
        new dialogWeight(10, new string[]
        {
            "虽然...",
            "你并非来自这个世界",
        }),
        new dialogWeight(10, new string[]
        {
            "你能带我去看看外面的世界吗?",
        }),
        new dialogWeight(5, new string[]
        {
            "哼!",
            "不开心",
        }),
        new dialogWeight(5, new string[]
        {
            "喵~",
        }),
        new dialogWeight(10, new string[]
        {
            "咳咳",
            "可能是感冒了"
        }),
    };

    public static dialogWeight[] dialogsEnd1 = new dialogWeight[]
    {
         new dialogWeight(100, new string[]
         {
             "我不希望你牺牲自己, 我想和你一起, 去看外面的世界..."
         }),
    };
    public static dialogWeight[] dialogsEnd2 = new dialogWeight[]
    {
         new dialogWeight(100, new string[]
         {
             "咳咳",
             "我可能...",
             "咳咳",
             "尽管知道这不可能, 但是...",
             "你...能抱抱我吗...",
             "谢谢你..."
         }),
    };


    /// <summary>
    /// Every diaType that the lookups below use must have an entry here, or the dictionary indexer
    /// throws.
    /// </summary>
    public static Dictionary<diaType, dialogWeight[]> allDialogs = new Dictionary<diaType, dialogWeight[]>()
    {
        { diaType.begin, dialogsBegin },
        { diaType.dia1, dialogs1 },
        { diaType.dia2, dialogs2 },
        { diaType.dia3, dialogs3 },
        { diaType.end1, dialogsEnd1 },
        { diaType.end2, dialogsEnd2 },
    };



    /// <summary>
    /// Thresholds on total upgrade level: 0 gives begin, 1 to 6 give dia1, 7 to 12 give dia2, and
    /// 13 or more give dia3.
    /// </summary>
    private const int level0 = 1;
    private const int level1 = 7;
    private const int level2 = 13;

    /// <summary>
    /// 根据升级计数决定本场景闲杂对话
    /// </summary>
    private static dialogWeight[] GetDialogsByLevel()
    {
        diaType type;
        int levelCnt = Data.GetLevelUpCnt();
        if (levelCnt < level0)
        {
            type = diaType.begin;
        }
        else if (levelCnt < level1)
        {
            type = diaType.dia1;
        }
        else if (levelCnt < level2)
        {
            type = diaType.dia2;
        }
        else
        {
            type = diaType.dia3;
        }
        return allDialogs[type];
    }

    /// <summary>
    /// 根据权重随机一个文本
    /// </summary>
    public static string[] GetDialogByWeight()
    {
        var dialogs = GetDialogsByLevel();
        // weights becomes running totals; for dialogs2 these are 100, 110, 130, 135, 140, 145.
        int[] weights = new int[dialogs.Length];
        for (int i = 0; i < dialogs.Length; i++)
        {
            int weight = dialogs[i].weight;
            if (i == 0)
            {
                weights[i] = weight;
            }
            else
            {
                weights[i] = weights[i - 1] + weight;
            }
        }

        int maxWeight = weights[weights.Length - 1];
        // Random.Range with ints excludes the upper bound, so the draw runs from 0 to maxWeight -
        // 1. For example, a draw of 105 first falls under the total 110, which picks entry 1.
        int random = UnityEngine.Random.Range(0, maxWeight);
        for (int i = 0; i < weights.Length; i++)
        {
            if (weights[i] > random)
            {
                return dialogs[i].dialog;
            }
        }
        // Reached when every weight is 0: Range(0, 0) returns 0, no total exceeds it, and the
        // first entry is used.
        return dialogs[0].dialog;
    }



    /// <summary>
    /// The ending sets each have one entry, so no weighted draw is needed.
    /// </summary>
    public static string[] GetDialogsEnd1()
    {
        return allDialogs[diaType.end1][0].dialog;
    }
    public static string[] GetDialogsEnd2()
    {
        return allDialogs[diaType.end2][0].dialog;
    }
}
