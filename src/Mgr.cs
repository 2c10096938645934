/*
 * Sets itself as the static instance, persists across scene loads, and sets everything up in
 * Awake: game data, pool prefabs, UI, then the first round. isGameOver is read by EnemyBornMgr to
 * stop spawning. Enemy recycling is forwarded to EnemyBornMgr, and three ending flags are kept
 * here until a new game plus clears them.
 */
using System.Collections.Generic;
using UnityEngine;

public class Mgr : MonoBehaviour
{
    public static Mgr instance;

    public List<Arrow> allArrows = new List<Arrow>();

    private EnemyBornMgr enemyBornMgr;

    public bool end1, end2, end3;
    
    private int newGamePlusNum;

    public bool isGameOver = false;

    private void Awake()
    {
        instance = this;

        Data.InitData();
        Data.Cheat();

        // The pool keys these by prefab name, and those names are what GetGo callers pass, such as
        // "Enemy".
        Pool.Instance.Add("Prefabs/Enemy");
        Pool.Instance.Add("Prefabs/EnemyBig");
        Pool.Instance.Add("Prefabs/Arrow");
        Pool.Instance.Add("Prefabs/UI/ItemTip");

        UIMgr uiMgr = GetComponent<UIMgr>();
        uiMgr.Init();

        enemyBornMgr = this.GetComponent<EnemyBornMgr>();

        DontDestroyOnLoad(this.gameObject);

        GameReStart();
    }

    public void GameReStart()
    {
        isGameOver = false;
        
        // The first access to Player.Instance creates and initializes the player.
        Player.Instance.ReSet();
        UIMgr.instance.ReSetPanels();
        enemyBornMgr.ReStartBornEnemy();
    }

    public void RecycleAllEnemys()
    {
        enemyBornMgr.RecycleAllEnemys();
    }

    public void RecycleEnemy(Enemy enemy)
    {
        enemyBornMgr.RecycleEnemy(enemy);
    }

    public void GameOver()
    {
        isGameOver = true;

        // Enemies are recycled only when the mask's close animation calls back.
        UIMgr.instance.GetPanel<UIMaskMgr>(panelType.mask).EyeClose(() => { RecycleAllEnemys(); });
        UIMgr.instance.Open(panelType.gameover);
    }

    public void SetEnd1()
    {
        end1 = true;

        UIMgr.instance.GetPanel<UILevelUpMgr>(panelType.levelup).OpenDialogEnd1();
        UIMgr.instance.Open(panelType.mask);
    }

    public void SetEnd2()
    {
        end2 = true;
    }

    public void SetEnd3()
    {
        end3 = true;
    }

    public int GetNewGamePlusNum()
    {
        return newGamePlusNum;
    }

    public void StartNewGamePlus()
    {
        ResetEnds();

        Data.SetNewGamePlusNum(Data.GetNewGamePlusNum() + 1);
        Data.ResetLevelUpData();
    }

    void ResetEnds()
    {
        end1 = false;
        end2 = false;
        end3 = false;
    }
    /// <summary>
    /// Signed angle in degrees from v1 to v2 around axis n. For v1 right, v2 up and n forward, the
    /// cross dotted with n is 1 and the dot is 0, so the result is 90.
    /// </summary>
    public static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n)
    {
        return Mathf.Atan2(Vector3.Dot(n, Vector3.Cross(v1, v2)), Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
    }

    public void RecycleAllArrows()
    {
        // Walks backward because each pass removes the current entry.
        for (int i = allArrows.Count - 1; i >= 0; i--)
        {
            Pool.Instance.Recycle(allArrows[i]);
            allArrows.Remove(allArrows[i]);
        }
    }
}
