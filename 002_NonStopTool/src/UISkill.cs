/*
 * Skill slot button. Init binds the skill data, the runtime cooldown info, the slot index and the
 * use callback, then shows the icon with a grey back sprite or hides both for an empty slot. Each
 * frame, Update turns the cooldown into a fill, a seconds label, the ready effect and a charge
 * count. A click reports the slot index to the callback, and OnSkillEnable toggles the collider
 * found in Start.
 */
using UnityEngine;
using nonstopCommon;
using nonstopCommon.Data;

public class UISkill : MonoBehaviour
{
    protected rtDataPlayerSkill m_skillData;
    protected SkillInfo m_skillInfo;

    private BoxCollider m_boxCollider;

    public UISprite         m_spriteIconBack;
    public UISprite         m_spriteIcon;
    public UILabel          m_labelTime;
    public UIProgressBar    m_progressSkill;
    public ManagedParticleRes m_EffectUsable;
    public GameObject       m_objCount;
    public UILabel          m_labelCount;

    private int m_nSlotIndex = 0;
    GAME_MODE_TYPE m_eGameModeType;
    protected NonStopEventListenerIntParam OnUseSkillEvent;

	// Use this for initialization
    void Start()
    {
        // Cached for OnSkillEnable, which does nothing when there is no BoxCollider.
        m_boxCollider = GetComponent<BoxCollider>();
        
        if (m_EffectUsable)
        {
            m_EffectUsable.SetAutoPlay(false);
            m_EffectUsable.Stop(true);
        }

        RUITools.SetActive(m_objCount, false);
    }

    public void Init(rtDataPlayerSkill skillData, SkillInfo skillInfo, int slotIndex, GAME_MODE_TYPE eGameModeType, NonStopEventListenerIntParam useSkillEvent)
	{
        m_skillData = skillData;
        m_skillInfo = skillInfo;
        OnUseSkillEvent = useSkillEvent;
        m_nSlotIndex = slotIndex;
        m_eGameModeType = eGameModeType;
        // The usable effect is hidden in GMT_GOLD_DUNGEON and GMT_BAR modes.
        if (m_eGameModeType == GAME_MODE_TYPE.GMT_GOLD_DUNGEON || m_eGameModeType == GAME_MODE_TYPE.GMT_BAR)
        {
            RUITools.SetActive(m_EffectUsable, false);
        }

        RUITools.SetLabelText(m_labelTime, string.Empty);

        if (skillData == null)
        {
            RUITools.SetActive(m_spriteIconBack, false);
            RUITools.SetActive(m_spriteIcon, false);
            RUITools.SetActive(m_EffectUsable, false);
        }
        else
        {
            RUITools.SetActive(m_spriteIconBack, true);
            RUITools.SetActive(m_spriteIcon, true);
            // The back sprite uses the icon name plus _b and is drawn in grey.
            RUITools.SetSprite(m_spriteIconBack, skillData.m_strIconName + "_b");
            RUITools.SetSprite(m_spriteIcon, skillData.m_strIconName);
            m_spriteIconBack.GrayScale(true);
        }
	}

    virtual protected void Update() 
    {
        if (m_skillInfo != null)
        {
            // The fill is 1 minus remaining over max. With 3 of 10 seconds left, 0.3 gives 0.7; at
            // 0 remaining the fill reaches 1 and the skill counts as ready.
            float fCoolTimePercent = m_skillInfo.GetCurCoolTime() / m_skillInfo.GetMaxCoolTime();
            m_progressSkill.value = 1.0f - (fCoolTimePercent);
        
            GlobalFuntion.strLocal.Clear();
            // Remaining seconds with one decimal, such as 2.5. When the effect exists, this label
            // is cleared again below once the skill is ready.
            GlobalFuntion.strLocal.AppendFormat("{0:0.0}", m_skillInfo.GetCurCoolTime());
            RUITools.SetLabelText(m_labelTime, GlobalFuntion.strLocal);

            if (m_EffectUsable)
            {
                if (m_progressSkill.value >= 1.0f)
                {
                    RUITools.SetLabelText(m_labelTime, string.Empty);
                    m_EffectUsable.Play();
                }
                else
                {
                    m_EffectUsable.Stop(true);
                }
            }

            // The count shows only when the skill is ready and the continue count is above 1: it
            // is hidden at 1 and shown at 2.
            RUITools.SetActive(m_objCount, m_progressSkill.value >= 1.0f && m_skillInfo.GetSkillContinueCount() > 1);
            RUITools.SetLabelText(m_labelCount, m_skillInfo.GetSkillContinueCount());
        }
    }

    public int GetSlotIndex()
    {
        return m_nSlotIndex;
    }

    virtual public void OnUseSkill()
    {
        if (OnUseSkillEvent != null) { OnUseSkillEvent(m_nSlotIndex); }
    }

    public void OnSkillEnable(bool bEnable)
    {
        if (m_boxCollider != null)
        {
            m_boxCollider.enabled = bEnable;
        }
    }
}
