using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Fails a test whose game printed an error, as a message that throws does.</summary>
public abstract class GameTest : System.IDisposable
{
    public void Dispose() => Assert.Equal("", Game.errors.ToString());
}

/// <summary>Starts a fresh game as the host does and plays it through the stand-in's input.</summary>
static class Game
{
    public static StringWriter errors = new StringWriter();

    public static void Start(int seed = 1)
    {
        System.Console.SetError(errors = new StringWriter());
        File.Delete("PlayerPrefs.txt");
        UnityEngine.Random.InitState(seed);
        StandIn.Restart();
        new GameObject("GameStart").AddComponent<GameStart>();
    }

    public static void Wait(float seconds)
    {
        for (int i = (int)System.Math.Round(seconds * 60); i > 0; i--) StandIn.Frame(1f / 60);
    }

    /// <summary>Runs frames until the condition holds.</summary>
    public static void Until(System.Func<bool> condition)
    {
        while (!condition()) Wait(1f / 60);
    }

    /// <summary>Stands still until the enemies have killed the hero and the game-over panel is up.</summary>
    public static void UntilGameOver() => Until(() => Find("PanelGameOver(Clone)") != null);

    /// <summary>A new game whose save holds the given souls, played to game over and on to the shop.</summary>
    public static void Shop(int souls)
    {
        Start();
        Wait(1f / 60);
        Data.SetAllGetMoneyCnt(souls);
        Data.SetMoneyCount(souls);
        UntilGameOver();
        Click("BtnGotoShop");
    }

    public static GameObject Find(string name) => StandIn.Find(name);

    public static void Click(string name) => StandIn.Click(Find(name) ?? throw new Xunit.Sdk.XunitException("no active " + name));

    public static string Text(string name) => Find(name).GetComponent<UnityEngine.UI.Text>().text;
}

static class Bow
{
    /// <summary>Draws with the right joystick, dragging from (x0, y0) to (x1, y1), holds, and lets go.</summary>
    public static void Shoot(float x0, float y0, float x1, float y1, float hold)
    {
        StandIn.Press(Game.Find("PanelRight"), new Vector2(x0, y0));
        StandIn.Move(new Vector2(x1, y1));
        Game.Wait(hold);
        StandIn.Release();
    }

    /// <summary>An enemy from the pool, as EnemyBornMgr makes one, standing still where it is put.</summary>
    public static Enemy Target(float x)
    {
        var enemy = Pool.Instance.GetGo<Enemy>("Enemy", new Vector3(x, 0, 0), Quaternion.identity);
        enemy.Init(1);
        return enemy;
    }
}
