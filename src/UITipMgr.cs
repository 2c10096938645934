/*
 * Shows each tip as a pooled ItemTip placed under this panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITipMgr : UIBase
{
	public override void OnCreate()
	{

	}

	public void ShowTip(string tip)
	{
		var item = Pool.Instance.GetGo<UITipItem>("ItemTip", transform);
		item.ShowTip(tip);
	}
}
