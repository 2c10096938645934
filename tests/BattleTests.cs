using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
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
