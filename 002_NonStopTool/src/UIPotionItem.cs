/*
 * Potion slot that drinks automatically. SetHpInfo compares the HP fraction with the player's
 * auto-potion rate and uses a potion when HP is at or below it. Using a potion hands the item to
 * the use callback, then shows an empty message if no potions remain. Update keeps the rate label
 * and the effect in step with the rate. The label refresh reads the player info that Init stores,
 * so Init must run first.
 */
using UnityEngine;

public class UIPotionItem : UIInGameUseItem
{
    public GameObject           m_objUserPercent;

    public UILabel              m_labelUsePercent;

    PlayerGameInfo              m_getPlayerGameInfo = null;

    private float               m_fUseRate = 0.0f;
    private NonStopEventListeneGameItemInfoParam OnUsePotionItemEvent;
    protected NonStopEventListener OnBuyItemWindowOpenEvent;

    protected override void SetLocalize()
    {
        base.SetLocalize();
    }

    public void Init(PlayerGameInfo gameInfo, NonStopEventListeneGameItemInfoParam useItemEvent, NonStopEventListener buyItemWindowOpenEvent, NonStopEventListenerStringParam alramLineMessageEvent)
    {
        m_getPlayerGameInfo = gameInfo;
        base.Init(m_getPlayerGameInfo.GetPotionItem(), alramLineMessageEvent);
        OnUsePotionItemEvent = useItemEvent;
        OnBuyItemWindowOpenEvent = buyItemWindowOpenEvent;

        RUITools.SetLabelText(m_labelCount, 0);

        // effect
        if(m_EffectUseItem == null)
        {
            // When no effect is assigned, one is taken from the pool under this slot with auto
            // play turned off.
            GameObject effectObj = EffectManager.AddEffectInPool("FX_UI_posion_active", m_tran);
            m_EffectUseItem = effectObj.GetComponent<ManagedParticleRes>();
            m_EffectUseItem.SetAutoPlay(false);
        }
        m_EffectUseItem.Stop(true);

        UpdateUsePotionRateLabel();
    }

    public void SetHpInfo(double dCurHp, double dMaxHp)
    {
        if(m_getPlayerGameInfo == null) return;
        
        float fCurUsePotionHpRate = m_getPlayerGameInfo.GetCurAutoPotionRate();
        // A rate of 0 means auto potion is off. For example, 30 of 100 HP gives 0.3, which uses a
        // potion when the rate is 0.3 or higher. Zero HP never triggers a potion.
        if(fCurUsePotionHpRate == 0.0f)
            return;
        
        float fHpRate = (float)(dCurHp/dMaxHp);
        if(fHpRate <= 0.0f)
            return;

        if(fHpRate <= fCurUsePotionHpRate)
        {
            UsePotionItem();
        }
    }

    private void UsePotionItem()
    {
        if(m_ItemInfo == null) return;
        if(m_ItemInfo.GetItemCount() <= 0.0) return;
        
        if (OnUsePotionItemEvent != null) { OnUsePotionItemEvent(m_ItemInfo); }

        // Checked again after the callback, which may have lowered the count.
        if(m_ItemInfo.GetItemCount() <= 0.0)
        {
            PotionEmptyMessage();
        }
    }

    protected override void Update()
    {
        base.Update();

        UpdateUsePotionRateLabel();
    }

    private void UpdateUsePotionRateLabel()
    {
        float fCurUsePotionHpRate = m_getPlayerGameInfo.GetCurAutoPotionRate();
        bool bActive = fCurUsePotionHpRate != 0.0f;
        RUITools.SetActive(m_objUserPercent, bActive);
        ShowEffect(bActive);
        
        // The text is rebuilt only when the rate changes. A rate of 0.256 shows 25%, because the
        // value is truncated rather than rounded.
        if(fCurUsePotionHpRate == m_fUseRate) return;

        m_fUseRate = fCurUsePotionHpRate;
        GlobalFuntion.strLocal.Clear();
        GlobalFuntion.strLocal.Append((int)(fCurUsePotionHpRate * 100.0f));
        GlobalFuntion.strLocal.Append("%");
        RUITools.SetLabelText(m_labelUsePercent, GlobalFuntion.strLocal);
    }

    private void PotionEmptyMessage()
    {
        if(m_ItemInfo.GetItemCount() <= 0.0)
        {
            if(OnAlramLineMessageEvent != null) OnAlramLineMessageEvent(NonStopDataManager.ToLocalize("$strKey_UI_Message_Potion_Empty"));
        }
    }

    public void OnClickUseItem()
    {
        // With an empty stock the buy window opens. UsePotionItem still runs but returns on the
        // zero count.
        if (m_ItemInfo != null && m_ItemInfo.GetItemCount() <= 0.0)
        {
            if(OnBuyItemWindowOpenEvent != null) OnBuyItemWindowOpenEvent();
        }

        UsePotionItem();
    }
}
