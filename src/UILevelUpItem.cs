/*
 * Fills one upgrade row from a LevelUpData and wires its button to buy the next level, after which
 * every row is refreshed.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UILevelUpItem : MonoBehaviour
{

    [SerializeField]
    private Text title;

    [SerializeField]
    private Text statement;

    [SerializeField]
    private Text cost;

    [SerializeField]
    private Text level;

    [SerializeField]
    private Button levelUpBtn;

    [SerializeField]
    private Text levelUpText;

    private int needMoney;

    public void SetData(LevelUpData data)
    {
        needMoney = data.getCost();

        title.text = data.title;
        statement.text = data.desc;
        // Levels are shown one-based, so a stored level of 0 reads as level 1.
        level.text = (data.getLevel() + 1).ToString() + "级";
        cost.text = needMoney.ToString();

        levelUpBtn.onClick.RemoveAllListeners();
        // The click checks the money again, records the spend and the upgrade count, raises the
        // level and refreshes every row, which calls SetData again with the new cost.
        levelUpBtn.onClick.AddListener(() =>
        {
            var curMoney = Data.GetMoneyCount();
            if (curMoney >= needMoney)
            {
                Data.SetAllSpendMoneyCnt(Data.GetAllSpendMoneyCnt() + needMoney);
                Data.SetMoneyCount(curMoney - needMoney, "SpendMoney");
                Data.SetAllLevelUpCnt(Data.GetAllLevelUpCnt() + 1);
                data.setLevel(data.getLevel() + 1);
                UIMgr.instance.GetPanel<UILevelUpMgr>(panelType.levelup).RefreshLevelUpItems();
                UIMgr.instance.PopupTip(data.tip);
            }
        });

        // 满级时的逻辑
        if (needMoney == -1)
        {
            // The button is disabled rather than hidden, and the method returns before the
            // affordability check.
            cost.gameObject.SetActive(false);

            levelUpBtn.interactable = false;

            levelUpText.text = "MAX";

            return;
        }

        // 正常的逻辑
        levelUpBtn.gameObject.SetActive(true);

        // Otherwise the button is usable only when the current money covers the cost.
        var num = Data.GetMoneyCount();
        if (num >= needMoney)
        {
            levelUpBtn.interactable = true;
        }
        else
        {
            levelUpBtn.interactable = false;
        }
    }
}
