/*
 * Lays out the row of in-game menu buttons. Awake raises the effect camera depth, initialises each
 * button and sets the localised names, and Update advances every button's animation. OnClickMenu
 * and OnAllCloseMenu pass a running x offset by reference through the buttons in array order, so
 * each button places itself after the widths of the buttons before it. The last requested type is
 * kept for GetOpenMenuType.
 */
using UnityEngine;


public class UIMenuInGame : MonoBehaviour
{
    public Camera               m_EffectCamera;
    public UIMenuInGameButton[] m_MenuButton;
    public UILabel[]            m_labelLocalize;

    private MENU_INGAME_TYPE    m_OpenMenuType = MENU_INGAME_TYPE.MIT_None;

    void Awake()
    {
        m_EffectCamera.depth = 101.0f;
        for(int i = 0; i < m_MenuButton.Length; i ++)
        {
            m_MenuButton[i].Init();
        }
        SetLocalize();
    }

    protected void SetLocalize()
    {
        // Needs at least four labels, in the order hero info, guardian, item, rebirth.
        m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_HeroInfo_Name");
        m_labelLocalize[1].text = NonStopDataManager.ToLocalize("$strKey_UI_Guardian_Name");
        m_labelLocalize[2].text = NonStopDataManager.ToLocalize("$strKey_UI_Item_Name");
        m_labelLocalize[3].text = NonStopDataManager.ToLocalize("$strKey_UI_Rebirth_Name");
    }

    public void OnLanguageChange()
    {
        SetLocalize();
    }

    void Update()
    {
        for(int i = 0; i < m_MenuButton.Length; i ++)
        {
            m_MenuButton[i].OnUpdate();
        }
    }

    public void OnClickMenu(MENU_INGAME_TYPE eType)
    {
        // The row starts at -360. With four buttons and the second one opened, the widths 160,
        // 240, 160 and 160 place the centres at -280, -80, 120 and 280.
        float fAddWidth = -360.0f;
        for(int i = 0; i < m_MenuButton.Length; i ++)
        {
            if(m_MenuButton[i].m_eMenuType == eType)
            {
                m_MenuButton[i].OnClick(ref fAddWidth);
            }
            else
            {
                m_MenuButton[i].OnOff(ref fAddWidth);
            }
        }
        m_OpenMenuType = eType;
    }

    public void OnAllCloseMenu()
    {
        // With all four buttons normal at width 180, the centres land at -270, -90, 90 and 270.
        float fAddWidth = -360.0f;
        for(int i = 0; i < m_MenuButton.Length; i ++)
        {
            m_MenuButton[i].OnNormal(ref fAddWidth);
        }
        m_OpenMenuType = MENU_INGAME_TYPE.MIT_None;
    }

    public void OnAlramIconActive(MENU_INGAME_TYPE eType, bool bActive)
    {
        for(int i = 0; i < m_MenuButton.Length; i ++)
        {
            if(m_MenuButton[i].m_eMenuType == eType)
            {
                RUITools.SetActive(m_MenuButton[i].m_tranAlramIcon, bActive);
                // Only the first button matching the type is changed.
                return;
            }
        }
    }

    public void OnLockMenu(MENU_INGAME_TYPE eType, bool bLock)
    {
        for(int i = 0; i < m_MenuButton.Length; i ++)
        {
            if(m_MenuButton[i].m_eMenuType == eType)
            {
                m_MenuButton[i].SetLock(bLock);
                return;
            }
        }
    }

    public MENU_INGAME_TYPE GetOpenMenuType()
    {
        return m_OpenMenuType;
    }
}
