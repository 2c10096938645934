/*
 * Shows a menu button and the money panel; SetMoney can play an animation, then shows the money
 * count only when Data.GetAllGetMoneyCnt() is above zero, otherwise hides it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIMoneyMgr : UIBase
{
	[SerializeField] Button btnMenu;
	[SerializeField] GameObject panelMoney;
	[SerializeField] Text textMoney;
	[SerializeField] Animator anim;

	public override void OnCreate()
	{
		btnMenu.onClick.AddListener(() =>
		{
			UIMgr.instance.Open(panelType.menu);
		});
	
		// A null name skips the animation and only syncs visibility and text.
		SetMoney(null);
	}

	public void SetMoney(string animName = null)
	{
		if (animName != null)
		{
			anim.Play(animName);
		}

		if (Data.GetAllGetMoneyCnt() > 0)
		{
			panelMoney.SetActive(true);
			var money = Data.GetMoneyCount();
			textMoney.text = money.ToString();
		}
		else
		{
			panelMoney.SetActive(false);
		}
	}
}
