/*
 * Animates a row of campsite menu buttons. Each UIMenuCampsiteButton has five Faders: background
 * width, horizontal position, icon size, icon height and badge position. UIMenuCampsite lays the
 * row out by passing a running x offset by ref through each button in array order. OnClickMenu
 * widens the chosen button and narrows the rest, OnAllCloseMenu returns all of them to the normal
 * width, and Update steps every fader each frame over a 0.1 second tween. Awake must run Init on
 * each button before Update or a layout call uses its faders or icon transform.
 */
using System;
using UnityEngine;
using static nonstopCommon.CommDefine;
using nonstopCommon.Data;
using nonstopCommon;
using nonstopCommon.Data.Engine;

[Serializable]
public class UIMenuCampsiteButton
{
    public Transform m_tran;
    Transform m_tranIcon;
    public Transform m_tranNewIcon;
    public BoxCollider m_ColBox;
    public UISprite m_spriteIcon;
    public UISprite m_spriteNormal;
    public UISprite m_spriteOn;
    public UILabel m_labelName;

    Vector3 m_vNomal;
    Vector3 m_vOn;

    Fader m_faderSpriteBGWidth = new Fader();
    Fader m_faderSpriteBGMove = new Fader();
    Fader m_faderSpriteIconSize = new Fader();
    Fader m_faderSpriteIconMove = new Fader();
    Fader m_faderSpriteNewIconMove = new Fader();

    public MENU_CAMPSITE_TYPE m_eMenuType;

    public void Init()
    {
        // Starts in the unselected look. The faders are seeded with the widgets' current values so
        // that the first Start tweens from where they already are.
        RUITools.SetActive(m_spriteOn, false);
        RUITools.SetActive(m_labelName, false);
        RUITools.SetActive(m_tranNewIcon, false);
        m_tranIcon = m_spriteIcon.transform;

        m_spriteNormal.width = 144;
        m_spriteOn.width = 144;

        m_faderSpriteBGWidth.SetCurValue(144f);
        m_faderSpriteBGMove.SetCurValue(m_tran.localPosition.x);
        m_faderSpriteIconSize.SetCurValue(m_spriteIcon.width);
        m_faderSpriteIconMove.SetCurValue(m_tranIcon.localPosition.y);
        if (m_tranNewIcon != null) m_faderSpriteNewIconMove.SetCurValue(m_tranNewIcon.localPosition.y);
    }

    /// <summary>
    /// Normal look: a 144 wide background centered at the offset plus half its width (72), and a 56
    /// icon at y 0. The offset then moves past this button by 144.
    /// </summary>
    public void OnNormal(ref float fAddWidth)
    {
        RUITools.SetActive(m_spriteOn, false);
        RUITools.SetActive(m_labelName, false);

        m_faderSpriteBGWidth.Start(m_faderSpriteBGWidth.GetCurValue(), 144f, 0.1f, TelrariaMath.EaseType.linear);
        m_faderSpriteBGMove.Start(m_faderSpriteBGMove.GetCurValue(), fAddWidth + 72f, 0.1f, TelrariaMath.EaseType.linear);
        m_faderSpriteIconSize.Start(m_faderSpriteIconSize.GetCurValue(), 56f, 0.1f, TelrariaMath.EaseType.linear);
        m_faderSpriteIconMove.Start(m_faderSpriteIconMove.GetCurValue(), 0f, 0.1f, TelrariaMath.EaseType.linear);
        m_faderSpriteNewIconMove.Start(m_faderSpriteNewIconMove.GetCurValue(), 50f, 0.1f, TelrariaMath.EaseType.linear);

        fAddWidth = fAddWidth + 144f;
    }

    /// <summary>
    /// Selected look: 184 wide, centered at offset plus 92, with a 70 icon raised to y 17 and the
    /// highlight and name shown. With five buttons starting at -360, 184 + 4×134 and 5×144 both
    /// come to 720, so the row spans -360 to 360 in either layout.
    /// </summary>
    public void OnClick(ref float fAddWidth)
    {
        RUITools.SetActive(m_spriteOn, true);
        RUITools.SetActive(m_labelName, true);

        m_faderSpriteBGWidth.Start(m_faderSpriteBGWidth.GetCurValue(), 184f, 0.1f, TelrariaMath.EaseType.linear);
        m_faderSpriteBGMove.Start(m_faderSpriteBGMove.GetCurValue(), fAddWidth + 92f, 0.1f, TelrariaMath.EaseType.linear);
        m_faderSpriteIconSize.Start(m_faderSpriteIconSize.GetCurValue(), 70f, 0.1f, TelrariaMath.EaseType.linear);
        m_faderSpriteIconMove.Start(m_faderSpriteIconMove.GetCurValue(), 17f, 0.1f, TelrariaMath.EaseType.linear);
        m_faderSpriteNewIconMove.Start(m_faderSpriteNewIconMove.GetCurValue(), 67f, 0.1f, TelrariaMath.EaseType.linear);

        fAddWidth = fAddWidth + 184f;
    }

    /// <summary>
    /// Narrow look used for every unselected button while one is selected: 134 wide, centered at
    /// offset plus 67.
    /// </summary>
    public void OnOff(ref float fAddWidth)
    {
        RUITools.SetActive(m_spriteOn, false);
        RUITools.SetActive(m_labelName, false);

        m_faderSpriteBGWidth.Start(m_faderSpriteBGWidth.GetCurValue(), 134f, 0.1f, TelrariaMath.EaseType.linear);
        m_faderSpriteBGMove.Start(m_faderSpriteBGMove.GetCurValue(), fAddWidth + 67f, 0.1f, TelrariaMath.EaseType.linear);
        m_faderSpriteIconSize.Start(m_faderSpriteIconSize.GetCurValue(), 56f, 0.1f, TelrariaMath.EaseType.linear);
        m_faderSpriteIconMove.Start(m_faderSpriteIconMove.GetCurValue(), 0f, 0.1f, TelrariaMath.EaseType.linear);
        m_faderSpriteNewIconMove.Start(m_faderSpriteNewIconMove.GetCurValue(), 50f, 0.1f, TelrariaMath.EaseType.linear);

        fAddWidth = fAddWidth + 134f;
    }

    public void OnUpdate()
    {
        // All five faders are always started together with the same duration, so the width fader's
        // state is the only one checked to skip idle frames.
        if (m_faderSpriteBGWidth.IsDoing() == false)
            return;

        m_faderSpriteBGWidth.Update(Time.deltaTime);
        m_faderSpriteBGMove.Update(Time.deltaTime);
        m_faderSpriteIconSize.Update(Time.deltaTime);
        m_faderSpriteIconMove.Update(Time.deltaTime);
        m_faderSpriteNewIconMove.Update(Time.deltaTime);

        // Widths are truncated to int because the sprite width is an int; the collider below uses
        // the same width so the hit area follows the background.
        m_spriteNormal.width = (int)m_faderSpriteBGWidth.GetCurValue();
        m_spriteOn.width = (int)m_faderSpriteBGWidth.GetCurValue();
        m_spriteIcon.width = (int)m_faderSpriteIconSize.GetCurValue();
        Vector3 v = m_tranIcon.localPosition;
        v.y = (int)m_faderSpriteIconMove.GetCurValue();
        m_tranIcon.localPosition = v;

        Vector3 vCollSize = m_ColBox.size;
        vCollSize.x = (int)m_faderSpriteBGWidth.GetCurValue();
        m_ColBox.size = vCollSize;

        Vector3 v2 = m_tran.localPosition;
        v2.x = m_faderSpriteBGMove.GetCurValue();
        m_tran.localPosition = v2;

        if (m_tranNewIcon != null)
        {
            Vector3 v3 = m_tranNewIcon.localPosition;
            v3.x = m_faderSpriteNewIconMove.GetCurValue();
            m_tranNewIcon.localPosition = v3;
        }
    }    
}

public class UIMenuCampsite : MonoBehaviour
{
    public UIMenuCampsiteButton[] m_MenuButton;
    UIMenuCampsiteButton m_CurSelectMenuButton;

    /// <summary> 현지화 </summary>
    public UILabel[] m_labelLocalize;

    /// <summary>
    /// The button of type MCT_Campsite becomes the initial selection. If there is none,
    /// m_CurSelectMenuButton stays null and GetCurMenuType fails until OnClickMenu runs.
    /// </summary>
    void Awake()
    {
        int nButtonLength = m_MenuButton.Length;
        for (int i = 0; i < nButtonLength;  i++ )
        {
            m_MenuButton[i].Init();

            if (m_MenuButton[i].m_eMenuType == MENU_CAMPSITE_TYPE.MCT_Campsite)
            {
                m_CurSelectMenuButton = m_MenuButton[i];
            }
        }

        SetLocalize();
    }

    protected void SetLocalize()
    {
        // Uses fixed indices 0 to 4, so the inspector array needs at least five labels in this
        // order.
        m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_Guardian_Name");
        m_labelLocalize[1].text = NonStopDataManager.ToLocalize("$strKey_UI_Inventory_Name");
        m_labelLocalize[2].text = NonStopDataManager.ToLocalize("$strKey_UI_Bar_Name");
        m_labelLocalize[3].text = NonStopDataManager.ToLocalize("$strKey_UI_Skill_Name");
        m_labelLocalize[4].text = NonStopDataManager.ToLocalize("$strKey_UI_Atrifact_Name");
    }

    public void OnLanguageChange()
    {
        SetLocalize();
    }

    void Update ()
    {
        int nButtonLength = m_MenuButton.Length;
        for (int i = 0; i < nButtonLength; i++)
        {
            m_MenuButton[i].OnUpdate();
        }
	}

    public void OnClickMenu(MENU_CAMPSITE_TYPE eType)
    {
        // Each layout restarts from -360, so buttons are placed left to right in array order no
        // matter what was selected before.
        float fAddWidth = -360f;
        int nButtonLength = m_MenuButton.Length;

        for (int i = 0; i < nButtonLength; i++)
        {
            // If no button has eType, every button takes the narrow look and the current selection
            // is unchanged. If several match, the last one becomes current.
            if (m_MenuButton[i].m_eMenuType == eType)
            {
                m_MenuButton[i].OnClick(ref fAddWidth);
                m_CurSelectMenuButton = m_MenuButton[i];
            }
            else
            {
                m_MenuButton[i].OnOff(ref fAddWidth);
            }
        }        
    }

    public void OnAllCloseMenu()
    {
        float fAddWidth = -360f;
        int nButtonLength = m_MenuButton.Length;

        for (int i = 0; i < nButtonLength; i++)
        {
            m_MenuButton[i].OnNormal(ref fAddWidth);
        }
    }

    public void OnMenuNewIcon(MENU_CAMPSITE_TYPE eType, bool bActive)
    {
        int nButtonLength = m_MenuButton.Length;

        for (int i = 0; i < nButtonLength; i++)
        {
            // Toggles the badge on every button of that type; other buttons keep their badge
            // state.
            if (m_MenuButton[i].m_eMenuType == eType)
            {
                RUITools.SetActive(m_MenuButton[i].m_tranNewIcon, bActive);
            }
        }
    }

    public MENU_CAMPSITE_TYPE GetCurMenuType()
    {
        return m_CurSelectMenuButton.m_eMenuType;
    }
}
