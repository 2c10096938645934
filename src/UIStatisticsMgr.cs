/*
 * Lists one statistics row per entry in Data.statisticsDatas, refreshes them every frame, and
 * offers a save wipe that, once confirmed, resets data and restarts the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStatisticsMgr : UIBase
{
	[SerializeField] Button btnClose;
	[SerializeField] Transform content;
	[SerializeField] Button btnDelete;
	UIStatisticsItem prefab;
	UIStatisticsItem[] items;
	int itemCount;

	public override void OnCreate()
	{
		AddItems();
		btnClose.onClick.AddListener(() =>
		{
			UIMgr.instance.Close(panelType.statistics);
		} );
		btnDelete.onClick.AddListener(DeleteSaveFile);
	}

	public override void OnUpdate()
	{
		RefreshItems();
	}
	
	void AddItems()
	{
		string path = "Prefabs/UI/ItemStatistics";
		prefab = Resources.Load<UIStatisticsItem>(path);
		// The row count is taken once here; each refresh reuses these rows.
		itemCount = Data.statisticsDatas.Count;
		items = new UIStatisticsItem[itemCount];
		for (int i = 0; i < itemCount; i++)
		{
			items [i] = Instantiate(prefab, content);
		}
	}

	public void RefreshItems()
	{
		for (int i = 0; i < itemCount; i++)
		{
			items[i].SetData(Data.statisticsDatas[i]);
		}
	}
	
	void DeleteSaveFile()
	{
		UIMgr.instance.ShowChoose("抹去你在箭之世界的一切痕迹, 确认删档?", () =>
		{
			// Data is reset before GameReStart runs.
			Data.ResetAllData();
			Mgr.instance.GameReStart();
		}, null);
	}

}
