using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a fresh game as the host does and plays it through the stand-in's input.</summary>
static class Game
{
    public static void Start(int seed = 1)
    {
        File.Delete("PlayerPrefs.txt");
        UnityEngine.Random.InitState(seed);
        StandIn.Restart();
        new GameObject("GameStart").AddComponent<GameStart>();
    }

    public static void Wait(float seconds)
    {
        for (int i = (int)System.Math.Round(seconds * 60); i > 0; i--) StandIn.Frame(1f / 60);
    }

    public static GameObject Find(string name) => StandIn.Find(name);

    public static void Click(string name) => StandIn.Click(Find(name) ?? throw new Xunit.Sdk.XunitException("no active " + name));

    public static string Text(string name) => Find(name).GetComponent<UnityEngine.UI.Text>().text;
}
