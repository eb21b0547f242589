/*
 * Animates one card: two Fader objects, advanced in Update each frame, ease its position and its
 * Z-axis angle. OpenCard checks the open and ready flags, fires the open-card callback, removes
 * the loop effect and starts OpenCardEffect. That coroutine plays the open effect, the flip clip,
 * the rotation effect and a sound. It then sets the opened flag and fires the opened callback.
 * SetEvent supplies the callbacks, SetCardInfo resets the card face down, and CloseCard hides it.
 */
using System.Collections;
using UnityEngine;

public class UICardItem : UIItem
{
    public GameObject m_objCardItem;
    public UIPanel m_panel;
    public Animation m_aniCardOpen;
    public UISprite m_spriteBG;

    /// <summary>
    /// Eases a value from 0 to 1, and Update scales the move offset by it.
    /// </summary>
    private Fader m_faderMove = new Fader();
    private Fader m_faderRotation = new Fader();

    private Vector3 m_vStart;
    /// <summary>
    /// Holds the offset from m_vStart to the target, not the target itself.
    /// </summary>
    private Vector3 m_vMove;
    /// <summary>
    /// The current angle in degrees around the Z axis, so that a new rotation starts from where the
    /// last one stopped.
    /// </summary>
    private float m_fRotation = 0.0f;

    private GameObject m_objEffectLoop;
    private GameObject m_objEffectRot;

    protected bool m_bSpread = false;
    protected bool m_bOpen = false;
    protected bool m_bOpened = false;
    protected bool m_bReady = true;

    public void SetEvent(NonStopEventListenerUICardItemParam openCardEvent, NonStopEventListenerUICardItemParam openItemCardEvent, NonStopEventListenerUICardItemParam openedCardEvent)
    {
        OnOpenCardEvent = openCardEvent;
        OnOpenItemCardEvent = openItemCardEvent;
        OnOpenedCardEvent = openedCardEvent;
    }

    protected void SetCardInfo()
    {
        // Panel depth is 301 plus m_Index, so index 2 gets 303 and higher indexes draw on top.
        this.SetDepth(301 + m_Index);
        RUITools.SetActive(m_objCardItem, false);
        m_bSpread = false;
        m_bOpen = false;
        m_bOpened = false;
        m_fRotation = 0.0f;
        m_tran.localRotation = Quaternion.identity;
        RUITools.SetSprite(m_spriteBG, GetCardBackImageName(), false);
        // Ends any running move, so a reset card is not carried on toward an old target.
        m_faderMove.ForceEnd();
    }

    public void SetMove(Vector3 vTargetPos, float fTime = 0.2f)
    {
        m_vStart = m_tran.localPosition;
        m_vMove = vTargetPos - m_tran.localPosition;
        // For example, moving from (0,0,0) to (100,0,0), a fader value of 0.5 places the card at
        // (50,0,0).
        m_faderMove.Start(0, 1, fTime, TelrariaMath.EaseType.easeInOutQuad);
        m_bSpread = true;
    }

    public void SetMove(Vector3 vStartPos, Vector3 vTargetPos)
    {
        m_tran.localPosition = vStartPos;
        SetMove(vTargetPos);
        // Clears the flag that the other overload has just set, so a card placed and then moved is
        // not counted as spread.
        m_bSpread = false;
    }

    public void SetRotation(float fRotation, float fTime = 0.2f)
    {
        m_faderRotation.Start(m_fRotation, fRotation, fTime, TelrariaMath.EaseType.easeInOutQuad);
    }

    protected override void Update()
    {
        if (m_faderMove.IsDoing())
        {
            m_faderMove.Update(Time.deltaTime);
            Vector3 vMove = m_vMove * m_faderMove.GetCurValue();
            m_tran.localPosition = m_vStart + vMove;
        }

        if (m_faderRotation.IsDoing())
        {
            m_faderRotation.Update(Time.deltaTime);
            m_fRotation = m_faderRotation.GetCurValue();
            m_tran.localRotation = Quaternion.AngleAxis(m_fRotation, Vector3.forward);
        }
    }

    public void OpenCard()
    {
        // Ignores repeat calls while the card is open, and any call while m_bReady is false.
        if (m_bOpen || !m_bReady)
            return;

        if (this.OnOpenCardEvent != null)
            this.OnOpenCardEvent(this);

        m_bOpen = true;
        EffectManager.DelEffectInPool(m_objEffectLoop, false);
        StartCoroutine(OpenCardEffect());
    }

    public IEnumerator OpenCardEffect()
    {
        EffectManager.AddEffectInPool(GetOpenEffectName(), m_tran);
        yield return new WaitForSeconds(0.2f);
        m_aniCardOpen.Play("gachacard_rot");

        // Waits one frame, then checks each frame until the flip clip ends.
        yield return null;

        while (m_aniCardOpen.isPlaying)
            yield return null;

        yield return new WaitForSeconds(0.1f);

        m_objEffectRot = EffectManager.AddEffectInPool(GetOpenedEffectName(), m_tran);

		UnitySingleton<AudioManager>.Instance.SoundPlay("FX_open_card", false, false);

        yield return new WaitForSeconds(1.0f);
        // Set only at the end of the sequence, 1.3 seconds plus the clip length after the
        // coroutine starts.
        m_bOpened = true;

        if (OnOpenedCardEvent != null)
            OnOpenedCardEvent(this);
    }

    protected virtual void OpenItem()
    {
        RUITools.SetActive(m_objCardItem, true);
        RUITools.SetSprite(m_spriteBG, GetCardFrontImageName(), false);

        if (OnOpenItemCardEvent != null)
            OnOpenItemCardEvent(this);
    }

    public void CloseCard()
    {
        // Clearing m_bOpen lets OpenCard run again, but m_bOpened stays set until SetCardInfo.
        m_bOpen = false;
        RUITools.SetActive(this, false);
        EffectManager.DelEffectInPool(m_objEffectRot, true);
    }

    public void SetDepth(int nDepth)
    {
        m_panel.depth = nDepth;
    }

    public int GetDepth()
    {
        return m_panel.depth;
    }

    /// <summary>
    /// Subclasses can override these four names to change the effects and card sprites.
    /// </summary>
    protected virtual string GetOpenEffectName()
    {
        return "outgame_gamble_Open";
    }

    protected virtual string GetOpenedEffectName()
    {
        return "outgame_gamble_Rotation";
    }

    protected virtual string GetCardFrontImageName()
    {
        return "Card_Front";
    }

    protected virtual string GetCardBackImageName()
    {
        return "Card_Back";
    }

    public bool IsOpen() { return m_bOpen; }
    public bool IsOpened() { return m_bOpened; }
    public bool IsMoving() { return m_faderMove.IsDoing(); }

    protected NonStopEventListenerUICardItemParam OnOpenCardEvent;
    protected NonStopEventListenerUICardItemParam OnOpenItemCardEvent;
    protected NonStopEventListenerUICardItemParam OnOpenedCardEvent;
}
