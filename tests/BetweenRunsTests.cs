using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameOverTests : GameTest
{
    [Fact]
    public void RestartBeginsANewRun()
    {
        Game.Start();
        Game.Wait(1f / 60);
        Game.UntilGameOver();
        Assert.Null(Game.Find("BtnGotoShop"));
        Game.Click("BtnRestart");
        Game.Wait(1f / 60);
        Assert.Null(Game.Find("PanelGameOver(Clone)"));
        Assert.NotNull(Game.Find("PanelBattle(Clone)"));
        Assert.Equal(new Vector3(20, 0, 0), Player.Instance.transform.position);
        Assert.NotNull(Game.Find("Player(Clone)/Model"));
        Assert.False(Player.Instance.isDie);
        Game.Wait(3);
        Assert.NotNull(Game.Find("Enemy"));
    }

    [Fact]
    public void GotoShopClearsTheFieldAndOpensTheLevelUpScreen()
    {
        Game.Start();
        Game.Wait(1f / 60);
        Data.SetMoneyCount(2);
        Bow.Shoot(500, 300, 400, 300, 2);
        Game.UntilGameOver();
        Assert.NotEmpty(Mgr.instance.allArrows);
        Game.Click("BtnGotoShop");
        Assert.Empty(Mgr.instance.allArrows);
        Assert.Null(Game.Find("Enemy"));
        Assert.Null(Game.Find("Arrow"));
        Assert.Null(Game.Find("PanelGameOver(Clone)"));
        Assert.NotNull(Game.Find("PanelLevelUp(Clone)/PanelButtons/BtnOpenDialog"));
        Game.Wait(1.1f);
        Assert.True(Game.Find("ImageMask").GetComponent<Image>().color.a <= 0);
    }
}

public class LevelUpTests : GameTest
{
    static void ReadDialog()
    {
        Game.Click("BtnOpenDialog");
        while (Game.Find("BtnOpenLevelUp") == null) Game.Click("BtnNextDialog");
    }

    [Fact]
    public void UpgradesAreBoughtWithSoulsAndActOnTheNextRun()
    {
        Game.Shop(5);
        ReadDialog();
        Game.Click("BtnOpenLevelUp");
        Assert.NotNull(Game.Find("ItemLevelUp(Clone)#7"));
        Assert.Null(Game.Find("ItemLevelUp(Clone)#8"));
        Assert.Equal("敏捷", Game.Text("Title#2"));
        Assert.Equal("1级", Game.Text("Level#2"));
        Assert.Equal("3", Game.Text("Cost#2"));
        Assert.False(Game.Find("LevelUpBtn#6").GetComponent<Button>().interactable);

        Game.Click("LevelUpBtn#2");
        Assert.Equal(2, Data.GetMoneyCount());
        Assert.Equal(3, Data.GetAllSpendMoneyCnt());
        Assert.Equal(1, Data.GetAllLevelUpCnt());
        Assert.Equal("2级", Game.Text("Level#2"));
        Assert.Equal("6", Game.Text("Cost#2"));
        Assert.False(Game.Find("LevelUpBtn#2").GetComponent<Button>().interactable);
        Assert.Equal("你治好了膝盖", Game.Text("PanelTip(Clone)/ItemTip"));
        Assert.Equal("2", Game.Text("TextMoney"));

        Data.SetIndexPassNum(3);
        Game.Click("BtnCloseLevelUp");
        Game.Click("BtnOpenLevelUp");
        Assert.Equal("MAX", Game.Text("LevelUpText#6"));
        Assert.Null(Game.Find("ItemLevelUp(Clone)#6/Cost"));
        Assert.False(Game.Find("LevelUpBtn#6").GetComponent<Button>().interactable);

        Game.Click("BtnLeave");
        Game.Wait(1f / 60);
        StandIn.Press(Game.Find("PanelLeft"), new Vector2(100, 100));
        StandIn.Move(new Vector2(200, 100));
        Game.Wait(1);
        Assert.Equal(31, Player.Instance.transform.position.x, 1);
    }

    [Fact]
    public void TheNpcTalksLineByLineThenOffersLevelUpAndLeave()
    {
        Game.Shop(1);
        Assert.Null(Game.Find("BtnOpenLevelUp"));
        Assert.Null(Game.Find("BtnLeave"));
        Game.Click("BtnOpenDialog");
        Assert.Equal(DialogData.dialogsBegin[0].dialog[0], Game.Text("TextDialog"));
        Game.Click("BtnNextDialog");
        Assert.Equal(DialogData.dialogsBegin[0].dialog[1], Game.Text("TextDialog"));
        Assert.Null(Game.Find("BtnLeave"));
        Game.Click("BtnNextDialog");
        Assert.Null(Game.Find("PanelDialog"));
        Assert.NotNull(Game.Find("BtnOpenLevelUp"));

        Game.Click("BtnLeave");
        Game.Wait(1f / 60);
        Assert.Null(Game.Find("PanelLevelUp(Clone)"));
        Assert.NotNull(Game.Find("PanelBattle(Clone)"));
        Assert.Equal(new Vector3(20, 0, 0), Player.Instance.transform.position);
    }

    [Fact]
    public void EndingOneShowsItsLineAndEndingTwoLeadsToEndingThree()
    {
        Game.Shop(1);
        Game.Click("BtnOpenDialog");
        Game.Click("BtnNextDialog");
        UIMgr.instance.Open(panelType.choose);
        UIMgr.instance.GetPanel<UIChooseMgr>(panelType.choose).ShowChooseDie();
        Assert.Equal("是否牺牲自己, 把希望带给箭之世界?", Game.Text("TextQuestion"));
        Game.Click("BtnYes");
        Assert.True(Mgr.instance.end1);
        Assert.Equal(DialogData.GetDialogsEnd1()[0], Game.Text("TextDialog"));
        Assert.NotNull(Game.Find("PanelMask(Clone)"));
        Assert.Null(Game.Find("PanelChoose(Clone)"));

        Game.Click("BtnNextDialog");
        UIMgr.instance.Open(panelType.choose);
        UIMgr.instance.GetPanel<UIChooseMgr>(panelType.choose).ShowChooseDie();
        Game.Click("BtnNo");
        Assert.True(Mgr.instance.end2);
        Game.Click("BtnLeave");
        Game.Wait(1f / 60);
        Game.UntilGameOver();
        Game.Click("BtnGotoShop");
        Game.Click("BtnOpenDialog");
        foreach (string line in DialogData.GetDialogsEnd2())
        {
            Assert.Equal(line, Game.Text("TextDialog"));
            Assert.False(Mgr.instance.end3);
            Game.Click("BtnNextDialog");
        }
        Assert.True(Mgr.instance.end3);

        Game.Click("BtnLeave");
        Game.Wait(1f / 60);
        Game.UntilGameOver();
        Game.Click("BtnGotoShop");
        Assert.Null(Game.Find("Npc"));
        Assert.Null(Game.Find("BtnOpenDialog"));
        Assert.NotNull(Game.Find("BtnLeave"));
        Assert.NotNull(Game.Find("BtnNewGamePlus"));
    }

    [Fact]
    public void NewGamePlusAsksThenRaisesTheCountAndResetsUpgrades()
    {
        Game.Start();
        Game.Wait(1f / 60);
        Mgr.instance.SetEnd3();
        Data.SetMoneyCount(1);
        Data.SetIndexHp(3);
        Game.UntilGameOver();
        Game.Click("BtnGotoShop");

        Game.Click("BtnNewGamePlus");
        Assert.Equal("是否开始2周目(多周目魂的掉率为100%)", Game.Text("TextQuestion"));
        Game.Click("BtnNo");
        Assert.Equal(0, Data.GetNewGamePlusNum());
        Assert.Equal(3, Data.GetIndexHp());
        Assert.True(Mgr.instance.end3);

        Game.Click("BtnNewGamePlus");
        Game.Click("BtnYes");
        Assert.Equal(1, Data.GetNewGamePlusNum());
        Assert.False(Mgr.instance.end3);
        Assert.Equal(0, Data.GetIndexHp());
        Assert.Equal(1f, Data.GetCurDropMoneyRate());
    }
}

public class MenuTests : GameTest
{
    [Fact]
    public void TheMenuSnapsVolumesBackLeadsToStatisticsAndCloses()
    {
        Game.Start();
        Game.Wait(1f / 60);
        Game.Click("BtnMenu");
        var slider = Game.Find("SliderMusicVolume").GetComponent<Slider>();
        StandIn.Press(slider.gameObject, new Vector2(100, 100));
        slider.value = 0.6f;
        StandIn.Release();
        Assert.Equal(0, slider.value);
        Assert.Equal("箭之世界没有传声媒介", Game.Text("ItemTip"));

        Game.Click("PanelMenu(Clone)/BtnClose");
        Assert.Null(Game.Find("PanelMenu(Clone)"));
        Game.Click("BtnMenu");
        Game.Click("BtnStatistics");
        Assert.Null(Game.Find("PanelMenu(Clone)"));
        Assert.NotNull(Game.Find("PanelStatistics(Clone)"));
        Game.Click("PanelStatistics(Clone)/BtnClose");
        Assert.Null(Game.Find("PanelStatistics(Clone)"));
    }

    [Fact]
    public void StatisticsShowLiveRowsAndDeleteWipesAfterAsking()
    {
        Game.Start();
        Game.Wait(3.1f);
        Game.Click("BtnMenu");
        Game.Click("BtnStatistics");
        Game.Wait(1f / 60);
        Assert.NotNull(Game.Find("ItemStatistics(Clone)#8"));
        Assert.Null(Game.Find("ItemStatistics(Clone)#9"));
        Assert.Equal("总时长:", Game.Text("TextTitle#1"));
        Assert.Equal("00:00:03", Game.Text("TextNum#1"));
        Assert.Equal("行走里程:", Game.Text("TextTitle#8"));
        Game.Wait(2);
        Assert.Equal("00:00:05", Game.Text("TextNum#1"));

        Game.Click("BtnDelete");
        Assert.Equal("抹去你在箭之世界的一切痕迹, 确认删档?", Game.Text("TextQuestion"));
        Game.Click("BtnNo");
        Assert.Equal(5, Data.GetAllPlayTime());

        Game.Click("BtnDelete");
        Game.Click("BtnYes");
        Assert.Equal(0, Data.GetAllPlayTime());
        Game.Wait(1f / 60);
        Assert.Null(Game.Find("PanelStatistics(Clone)"));
        Assert.NotNull(Game.Find("PanelBattle(Clone)"));
    }
}

public class SaveTests : GameTest
{
    static void SetAll(int v)
    {
        Data.SetIndexHp(v); Data.SetIndexSpeed(v); Data.SetIndexDamage(v); Data.SetIndexChargeTime(v);
        Data.SetIndexMoreArrowRate(v); Data.SetIndexPassNum(v); Data.SetIndexDropMoneyRate(v);
        Data.SetMoneyCount(v + 10); Data.SetNewGamePlusNum(v + 11); Data.SetGameState((GameState)v);
        Data.SetAllPlayTime(v + 12); Data.SetKillEnemyCnt(v + 13); Data.SetDieCnt(v + 14); Data.SetAllGetMoneyCnt(v + 15);
        Data.SetAllSpendMoneyCnt(v + 16); Data.SetAllLevelUpCnt(v + 17); Data.SetAllArrowCnt(v + 18); Data.SetAllDistance(v + 19);
    }

    [Fact]
    public void EverythingDataKeepsComesBackAfterARestart()
    {
        Game.Start();
        Game.Wait(1f / 60);
        SetAll(3);
        PlayerPrefs.Save();
        SetAll(1);
        Program.Run(new System.IO.StringReader("wait 0.5"), System.IO.TextWriter.Null);
        Assert.Equal(new[] { 3, 3, 3, 3, 3, 3, 3 }, new[] { Data.GetIndexHp(), Data.GetIndexSpeed(), Data.GetIndexDamage(),
            Data.GetIndexChargeTime(), Data.GetIndexMoreArrowRate(), Data.GetIndexPassNum(), Data.GetIndexDropMoneyRate() });
        Assert.Equal(new[] { 13, 14, 3, 15, 16, 17, 18, 19, 20, 21, 22 }, new[] { Data.GetMoneyCount(), Data.GetNewGamePlusNum(),
            (int)Data.GetGameState(), Data.GetAllPlayTime(), Data.GetKillEnemyCnt(), Data.GetDieCnt(), Data.GetAllGetMoneyCnt(),
            Data.GetAllSpendMoneyCnt(), Data.GetAllLevelUpCnt(), Data.GetAllArrowCnt(), Data.GetAllDistance() });
    }

    [Fact]
    public void PlayTimeGrowsASecondEachSecond()
    {
        Game.Start();
        Game.Wait(600);
        Assert.InRange(Data.GetAllPlayTime(), 599, 600);
    }
}
