/*
 * Scene-level hub for the in-game UI. It keeps the UI camera, the screen fade, the list of UI
 * modes and the goods bar, and other code reaches it through Instance. Start sets up pop-ups,
 * switches each UI mode off and on, hands the three fade listeners to the screen fade and then
 * reports IsInit as true. After that, most methods forward their calls: goods and level values go
 * to the goods bar, item and language changes to every mode, shop and quest screens to the pop-up
 * manager, and fade, block and stage-name calls to the screen fade.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using nonstopCommon;

public class UIManager : MonoBehaviour
{
    //static
    private static UIManager m_Instance;

    public Camera m_UICamera;

    public UIScreenFade m_UIScreenFade;

    //객체 UI

    protected UIMenuGoods m_MenuGoods;

    // list
    public List<UIMode> m_listUIMode = new List<UIMode>();

    // root
    public Transform m_tranUIModeParents;

    public Transform m_tranTop;

    // Ready Sate
    private bool m_bInit;

    /// <summary>
    /// These three listeners are handed to the screen fade in Start.
    /// </summary>
    public NonStopEventListener OnScreenFadeStartDoneEvent;

    public NonStopEventListener OnScreenFadeEndDoneEvent;
    public NonStopEventListener OnStageNotifyEndEvent;

    public static UIManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType<UIManager>();
            }
            return m_Instance;
        }
    }

    void Awake()
    {
        // Awake takes over the instance, so the last UIManager to wake is the one returned.
        m_Instance = this;

        // The fade overlay stays hidden until a fade or block call turns it on.
        RUITools.SetActive(m_UIScreenFade, false);
    }

    void Start()
    {
        UnitySingleton<ResourceManager>.Instance.InitPopUpUI();

        for (int i = 0; i < m_listUIMode.Count; i++)
        {
            UIMode uiMode = m_listUIMode[i];

            //ini
            RUITools.SetActive(uiMode, false);
            // Each mode is switched off and back on once before the fade is set up.
            RUITools.SetActive(uiMode, true);
        }

        if (m_UIScreenFade != null)
        {
            m_UIScreenFade.Init(OnScreenFadeStartDoneEvent, OnScreenFadeEndDoneEvent, OnStageNotifyEndEvent);
        }

        m_bInit = true;
    }

    void Update()
    {

    }

    void OnDestroy()
    {
        m_listUIMode.Clear();
        m_listUIMode = null;
    }

    public void SetUIMode( UIMode addUIMode)
    {
        // Each new mode goes 2000 units above the highest mode on y, so modes at 0 and 2000 put it
        // at 4000. Because the search starts from the origin, an empty list gives 2000. The x and
        // z values come from the highest mode.
        Vector3 vPos = new Vector3(0, 0, 0);
        for( int i = 0, count = m_listUIMode.Count; i < count; i++)
        {
            UIMode uiMode = m_listUIMode[i];

            if( vPos.y < uiMode.GetPosition().y)
            {
                vPos = uiMode.GetPosition();
            }
        }

        vPos.y += 2000;
        addUIMode.transform.parent = m_tranUIModeParents;
        addUIMode.transform.localPosition = vPos;
        addUIMode.transform.localScale = Vector3.one;

        // InitUI runs before the mode joins the list, so the mode is not yet reached by item or
        // language updates during its own setup.
        addUIMode.InitUI(this);

        m_listUIMode.Add(addUIMode);
    }

    public bool IsInit()
    {
        return m_bInit;
    }

    public IEnumerator LanguageChange()
    {
        //UI mode의 pop_ui관련
        int iCount = m_listUIMode.Count;
        for (int i = 0; i < iCount; i++)
        {
            m_listUIMode[i].OnLanguageChange();
            // Handles one mode per frame, so the switch completes over as many frames as there are
            // modes.
            yield return null;
        }
    }

    #region - i goods

    public void CreateMenuGoods(NonStopEventListener openShopEvent)
    {
        GameObject listItemPrefab = UnitySingleton<ResourceManager>.Instance.GetUIPrefab("Menu_Goods");
        // A missing prefab leaves no goods bar, and UpdateGoods then does nothing.
        if (listItemPrefab == null)
            return;

        Transform itemSlot = Instantiate(listItemPrefab.transform) as Transform;
        // The bar is parented under m_tranTop with its local transform reset. A second call makes
        // another bar, and m_MenuGoods points to the newest one.
        itemSlot.parent = m_tranTop;
        itemSlot.localPosition = Vector3.zero;
        itemSlot.localRotation = Quaternion.identity;
        itemSlot.localScale = Vector3.one;

        m_MenuGoods = itemSlot.GetComponent<UIMenuGoods>();
        m_MenuGoods.SetEvent(openShopEvent);

        m_MenuGoods.SetInfo();
    }

    public void UpdateGoods(PlayerGameInfo gameInfo)
    {
        // Pushes all four currencies in one call.
        UpdateGoods(CommDefine.GOODS_TYPE.GT_GOLD, gameInfo.GetGold());
        UpdateGoods(CommDefine.GOODS_TYPE.GT_GEM, gameInfo.GetGem());
        UpdateGoods(CommDefine.GOODS_TYPE.GT_TOKEN, gameInfo.GetToken());
        UpdateGoods(CommDefine.GOODS_TYPE.GT_MEDAL, gameInfo.GetMedal());
    }

    public void UpdateGoods(CommDefine.GOODS_TYPE goodsType, double dValue)
    {
        if (m_MenuGoods == null)
            return;

        m_MenuGoods.SetGoods(goodsType, dValue);
    }

    public void UpdateLevelInfo(int nLevel, float fRate, bool bMax)
    {
        m_MenuGoods.SetLevelInfo(nLevel, fRate, bMax);
    }

    public void UpdateItemInfo(nonstopCommon.Data.rtDataItem updateItem)
    {
        for (int i = 0, count = m_listUIMode.Count; i < count; i++)
        {
            m_listUIMode[i].UpdateItemInfo(updateItem);
        }
    }

    #endregion - i goods

    #region - popup

    public void OpenShop(PlayerGameInfo gameInfo)
    {
        // Each pop-up is cast to its concrete type, given its callback into ContentsManager, and
        // then filled from the game info.
        UIShop shop = (UIShop)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_SHOP);
        shop.Init(new NonStopEventListenerShopItemDataIntParam(ContentsManager.Instance.OnShopItemBuy));
        shop.SetInfo(gameInfo);
    }

    public void OpenChallenge(PlayerGameInfo gameInfo)
    {
        UIChallenge shop = (UIChallenge)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_CHALLENGE);
        shop.Init(new NonStopEventListenertQuestInfoParam(ContentsManager.Instance.OnChallengeReward));
        shop.SetInfo(gameInfo);
    }

    public void OpenAchievement(PlayerGameInfo gameInfo)
    {
        UIAchievement shop = (UIAchievement)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_ACHIEVEMENT);
        // Achievements use the same reward callback as challenges.
        shop.Init(new NonStopEventListenertQuestInfoParam(ContentsManager.Instance.OnChallengeReward));
        shop.SetInfo(gameInfo.GetAchievemneInfo());
    }

    #endregion - popup

    public void ActiveScreenFade(bool bActive)
    {
        RUITools.SetActive(m_UIScreenFade, bActive);
    }

    public void BlockScreen()
    {
        if (m_UIScreenFade == null)
        {
            return;
        }

        // The overlay is activated before blocking so that the block takes effect on a visible
        // object.
        RUITools.SetActive(m_UIScreenFade, true);
        m_UIScreenFade.ScreenBlock(true);
    }

    public void BlockScreenEnd()
    {
        m_UIScreenFade.ScreenBlock(false);
    }

    public void ShowStageScreenFadeStart(float fFadeTime)
    {
        if (m_UIScreenFade != null)
        {
            // The fade starts before the overlay is activated, and the null check guards only the
            // fade call.
            m_UIScreenFade.StartFade(fFadeTime);
        }

        RUITools.SetActive(m_UIScreenFade, true);
    }

    public void ShowStageScreenFadeEnd(float fFadeTime)
    {
        if (m_UIScreenFade != null)
        {
            m_UIScreenFade.EndFade(fFadeTime);
        }
    }

    public void ShowAlramQuestFinishMessage(QuestInfo questInfo, QuestKindType eType)
    {
    }

    public void ShowNextStageName(string strStageName, string strStageSubNameSystem, Color color, System.Action callback)
    {
        m_UIScreenFade.ShowNextStageName(strStageName, strStageSubNameSystem, color, callback);
    }

    public void HideNextStageName()
    {
        m_UIScreenFade.HideNextStageName();
    }

    public Vector3 GetGoodsPosition(CommDefine.GOODS_TYPE goodsType)
    {
        return m_MenuGoods.GetGoodsPosition(goodsType);
    }

    public GameObject GetObjMenuGoods()
    {
        return m_MenuGoods.gameObject;
    }
}
