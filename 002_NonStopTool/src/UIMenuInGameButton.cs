/*
 * Animates one in-game menu button between three states: normal (width 180), opened (width 240,
 * larger raised icon, name shown) and off (width 160, while another button is opened). Each state
 * call starts five faders from their current values toward that state's targets over 0.1 seconds,
 * and adds the state's width to the shared x offset so the owner can lay the buttons side by side.
 * OnUpdate copies the fader values to the sprites, icon position, collider width and button
 * position. Init must run first, since it caches the icon transform and seeds the faders.
 */
using UnityEngine;

[System.Serializable]
public class UIMenuInGameButton
{
    public Transform    m_tran;
    private Transform   m_tranIcon;
    public BoxCollider  m_ColBox;
    public UISprite     m_spriteIcon;
    public UISprite     m_spriteNormal;
    public UISprite     m_spriteOn;
    public UILabel      m_labelName;

    public Transform    m_tranAlramIcon;

    private Vector3     m_vNomal = new Vector3();
    private Vector3     m_vOn = new Vector3();

    /// <summary>
    /// A locked button is drawn at half alpha and its collider is disabled.
    /// </summary>
    private bool        m_bLock = false;

    public MENU_INGAME_TYPE m_eMenuType;

    /// <summary>
    /// This fader gates OnUpdate: once it stops, none of the other faders advance. That is enough
    /// because all five start together with the same 0.1 second duration.
    /// </summary>
    private Fader       m_faderSpriteBGWidth = new Fader();  
    private Fader       m_faderSpriteBGMove = new Fader();
    private Fader       m_faderSpriteIconSize = new Fader();
    private Fader       m_faderSpriteIconMove = new Fader();
    private Fader       m_faderAlramIconMove = new Fader();

    public void Init()
    {
        RUITools.SetActive(m_spriteOn, false);
        RUITools.SetActive(m_labelName, false);
        m_tranIcon = m_spriteIcon.transform;
        m_spriteNormal.width = 180;
        m_spriteOn.width = 180;
        // Seeding the current values stops the first transition from jumping.
        m_faderSpriteBGWidth.SetCurValue(180.0f);
        m_faderSpriteBGMove.SetCurValue(m_tran.localPosition.x);
        m_faderSpriteIconSize.SetCurValue(m_spriteIcon.width);
        m_faderSpriteIconMove.SetCurValue(m_tranIcon.localPosition.y);

        if(m_tranAlramIcon != null)
        {
            m_faderAlramIconMove.SetCurValue(m_tranAlramIcon.localPosition.x);
        }

        // Applies the current lock flag so the icon alpha and the collider match it.
        SetLock(m_bLock);
    }

    public void SetLock(bool bLock)
    {
        m_bLock = bLock;
        m_spriteIcon.alpha = m_bLock ? 0.5f : 1.0f;
        m_ColBox.enabled = !m_bLock;
    }

    public void OnNormal(ref float fAddWidth)
    {
        RUITools.SetActive(m_spriteOn, false);
        RUITools.SetActive(m_labelName, false);

        m_faderSpriteBGWidth.Start(m_faderSpriteBGWidth.GetCurValue(), 180.0f, 0.1f);
        // The target x is the button centre, which is the offset plus half its width; an offset of
        // -360 gives -270.
        m_faderSpriteBGMove.Start(m_faderSpriteBGMove.GetCurValue(), fAddWidth + 90.0f, 0.1f);
        m_faderSpriteIconSize.Start(m_faderSpriteIconSize.GetCurValue(), 56.0f, 0.1f);
        m_faderSpriteIconMove.Start(m_faderSpriteIconMove.GetCurValue(), 0.0f, 0.1f);

        if(m_tranAlramIcon != null)
        {
            m_faderAlramIconMove.Start(m_faderAlramIconMove.GetCurValue(), 72.0f, 0.1f);
        }

        fAddWidth += 180.0f;
    }

    public void OnClick(ref float fAddWidth)
    {
        RUITools.SetActive(m_spriteOn, true);
        RUITools.SetActive(m_labelName, true);

        m_faderSpriteBGWidth.Start(m_faderSpriteBGWidth.GetCurValue(), 240.0f, 0.1f);
        // An opened button centres at the offset plus 120, half of 240. Its icon rises by 17 and
        // the alarm icon moves to x 102.
        m_faderSpriteBGMove.Start(m_faderSpriteBGMove.GetCurValue(), fAddWidth + 120.0f, 0.1f);
        m_faderSpriteIconSize.Start(m_faderSpriteIconSize.GetCurValue(), 70.0f, 0.1f);
        m_faderSpriteIconMove.Start(m_faderSpriteIconMove.GetCurValue(), 17.0f, 0.1f);

        if(m_tranAlramIcon != null)
        {
            m_faderAlramIconMove.Start(m_faderAlramIconMove.GetCurValue(), 102.0f, 0.1f);
        }
        fAddWidth += 240.0f;
    }

    public void OnOff(ref float fAddWidth)
    {
        RUITools.SetActive(m_spriteOn, false);
        RUITools.SetActive(m_labelName, false);

        m_faderSpriteBGWidth.Start(m_faderSpriteBGWidth.GetCurValue(), 160.0f, 0.1f);
        m_faderSpriteBGMove.Start(m_faderSpriteBGMove.GetCurValue(), fAddWidth + 80.0f, 0.1f);
        m_faderSpriteIconSize.Start(m_faderSpriteIconSize.GetCurValue(), 56.0f, 0.1f);
        m_faderSpriteIconMove.Start(m_faderSpriteIconMove.GetCurValue(), 0.0f, 0.1f);

        if(m_tranAlramIcon != null)
        {
            m_faderAlramIconMove.Start(m_faderAlramIconMove.GetCurValue(), 62.0f, 0.1f);
        }
        
        fAddWidth += 160.0f;
    }

    public void OnUpdate()
    {
        if(m_faderSpriteBGWidth.IsDoing() == false) return;

        m_faderSpriteBGWidth.Update(Time.deltaTime);
        m_faderSpriteBGMove.Update(Time.deltaTime);
        m_faderSpriteIconSize.Update(Time.deltaTime);
        m_faderSpriteIconMove.Update(Time.deltaTime);
        if(m_tranAlramIcon != null)
        {
            m_faderAlramIconMove.Update(Time.deltaTime);
        }
        
        // Widths and the icon y are truncated to whole units, while the button x and alarm x keep
        // fractional values.
        m_spriteNormal.width = (int)m_faderSpriteBGWidth.GetCurValue();
        m_spriteOn.width = (int)m_faderSpriteBGWidth.GetCurValue();
        m_spriteIcon.width = (int)m_faderSpriteIconSize.GetCurValue();
        Vector3 vLocal = m_tranIcon.localPosition;
        vLocal.y = (int)m_faderSpriteIconMove.GetCurValue();
        m_tranIcon.localPosition = vLocal;
        
        Vector3 vBoxSize = m_ColBox.size;
        vBoxSize.x = (int)m_faderSpriteBGWidth.GetCurValue();
        m_ColBox.size = vBoxSize;

        Vector3 vMeneLocal = m_tran.localPosition;
        vMeneLocal.x = m_faderSpriteBGMove.GetCurValue();
        m_tran.localPosition = vMeneLocal;

        if(m_tranAlramIcon != null)
        {
            Vector3 vIconLocal = m_tranAlramIcon.localPosition;
            vIconLocal.x = m_faderAlramIconMove.GetCurValue();
            m_tranAlramIcon.localPosition = vIconLocal;
        }
    }

}
