/*
 * Builds the settings menu with a close button, a jump to the statistics panel, and two volume
 * sliders that snap back to zero with a tip.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIMenuMgr : UIBase
{
	[SerializeField] Button btnClose;
	[SerializeField] Button btnStatistics;
	[SerializeField] Slider sliderMusicVolume;
	[SerializeField] Slider sliderEffectVolume;
	
	public override void OnCreate()
	{
		btnClose.onClick.AddListener(Close);

		// On MyUp, each slider handler sets its value back to 0 and shows a tip, so volume never
		// stays changed here.
		MyEvent.Get(sliderMusicVolume).MyUp = OnClickMusicVolume;
		MyEvent.Get(sliderEffectVolume).MyUp = OnClickEffectVolume;

		btnStatistics.onClick.AddListener(GoToStatisticsPanel);
	}
	
	void Close()
	{
		UIMgr.instance.Close(panelType.menu);
	}
	
	void GoToStatisticsPanel()
	{
		// The statistics panel opens before the menu closes.
		UIMgr.instance.Open(panelType.statistics);
		UIMgr.instance.Close(panelType.menu);
	}
	
	void OnClickMusicVolume()
	{
		// Same reset and notice as the effect slider.
		sliderMusicVolume.value = 0;
		UIMgr.instance.PopupTip("箭之世界没有传声媒介");
	}
	
	void OnClickEffectVolume()
	{
		sliderEffectVolume.value = 0;
		UIMgr.instance.PopupTip("箭之世界没有传声媒介");
	}

}
