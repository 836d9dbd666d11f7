/*
 * Owns every UI panel and a stack of the panels that count for back navigation. Init maps the six
 * canvases, creates the platform settings and loading page, and starts other managers. LoadPanel
 * then builds each panel across several frames, initialises it, hides it and registers it.
 * ShowPanel and HidePanel keep the stack, CurrentPanelType, the background mask and the property
 * display's parent in step. The Escape key walks back through the stack while isCanBack allows it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Function：UI管理
/// </summary>
public class UIManager : MonoBehaviour {
    public static UIManager Instance;
    [HideInInspector]
    public bool isLoadComplete;
    /// <summary>
    /// Must hold six canvases in CanvasType order: First, Second, Third, Fourth, Loading,
    /// BackGround.
    /// </summary>
    public Transform[] canvasList;

    public enum CanvasType
    {
        FirstCanvas,
        SecondCanvas,
        ThirdCanvas,
        FourthCanvas,
        LoadingCanvas,
        BackGroundCanvas
    }

    public PanelType CurrentPanelType;

    /// <summary>
    /// Filled by LoadAndInitPanel. Show and hide calls index it directly, so they need LoadPanel to
    /// have finished loading that panel.
    /// </summary>
    public Dictionary<PanelType, PanelBase> m_PanelDict = new Dictionary<PanelType, PanelBase>();
    //存储所有画布的字典
    public Dictionary<CanvasType, Transform> m_CanvasList = new Dictionary<CanvasType, Transform>();

    //界面堆栈
    Stack<PanelType> panelStack = new Stack<PanelType>();
    /// <summary>
    /// Cleared while the revive panel counts down, which blocks the Escape key.
    /// </summary>
    public bool isCanBack = true;

    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start () {
        Init();
    }

    //初始化UI管理类
    public void Init()
    {
        // Dictionary.Add throws on a repeated key, so Init can only run once per instance.
        panelStack.Clear();
        //存储所有的Canvas对象
        m_CanvasList.Add(CanvasType.FirstCanvas, canvasList[0]);
        m_CanvasList.Add(CanvasType.SecondCanvas, canvasList[1]);
        m_CanvasList.Add(CanvasType.ThirdCanvas, canvasList[2]);
        m_CanvasList.Add(CanvasType.FourthCanvas, canvasList[3]);
        m_CanvasList.Add(CanvasType.LoadingCanvas, canvasList[4]);
        m_CanvasList.Add(CanvasType.BackGroundCanvas, canvasList[5]);

        GameObject go = (GameObject)Instantiate(Resources.Load("PlatformSetting"));
        go.SetActive(true);
        GameObject loadingPage = ResoureManager.Instance.LoadUINormalPrefab("LoadingPage");
        loadingPage.transform.SetParent(m_CanvasList[CanvasType.LoadingCanvas]);
        loadingPage.GetComponent<RectTransform>().localPosition = Vector3.zero;
        loadingPage.GetComponent<RectTransform>().localScale = Vector3.one;
        loadingPage.GetComponent<LoadingPage>().Init();

        MainBgController.Instance.Init();

        UIBackgroundMask.Instance.Init();
        GameController.Instance.Init();
        SingletonMonoBehaviour<DailyTaskManager>.Instance.CreateTask();
        // Stays false until IELoadPanel's last panel is registered.
        isLoadComplete = false;

        CurrentPanelType = PanelType.MaininterfacePanel;
    }

    /// <summary>
    /// 加载界面
    /// </summary>
    public void LoadPanel()
    {
        StartCoroutine( "IELoadPanel");
    }

    private System.Collections.IEnumerator IELoadPanel()
    {
            // Loading spreads over three frames. ResurreecPanel is loaded before ShopPanel, so its
            // Instance already exists when the shop first hides.
            LoadAndInitPanel(PanelType.MaininterfacePanel, CanvasType.FirstCanvas);
            LoadAndInitPanel(PanelType.BottomPartsPanel, CanvasType.FirstCanvas);
            LoadAndInitPanel(PanelType.CharacterDetailPanel, CanvasType.FirstCanvas);
            LoadAndInitPanel(PanelType.BuildingDetailPanel, CanvasType.FirstCanvas);
            LoadAndInitPanel(PanelType.GameUIPanel, CanvasType.FirstCanvas);
            yield return new WaitForEndOfFrame();
            LoadAndInitPanel(PanelType.DailyTaskPanel, CanvasType.SecondCanvas);
            LoadAndInitPanel(PanelType.SettingPanel, CanvasType.SecondCanvas);
            LoadAndInitPanel(PanelType.PausePanel, CanvasType.SecondCanvas);
            LoadAndInitPanel(PanelType.ResurreecPanel, CanvasType.SecondCanvas);
            LoadAndInitPanel(PanelType.GameEndingScorePanel, CanvasType.SecondCanvas);
            LoadAndInitPanel(PanelType.LimitTimeGiftPanel, CanvasType.SecondCanvas);

            yield return new WaitForEndOfFrame();
            LoadAndInitPanel(PanelType.TreasurePanel, CanvasType.ThirdCanvas);

            LoadAndInitPanel(PanelType.ShopPanel, CanvasType.FourthCanvas);
            LoadAndInitPanel(PanelType.TreasureWinningPanel, CanvasType.FourthCanvas);
            LoadAndInitPanel(PanelType.PropNotEnoughPanel, CanvasType.FourthCanvas);
            LoadAndInitPanel(PanelType.ShopSecondSurePanel, CanvasType.FourthCanvas);
            LoadAndInitPanel(PanelType.NewPlayerGiftPanel, CanvasType.FourthCanvas);
            LoadAndInitPanel(PanelType.UpgradeGiftPanel, CanvasType.FourthCanvas);
            LoadAndInitPanel(PanelType.PropertyDisplayPanel, CanvasType.FourthCanvas);
            LoadAndInitPanel(PanelType.QuitGamePanel, CanvasType.FourthCanvas);

            isLoadComplete = true;
    }
    /// <summary>
    /// 加载并初始化面板
    /// </summary>
    /// <param name="paneltype"></param>
    /// <param name="canvas"></param>
    private void LoadAndInitPanel(PanelType paneltype,CanvasType canvas)
    {
        GameObject go = ResoureManager.Instance.LoadUIPanelPrefab(paneltype);
        go.transform.SetParent(m_CanvasList[canvas]);
        go.transform.localPosition = Vector3.zero;
        go.transform.rotation = Quaternion.identity;
        go.GetComponent<RectTransform>().localPosition = Vector3.zero;
        go.GetComponent<RectTransform>().localScale = Vector3.one;
        PanelBase panel =go.GetComponent<PanelBase>();
        // InitPanel runs before registration and before hiding, so a panel can set its static
        // Instance while active.
        panel.InitPanel();
        m_PanelDict.Add(paneltype, panel);
        go.SetActive(false);
    }

    /// <summary>
    /// 外部调用显示面板
    /// </summary>
    /// <param name="paneltype"></param>
    public  void ShowPanel(PanelType paneltype)
    {
        m_PanelDict[paneltype].ShowPanel();
        UIBackgroundMask.Instance.Show(paneltype);

        // Panels not in IsNeedToPushStack's list, such as BottomPartsPanel, are shown without
        // touching the stack.
        if (IsNeedToPushStack(paneltype))
        {
            // A panel already on top is not pushed twice. Because of this, Back's pop followed by
            // HidePanel never removes two entries.
            if (panelStack.Count != 0 && panelStack.Peek() == paneltype)
                return;
            panelStack.Push(paneltype);
        }
        // Needs a non-empty stack. A non-stack panel shown first would have nothing to peek.
        CurrentPanelType = panelStack.Peek();
        ProppertyDisplayPanel.Instance.ChangeParent(paneltype);

        
    }

    /// <summary>
    /// 外部调用隐藏面板
    /// </summary>
    /// <param name="paneltype"></param>
    public  void HidePanel(PanelType paneltype)
    {
        m_PanelDict[paneltype].HidePanel();
        // Pops only when this panel is on top. A panel lower in the stack stays in it even though
        // hidden.
        if (panelStack.Peek() == paneltype)
        {
            panelStack.Pop();
        }
        // After a pop, the panel now on top becomes current again and gets the mask and property
        // display.
        if(panelStack.Count > 0)
        {
            CurrentPanelType = panelStack.Peek();
            UIBackgroundMask.Instance.Show(CurrentPanelType);
            ProppertyDisplayPanel.Instance.ChangeParent(CurrentPanelType);
        }      
    }
    private bool IsNeedToPushStack(PanelType paneltype)
    {
        switch (paneltype)
        {
            case PanelType.MaininterfacePanel:
            case PanelType.CharacterDetailPanel:
            case PanelType.BuildingDetailPanel:
            case PanelType.TreasurePanel:
            case PanelType.GameUIPanel:
            case PanelType.SettingPanel:
            case PanelType.DailyTaskPanel:
            case PanelType.PausePanel:
            case PanelType.ResurreecPanel:
            case PanelType.GameEndingScorePanel:
            case PanelType.NewPlayerGiftPanel:
            case PanelType.LimitTimeGiftPanel:
            case PanelType.UpgradeGiftPanel:
            case PanelType.PropNotEnoughPanel:
            case PanelType.ShopPanel:
            case PanelType.TreasureWinningPanel:
            case PanelType.ShopSecondSurePanel:
            case PanelType.QuitGamePanel:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// 隐藏其它UI界面，仅保留GameUI界面
    /// </summary>
    public void HideOthersWithoutGameUIPanel()
    {
        // Waits 0.4 seconds, then deactivates every panel object except GameUIPanel directly,
        // leaving the stack as it is.
        Invoke("IEDelayHideOthersWithoutGameUIPanel",0.4f);
    }
    private void IEDelayHideOthersWithoutGameUIPanel()
    {
        foreach (PanelType paneltype in m_PanelDict.Keys)
        {
            if (paneltype != PanelType.GameUIPanel)
            {
                m_PanelDict[paneltype].gameObject.SetActive(false);
            }
              
        }
    }
    public void ShowAllPanel()
    {
        foreach (PanelType paneltype in m_PanelDict.Keys)
        {
            // Reactivates the objects directly, without calling each panel's ShowPanel.
            m_PanelDict[paneltype].gameObject.SetActive(true);
        }
    }
    public void Back()
    {
        // Examples of routing: from gameplay Escape opens the pause panel, and from the main
        // interface it exits or asks to quit.
        if (panelStack.Peek() == PanelType.GameUIPanel)
        {
            Instance.ShowPanel(PanelType.PausePanel);
        }
        else if(panelStack.Peek() == PanelType.MaininterfacePanel)
        {
            // The Local channel saves and exits at once. Other channels ask through QuitGamePanel
            // first.
            if(PlatformSetting.Instance.ChannelType== ChannelType.Local)
            {
                SingletonBase<PlayerData>.Instance.SaveData();
                PlatformSetting.Instance.ExitGame();
            }
            else
            {
                Instance.ShowPanel(PanelType.QuitGamePanel);
            }
          
        }
        else if (panelStack.Peek() == PanelType.GameEndingScorePanel)
        {
            Instance.HidePanel(PanelType.GameEndingScorePanel);
            Instance.ShowPanel(PanelType.MaininterfacePanel);
        }
        else
        {
            // Pops first, so HidePanel finds a different top and does not pop again. It then
            // restores the new top.
            HidePanel(panelStack.Pop());
        }
    }
    // Update is called once per frame
    void Update () {
        // Back peeks the stack, so the count check keeps it from running on an empty stack.
        if (Input.GetKeyDown(KeyCode.Escape) && isCanBack && panelStack.Count > 0)
        {
            Back();
        }
        if (Input.GetKeyDown(KeyCode.Home))
        {

        }
        // Only debug builds grant 10 Energy when A is pressed.
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.A))
        {
            SingletonBase<PlayerData>.Instance.AddPropNum(PropType.Energy, 10);
        }
    }
}
