/*
 * Runs the NPC shop screen with a dialog button, a level-up list and exit or new-game-plus
 * choices. OnCreate builds one row per entry in Data.levelUpDatas. OnShow resets the buttons and
 * dialog, and when Mgr reports end3 it hides the NPC and offers leaving or a new game plus.
 * Finishing a dialog unlocks the level-up and leave buttons, and in the end2 state it also calls
 * SetEnd3. OnUpdate, driven by UIMgr, pulses the next-dialog hints.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevelUpMgr : UIBase
{
    [SerializeField]
    GameObject npc;

    [SerializeField]
    Image imageNextDialog1;

    [SerializeField]
    Image imageNextDialog2;

    #region Buttons
    [SerializeField]
    GameObject panelButtons;

    [SerializeField]
    Button btnOpenDialog;

    [SerializeField]
    Button btnOpenLevelUp;

    [SerializeField]
    Button btnOpenShop;

    [SerializeField]
    Button btnLeave;

    [SerializeField]
    Button btnNewGamePlus;

    #endregion

    #region Dialog
    [SerializeField]
    GameObject panelDialog;

    [SerializeField]
    Button btnNextDialog;

    [SerializeField]
    Text textDialog;

    /// <summary>
    /// Lines of the current dialog and the index of the line shown; OnShow and OpenDialogEnd1 set
    /// the index back to 0.
    /// </summary>
    string[] curDialog;
    int curIndex = 0;
    #endregion

    #region LevelUpPanel
    [SerializeField]
    Button btnCloseLevelUp;

    [SerializeField]
    GameObject panelLevelUp;

    [SerializeField]
    Transform contentLevelUp;
    UILevelUpItem prefabLevelUp;
    UILevelUpItem[] levelUpItems;
    int levelUpItemCount;



    #endregion

    #region Fade

    /// <summary>
    /// Shared colour for both next-dialog hints; its alpha swings between 0 and 1.
    /// </summary>
    Color fadeColor = Color.white;

    bool isFadeOut = false;

    float fadeTime = 1;

    #endregion


    public override void OnCreate()
    {
        var path = "Prefabs/UI/ItemLevelUp";
        prefabLevelUp = Resources.Load<UILevelUpItem>(path);
        // The row count is fixed here, and later refreshes index Data.levelUpDatas up to this
        // count.
        levelUpItemCount = Data.levelUpDatas.Count;
        levelUpItems = new UILevelUpItem[levelUpItemCount];
        for (int i = 0; i < levelUpItemCount; i++)
        {
            levelUpItems[i] = Instantiate(prefabLevelUp, contentLevelUp);
        }

        btnOpenDialog.onClick.AddListener(OpenDialog);
        btnNextDialog.onClick.AddListener(NextDialog);
        btnOpenLevelUp.onClick.AddListener(OpenLevelUp);
        btnLeave.onClick.AddListener(Leave);
        btnNewGamePlus.onClick.AddListener(NewGamePlus);
        btnCloseLevelUp.onClick.AddListener(CloseLevelUp);
    }

    public override void OnShow()
    {
        panelLevelUp.SetActive(false);
        btnOpenDialog.gameObject.SetActive(true);
        btnOpenLevelUp.gameObject.SetActive(false);
        btnLeave.gameObject.SetActive(false);
        btnNewGamePlus.gameObject.SetActive(false);

        // Mgr may be absent here. In the end3 state the NPC is hidden and only leaving or a new
        // game plus is offered.
        if (Mgr.instance != null)
        {
            if (Mgr.instance.end3)
            {
                npc.SetActive(false);
                btnOpenDialog.gameObject.SetActive(false);
                btnLeave.gameObject.SetActive(true);
                btnNewGamePlus.gameObject.SetActive(true);
            }
        }

        curIndex = 0;
        panelDialog.SetActive(false);
        textDialog.text = string.Empty;
    }


    void OpenDialog()
    {
        panelDialog.SetActive(true);
        btnOpenDialog.gameObject.SetActive(false);

        // A weighted pick is drawn first and is replaced by the end2 dialog when that state is
        // set. The index is not reset here but in OnShow.
        curDialog = DialogData.GetDialogByWeight();

        if (Mgr.instance.end2)
        {
            curDialog = DialogData.GetDialogsEnd2();
        }

        textDialog.text = this.curDialog[curIndex];
    }

    void NextDialog()
    {
        // Advances while lines remain. After the last line the dialog closes, level-up and leave
        // become available, and in the end2 state SetEnd3 is called.
        if (curDialog.Length > curIndex + 1)
        {
            curIndex++;
            textDialog.text = curDialog[curIndex];
        }
        else
        {
            panelDialog.SetActive(false);
            btnOpenLevelUp.gameObject.SetActive(true);
            btnLeave.gameObject.SetActive(true);

            if (Mgr.instance.end2)
            {
                Mgr.instance.SetEnd3();
            }
        }
    }

    // 当玩家选择牺牲的之后，NPC会给出台词
    public void OpenDialogEnd1()
    {
        panelDialog.SetActive(true);
        curDialog = DialogData.GetDialogsEnd1();

        // Resets the index itself, unlike OpenDialog.
        curIndex = 0;
        textDialog.text = this.curDialog[curIndex];
    }


    void OpenLevelUp()
    {
        panelLevelUp.SetActive(true);
        RefreshLevelUpItems();
    }

    public void RefreshLevelUpItems()
    {
        for (int i = 0; i < levelUpItemCount; i++)
        {
            levelUpItems[i].SetData(Data.levelUpDatas[i]);
        }
    }

    void CloseLevelUp()
    {
        panelLevelUp.SetActive(false);
    }

    void Leave()
    {
        Mgr.instance.GameReStart();
    }

    void NewGamePlus()
    {
        // Shows the number of the coming playthrough, so a stored count of 0 reads as 2. Declining
        // does nothing.
        var next = (Data.GetNewGamePlusNum() + 2).ToString();
        UIMgr.instance.ShowChoose("是否开始" + next + "周目(多周目魂的掉率为100%)", () =>
        {
            Mgr.instance.StartNewGamePlus();
        }, () =>
        {

        });
    }

    public override void OnUpdate()
    {
        if (isFadeOut)
        {
            // Alpha moves by 1/fadeTime per second and flips direction at the bounds, so with
            // fadeTime 1 a full fade in or out takes one second. It may pass slightly beyond 0 or
            // 1 before flipping.
            fadeColor.a -= 1f / fadeTime * Time.deltaTime;
            if (fadeColor.a <= 0)
            {
                isFadeOut = false;
            }
        }
        else
        {
            fadeColor.a += 1f / fadeTime * Time.deltaTime;
            if (fadeColor.a >= 1)
            {
                isFadeOut = true;
            }
        }
        imageNextDialog1.color = fadeColor;
        imageNextDialog2.color = fadeColor;
    }
}
