/*
 * These tests check the game's rules straight from its data and UI classes: upgrade costs and
 * level caps, which dialog lines the weighted picker returns at each stage of upgrades bought, how
 * the choose panel runs its callbacks, and how play time is formatted. Each test except the last
 * starts a fresh seeded game first.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : GameTest
{
    [Fact]
    public void EachUpgradeCostsItsNextCellUntilMax()
    {
        Game.Start();
        Assert.Equal(new[] { 3, 3, 4, 3, 5, 8, 3 }, Data.levelUpDatas.Select(d => d.getCost()).ToArray());
        foreach (LevelUpData data in Data.levelUpDatas)
        {
            // levels counts the starting level plus one per purchase until getCost returns -1; an
            // upgrade with five purchases ends at 6.
            int levels = 1;
            for (; data.getCost() != -1; levels++) data.setLevel(data.getLevel() + 1);
            Assert.Equal(data.id == 6 ? 4 : data.id == 3 || data.id == 5 ? 5 : 6, levels);
        }
        Assert.Equal(10, Data.GetCurHp());
        Assert.Equal(1f, Data.GetCurDropMoneyRate());
    }

    [Fact]
    public void DialogStageFollowsTheUpgradesBoughtAndLinesFollowTheWeights()
    {
        Game.Start();
        Assert.Same(DialogData.dialogsBegin[0].dialog, DialogData.GetDialogByWeight());
        // Each count of bought upgrades is spread over hp (up to 5), then speed (up to 5), then
        // damage. For example, 13 gives hp 5, speed 5 and damage 3.
        var stages = new[] { (1, DialogData.dialogs1), (6, DialogData.dialogs1), (7, DialogData.dialogs2), (13, DialogData.dialogs3) };
        foreach (var (count, dialogs) in stages)
        {
            // Resetting first keeps the previous stage's levels from adding to this one.
            Data.ResetLevelUpData();
            Data.SetIndexHp(System.Math.Min(count, 5));
            Data.SetIndexSpeed(System.Math.Clamp(count - 5, 0, 5));
            Data.SetIndexDamage(System.Math.Max(count - 10, 0));
            var picked = Enumerable.Range(0, 100).Select(_ => DialogData.GetDialogByWeight()).ToArray();
            Assert.All(picked, d => Assert.Contains(dialogs, w => w.dialog == d));
        }

        Data.ResetLevelUpData();
        Data.SetIndexHp(1);
        // The seed that Game.Start sets makes these 1200 draws repeatable. The ranges check that
        // the first line comes up about ten times as often as each of the other two.
        var counts = Enumerable.Range(0, 1200).Select(_ => DialogData.GetDialogByWeight())
            .GroupBy(d => d).ToDictionary(g => g.Key, g => g.Count());
        Assert.InRange(counts[DialogData.dialogs1[0].dialog], 900, 1100);
        Assert.InRange(counts[DialogData.dialogs1[1].dialog], 50, 150);
        Assert.InRange(counts[DialogData.dialogs1[2].dialog], 50, 150);
    }

    [Fact]
    public void TheChoosePanelRunsOnlyTheChosenCallbackAndCloses()
    {
        Game.Start();
        Game.Wait(1f / 60);
        int yes = 0, no = 0;
        UIMgr.instance.ShowChoose("first?", () => yes += 100, () => no += 100);
        // A second question replaces the first, so clicking yes runs only the second question's
        // yes callback, adding 1 and not 100.
        UIMgr.instance.ShowChoose("second?", () => yes++, () => no++);
        Assert.Equal("second?", Game.Text("TextQuestion"));
        Game.Click("BtnYes");
        Assert.Equal((1, 0), (yes, no));
        Assert.Null(Game.Find("PanelChoose(Clone)"));

        UIMgr.instance.ShowChoose("third?", () => yes++, () => no++);
        Game.Click("BtnNo");
        Assert.Equal((1, 1), (yes, no));
        Assert.Null(Game.Find("PanelChoose(Clone)"));

        // With no callbacks given, yes still has to close the panel.
        UIMgr.instance.ShowChoose("fourth?");
        Game.Click("BtnYes");
        Assert.Null(Game.Find("PanelChoose(Clone)"));
    }

    [Fact]
    public void PlayTimeReadsAsHoursMinutesSeconds()
    {
        var item = new GameObject("Item").AddComponent<UIStatisticsItem>();
        Assert.Equal("00:00:00", item.GetTimeText(0));
        Assert.Equal("00:00:59", item.GetTimeText(59));
        Assert.Equal("01:01:01", item.GetTimeText(3661));
        // Hours neither wrap at 24 nor stop at two digits.
        Assert.Equal("100:00:00", item.GetTimeText(360000));
    }
}
