/*
 * Shows a yes/no question whose buttons run an optional callback and then hide the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIChooseMgr : UIBase
{
    [SerializeField]
    Text textQuestion;

    [SerializeField]
    Button btnYes;

    [SerializeField]
    Button btnNo;

    public override void OnCreate()
    {
    }

    public void ShowChooseDie()
    {
        // Yes leads to SetEnd1 and no leads to SetEnd2.
        SetQuestion("是否牺牲自己, 把希望带给箭之世界?", () =>
        {
            Mgr.instance.SetEnd1();
        }, () =>
        {
            Mgr.instance.SetEnd2();
        });
    }

    public void SetQuestion(string ques, System.Action yes = null, System.Action no = null)
    {
        textQuestion.text = ques;

        // Old listeners are cleared first so callbacks from an earlier question do not also fire.
        // After either choice the panel is hidden, not destroyed.
        btnYes.onClick.RemoveAllListeners();
        btnYes.onClick.AddListener(() =>
        {
            if (yes != null)
            {
                yes();
            }
            CloseSelf();
        });

        btnNo.onClick.RemoveAllListeners();
        btnNo.onClick.AddListener(() =>
        {
            if (no != null)
            {
                no();
            }
            CloseSelf();
        });
    }
}
