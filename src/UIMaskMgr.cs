/*
 * Fades a black full-screen mask in (EyeClose) or out (EyeOpen) each frame, then runs the stored
 * callback once the fade passes its end.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMaskMgr : UIBase
{
	[SerializeField] Image imageMask;
	float alpha;
	bool isEyesClose;
	System.Action action;

	Color black = Color.black;

	public override void	OnCreate()
	{
	}

	public void EyeOpen(System.Action act = null)
	{
		alpha = 1;
		isEyesClose = false;
		action = act;
	}
	
	public void EyeClose(System.Action act = null)
	{
		alpha = 0;
		isEyesClose = true;
		action = act;
	}
	
	public override void OnUpdate()
	{
		if (isEyesClose)
		{
			// Alpha rises by 1/eyesCloseTime per second, so a 0.5 s close time would add 2 per
			// second.
			alpha += 1.0f / UIMgr.eyesCloseTime * Time.deltaTime;
			if (alpha > 1 && action != null)
			{
				// The action is cleared before it is invoked, so a callback that starts a new fade
				// keeps its own action.
				System.Action act = action;
				action = null;
				act();
			}
		}
		else
		{
			alpha -= 1.0f / UIMgr.eyesOpenTime * Time.deltaTime;
			if (alpha < 0 && action != null)
			{
				UIMgr.instance.Close(panelType.mask);
				action();
			}
		}
		
		black.a = alpha;
		imageMask.color = black;
	}
}
