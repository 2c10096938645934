using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : GameTest
{
    [Fact]
    public void LeftJoystickMovesFacesCountsDistanceAndSlowsWhileDrawing()
    {
        Game.Start();
        Game.Wait(0.1f);
        Transform hero = Player.Instance.transform;
        StandIn.Press(Game.Find("PanelLeft"), new Vector2(300, 100));
        Assert.NotNull(Game.Find("JoyLeft"));
        StandIn.Move(new Vector2(200, 100));
        Game.Wait(1);
        Assert.Equal(10, hero.position.x, 1);
        Assert.Equal(180, hero.eulerAngles.y, 1);
        Assert.Equal(2, Data.GetAllDistance());

        StandIn.Press(Game.Find("PanelRight"), new Vector2(500, 300));
        Game.Wait(1);
        Assert.Equal(8, hero.position.x, 1);
        StandIn.Release();

        StandIn.Press(Game.Find("PanelLeft"), new Vector2(100, 100));
        StandIn.Move(new Vector2(200, 100));
        Game.Wait(0.5f);
        Assert.Equal(0, hero.eulerAngles.y, 1);
        StandIn.Release();
        float x = hero.position.x;
        Game.Wait(0.5f);
        Assert.Equal(x, hero.position.x);
        Assert.Null(Game.Find("JoyLeft"));
    }

    [Fact]
    public void RightJoystickDrawsZoomsAndLoosesOnlyPastHalfPower()
    {
        Game.Start();
        Game.Wait(0.1f);
        Bow.Shoot(500, 300, 400, 300, 0.5f);
        Assert.Empty(Mgr.instance.allArrows);

        Camera camera = Camera.main;
        float size = camera.orthographicSize;
        StandIn.Press(Game.Find("PanelRight"), new Vector2(500, 300));
        StandIn.Move(new Vector2(400, 300));
        Game.Wait(2);
        Assert.True(camera.orthographicSize > size + 5);
        var battle = UIMgr.instance.GetPanel<UIBattleMgr>(panelType.battle);
        Assert.Equal(0, battle.ArrowUp.localRotation.eulerAngles.z, 1);
        Vector3 bow = Player.Instance.shooter.transform.position;
        StandIn.Release();

        Assert.NotEmpty(Mgr.instance.allArrows);
        Assert.Equal(Mgr.instance.allArrows.Count, Data.GetAllArrowCnt());
        Assert.All(Mgr.instance.allArrows, a => Assert.Equal(bow, a.transform.position));
        Game.Wait(0.5f);
        Assert.True(Player.Instance.transform.position.x < 17);
    }

    [Fact]
    public void ArrowCountFollowsTheWeightsAndSpreadsFiveDegreesApart()
    {
        Game.Start();
        Data.SetIndexMoreArrowRate(4);
        Data.SetIndexChargeTime(5);
        Data.SetIndexHp(5);
        Game.Wait(0.1f);
        var seen = new bool[5];
        for (int shot = 0; shot < 30; shot++)
        {
            int before = Mgr.instance.allArrows.Count;
            Bow.Shoot(500, 300, 450, 250, 0.3f);
            float bow = Player.Instance.shooter.transform.Cast<Transform>().First().rotation.eulerAngles.z;
            var offsets = Mgr.instance.allArrows.Skip(before)
                .Select(a => System.MathF.Round(((a.transform.eulerAngles.z - bow) % 360 + 540) % 360 - 180, 1)).OrderBy(o => o).ToArray();
            seen[offsets.Length] = true;
            float[] expected = offsets.Length switch
            {
                1 => new[] { 0f },
                2 => new[] { -2.5f, 2.5f },
                3 => new[] { -5f, 0f, 5f },
                _ => new[] { -7.5f, -2.5f, 2.5f, 7.5f },
            };
            Assert.Equal(expected, offsets);
            Game.Wait(0.1f);
        }
        Assert.True(seen[1] && seen[2] && seen[3] && seen[4]);
    }
}

public class ArrowTests : GameTest
{
    [Fact]
    public void ArrowsFallSlowDownAndStickInABackground()
    {
        Game.Start();
        Game.Wait(0.1f);
        Bow.Shoot(500, 300, 400, 300, 2);
        Transform arrow = Mgr.instance.allArrows[0].transform;
        Vector3 p0 = arrow.position;
        Game.Wait(0.2f);
        Vector3 p1 = arrow.position;
        Game.Wait(0.2f);
        Vector3 p2 = arrow.position;
        Assert.True(p2.x - p1.x < p1.x - p0.x);
        Assert.True(p2.y < p1.y && p1.y < p0.y);

        var wall = new GameObject("Wall") { tag = "Bg" };
        wall.transform.position = new Vector3(p2.x + 5, p2.y, 0);
        wall.AddComponent<Collider2D>().size = new Vector2(1, 40);
        Game.Wait(0.5f);
        Assert.Same(wall.transform, arrow.parent);
        Vector3 stuck = arrow.position;
        wall.transform.position += new Vector3(0, 3, 0);
        Game.Wait(0.5f);
        Assert.Equal(stuck.y + 3, arrow.position.y, 3);
    }

    [Fact]
    public void AnArrowHurtsPushesAndSticksInAnEnemy()
    {
        Game.Start();
        Game.Wait(1f / 60);
        Transform hero = Player.Instance.transform;
        GameObject enemy = null;
        Game.Until(() => (enemy = Game.Find("Enemy")) != null && Mathf.Abs(enemy.transform.position.x - hero.position.x) <= 14);
        float side = Mathf.Abs(enemy.transform.position.x - hero.position.x) / (enemy.transform.position.x - hero.position.x);
        Bow.Shoot(500, 300, 500 - 100 * side, 300, 1.5f);
        float gap = Mathf.Abs(enemy.transform.position.x - hero.position.x);
        Game.Wait(0.25f);
        Assert.Same(enemy.transform, Mgr.instance.allArrows[0].transform.parent);
        Assert.True(Mathf.Abs(enemy.transform.position.x - hero.position.x) > gap);
    }

    [Fact]
    public void AnArrowFliesThroughAsManyEnemiesAsItHasPierces()
    {
        Game.Start();
        Game.Wait(0.1f);
        Enemy first = Bow.Target(26), second = Bow.Target(30);
        Bow.Shoot(500, 300, 400, 300, 2);
        Game.Wait(0.5f);
        Assert.Same(first.transform, Mgr.instance.allArrows[0].transform.parent);

        Data.SetIndexPassNum(1);
        Bow.Shoot(500, 300, 400, 300, 2);
        Game.Wait(0.5f);
        Assert.Same(second.transform, Mgr.instance.allArrows[1].transform.parent);
    }

    [Fact]
    public void ThePoolHandsBackWhatWasRecycledOnceAndNeverTwice()
    {
        Game.Start();
        Arrow arrow = Pool.Instance.GetGo<Arrow>("Arrow", Vector3.zero, Quaternion.identity);
        Pool.Instance.Recycle(arrow);
        Pool.Instance.Recycle(arrow.transform);
        Assert.False(arrow.gameObject.activeSelf);
        Assert.Same(Pool.Instance.transform, arrow.transform.parent);

        Arrow again = Pool.Instance.GetGo<Arrow>("Arrow", Vector3.right, Quaternion.identity);
        Arrow other = Pool.Instance.GetGo<Arrow>("Arrow", Vector3.right, Quaternion.identity);
        Assert.Same(arrow, again);
        Assert.True(again.gameObject.activeInHierarchy);
        Assert.NotSame(again, other);
        Assert.Equal("Arrow", other.name);
    }
}

public class EnemyTests : GameTest
{
    [Fact]
    public void EnemiesWalkUpStopAndSwingASwordThatHurtsAndPushes()
    {
        Game.Start();
        Game.Wait(1f / 60);
        Transform hero = Player.Instance.transform;
        GameObject sword = null;
        Game.Until(() => (sword = Game.Find("Sword")) != null);
        Enemy enemy = sword.transform.parent.GetComponent<Enemy>();
        float gap = Mathf.Abs(enemy.transform.position.x - hero.position.x);
        Assert.InRange(gap, 3, 5);
        Game.Wait(0.5f);
        Assert.True(Mathf.Abs(enemy.transform.position.x - hero.position.x) > gap + 2);
        Assert.Null(Game.Find("Sword"));
        Assert.Equal(0, Data.GetDieCnt());
    }

    [Fact]
    public void TheHeroDiesAndTheGameEnds()
    {
        Game.Start();
        Game.Wait(1f / 60);
        Game.Until(() => Data.GetDieCnt() > 0);
        Assert.Null(Game.Find("PanelGameOver(Clone)"));
        Game.Wait(1);
        Assert.NotNull(Game.Find("PanelGameOver(Clone)/BtnRestart"));
        Assert.Null(Game.Find("PanelGameOver(Clone)/BtnGotoShop"));
        Assert.Null(Game.Find("Player(Clone)/Model"));
        Assert.NotNull(Game.Find("PanelMask(Clone)"));
        Assert.NotNull(Game.Find("Enemy"));
        Game.Wait(2.5f);
        Assert.Null(Game.Find("Enemy"));
        Assert.Null(Game.Find("EnemyBig"));
    }

    [Fact]
    public void AnEnemyDiesIsCountedAndDropsSouls()
    {
        Game.Start();
        Data.SetIndexDropMoneyRate(5);
        Game.Wait(0.1f);
        Assert.Null(Game.Find("PanelMoney(Clone)/PanelMoney"));
        Enemy enemy = Bow.Target(26);
        while (Data.GetKillEnemyCnt() == 0)
        {
            Bow.Shoot(500, 300, 400, 300, 2);
            Game.Wait(0.3f);
        }
        Assert.Equal(1, Data.GetMoneyCount());
        Assert.Equal(1, Data.GetAllGetMoneyCnt());
        Assert.Equal("1", Game.Text("PanelMoney(Clone)/PanelMoney/TextMoney"));
        Game.Wait(1);
        Assert.False(enemy.gameObject.activeSelf);
    }
}

public class SceneryTests : GameTest
{
    [Fact]
    public void TipsPopUpAndGoBackToThePool()
    {
        Game.Start();
        Game.Wait(0.1f);
        Game.Click("BtnMenu");
        StandIn.Press(Game.Find("SliderMusicVolume"), new Vector2(100, 100));
        StandIn.Release();
        GameObject tip = Game.Find("PanelTip(Clone)/ItemTip");
        Assert.Equal("箭之世界没有传声媒介", tip.GetComponent<UnityEngine.UI.Text>().text);
        Game.Wait(1.1f);
        Assert.False(tip.activeSelf);
        Assert.Same(Pool.Instance.transform, tip.transform.parent);

        StandIn.Press(Game.Find("SliderEffectVolume"), new Vector2(100, 100));
        StandIn.Release();
        Assert.Same(tip, Game.Find("PanelTip(Clone)/ItemTip"));
        Game.Wait(1.1f);
        Assert.False(tip.activeSelf);
        Assert.Single(tip.GetComponent<Animator>().runtimeAnimatorController.animationClips.Single(c => c.name == "Tip").events);
    }

    [Fact]
    public void TheBackgroundFollowsTheHero()
    {
        Game.Start();
        Game.Wait(0.1f);
        var bg = new GameObject("Bg").AddComponent<BgMove>();
        bg.moveSpeed = 0.5f;
        StandIn.Press(Game.Find("PanelLeft"), new Vector2(100, 100));
        StandIn.Move(new Vector2(200, 100));
        Game.Wait(1);
        Assert.InRange(bg.transform.position.x, 14.8f, 15.1f);
    }
}
