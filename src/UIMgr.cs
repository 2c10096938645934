/*
 * Singleton panel manager. Init creates one canvas per panelLayer and opens the battle, money and
 * tip panels. Panels are loaded lazily from the resource path in UIData on first Open, parented to
 * their layer's canvas and cached by type. Close destroys them and drops them from the cache, and
 * Update calls every cached panel's OnUpdate each frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIMgr : MonoBehaviour
{
    static public UIMgr instance;

    [SerializeField]
    public Transform uiRoot;

    Dictionary<panelLayer, Transform> canvasDic;
    Dictionary<panelType, UIBase> panelsDic;

    #region common UI

    public static float eyesOpenTime = 1;

    public static float eyesCloseTime = 2;

    #endregion

    #region Common Func

    public void Init()
    {
        instance = this;
        canvasDic = new Dictionary<panelLayer, Transform>();
        panelsDic = new Dictionary<panelType, UIBase>();
        CreateCanvas();
        ReSetPanels();
    }

    public void CreateCanvas()
    {
        var prefab = Resources.Load<Transform>("Prefabs/UI/Canvas");
        foreach (panelLayer type in System.Enum.GetValues(typeof(panelLayer)))
        {
            var go = Instantiate(prefab, uiRoot);
            // The sorting order equals the enum value, so layers with higher values draw on top.
            go.GetComponent<Canvas>().sortingOrder = (int)type;
            go.name = "Canvas" + ((int)type).ToString();
            canvasDic.Add(type, go);
        }
    }

    public void ReSetPanels()
    {
        // Closing every type destroys panels left from a previous run before the three default
        // panels are reopened.
        foreach (panelType key in System.Enum.GetValues(typeof(panelType)))
        {
            Close(key);
        }
        Open(panelType.battle);
        Open(panelType.money);
        Open(panelType.tip);
    }

    public void Open(panelType type)
    {
        // OnCreate runs once per created instance. OnShow runs on every Open, including when the
        // panel is already visible.
        if (!panelsDic.ContainsKey(type))
        {
            CreatePanel(type);
            panelsDic[type].OnCreate();
        }
        panelsDic[type].gameObject.SetActive(true);
        panelsDic[type].OnShow();
    }

    void CreatePanel(panelType type)
    {
        if (UIData.panelsData.ContainsKey(type))
        {
            uiData panelData = UIData.panelsData[type];
            var path = "Prefabs/UI/" + panelData.path;
            var prefab = Resources.Load<UIBase>(path);
            if (null == prefab)
            {
                Debug.LogError("找不到" + path);
                return;
            }
            var panel = Instantiate(prefab, canvasDic[panelData.layer]);
            panelsDic.Add(type, panel);
        }
    }

    public T GetPanel<T>(panelType type) where T : UIBase
    {
        // A missing panel is opened, so it becomes visible and gets OnShow. The as cast gives null
        // if the panel is not a T.
        if (!panelsDic.ContainsKey(type))
        {
            Open(type);
        }
        return panelsDic[type] as T;
    }

    public void Close(panelType type)
    {
        if (panelsDic.ContainsKey(type))
        {
            Destroy(panelsDic[type].gameObject);
            panelsDic.Remove(type);
        }
    }

    public void CloseAll()
    {
        // The keys are copied because Close removes entries.
        foreach (var key in new List<panelType>(panelsDic.Keys))
        {
            Close(key);
        }
    }

    void Update()
    {
        // A copy is iterated because a panel may close itself in its OnUpdate.
        foreach (var keyValuePair in new List<KeyValuePair<panelType, UIBase>>(panelsDic))
        {
            keyValuePair.Value.OnUpdate();
        }
    }

    public void PopupTip(string tip)
    {
        GetPanel<UITipMgr>(panelType.tip).ShowTip(tip);
    }

    public void ShowChoose(string ques, System.Action yes = null, System.Action no = null)
    {
        // Open re-runs OnShow each time before the new question and callbacks are set.
        Open(panelType.choose);
        GetPanel<UIChooseMgr>(panelType.choose).SetQuestion(ques, yes, no);
    }

    #endregion

}
