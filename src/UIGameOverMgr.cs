/*
 * Game-over panel offering a restart or, when the player has money, a trip to the upgrade shop.
 */
using UnityEngine.UI;
using UnityEngine;

public class UIGameOverMgr : UIBase
{
    [SerializeField]
    Button btnRestart;

    [SerializeField]
    Button btnGotoShop;

    public override void OnCreate()
    {
        btnRestart.onClick.AddListener(Restart);
        btnGotoShop.onClick.AddListener(GotoShop);
    }

    private void OnEnable()
    {
        // OnEnable runs on every activation, so the shop button follows the current money count.
        btnGotoShop.gameObject.SetActive(Data.GetMoneyCount() > 0);
    }

    void Restart()
    {
        Mgr.instance.GameReStart();
    }

    void GotoShop()
    {
        // Arrows and enemies are recycled and the mask is opened before the level-up panel is
        // shown.
        CloseSelf();
        Mgr.instance.RecycleAllArrows();
        Mgr.instance.RecycleAllEnemys();
        UIMgr.instance.GetPanel<UIMaskMgr>(panelType.mask).EyeOpen(null);
        UIMgr.instance.Open(panelType.levelup);
    }
}
