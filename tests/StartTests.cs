/*
 * Starting a game replaces the start object and its camera with the scene's own, opens the three
 * canvases' panels, places the hero and sends enemies toward it.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartOpensPanelsLoadsTheSceneAndSendsEnemies()
    {
        Game.Start();
        GameObject firstCamera = Game.Find("Main Camera");
        Game.Wait(1f / 60);
        Assert.NotNull(Game.Find("Canvas0/PanelBattle(Clone)"));
        Assert.NotNull(Game.Find("Canvas1/PanelMoney(Clone)"));
        Assert.NotNull(Game.Find("Canvas2/PanelTip(Clone)"));
        Assert.Null(Game.Find("GameStart"));
        // A destroyed Unity object only compares equal to null through Unity's == overload, so
        // Assert.Null would not catch it.
        Assert.True(firstCamera == null);
        Assert.NotNull(Camera.main);

        Game.Wait(1);
        Assert.Equal(new Vector3(20, 0, 0), Player.Instance.transform.position);
        Assert.NotNull(Player.Instance.shooter);
        Enemy enemy = Game.Find("Enemy").GetComponent<Enemy>();
        float before = Vector3.Distance(enemy.transform.position, Player.Instance.transform.position);
        Game.Wait(0.5f);
        Assert.True(Vector3.Distance(enemy.transform.position, Player.Instance.transform.position) < before);
    }
}
