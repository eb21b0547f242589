/*
 * Common base for the mini-game panels. It holds the game data, the camera and the start and
 * reward callbacks, plus a betting multiplier and its limits. Init stores these, resets the
 * multiplier to 1 and calls Open, which subclasses override to reset their own play state.
 * UpdateBatting shows the multiplier and the resulting medal payment; the buttons change the
 * multiplier within the game's maximum and the balance last passed to RefreshInfo.
 */
using UnityEngine;
using static nonstopCommon.CommDefine;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;


public abstract class UIMiniGameBase : MonoBehaviour
{
    public UIButtonEffect m_btnEffectStart;
    public UIButtonEffect m_btnEffectPlus;
    public UIButtonEffect m_btnEffectMinus;
    public UIButtonEffect m_btnEffectMaxBatting;
    public UIButtonEffect m_btnEffectClearBatting;

    public UILabel m_labelBetting;
    public UILabel m_labelPaymentCount;
    public UILabel[] m_labelLocalize;

    public abstract MiniGameType GetMiniGameType();
    protected rtDataMiniGame m_MiniGameData;
    protected Camera m_MiniGameCamera;
    protected NonStopEventListenerMiniGameDataIntParam OnMiniGameStartEvent;
    protected NonStopEventListeneItemDataDoubleParam OnMiniGameRewardEvent;

    /// <summary>
    /// Medal balance set by RefreshInfo. Only the betting limits read it; this class never deducts
    /// from it.
    /// </summary>
    protected double m_dMedalCount;
    protected int m_nBattingCount = 1;
    protected virtual void Awake()
    {
        // Subclasses fill m_labelLocalize in their override, and it runs once on Awake.
        SetLocalize();
    }
    protected virtual void SetLocalize()
    {
    }

    protected virtual void Start()
    {
    }
    public virtual void Init(rtDataMiniGame miniGameData, Camera setCamera, NonStopEventListenerMiniGameDataIntParam miniGameStart, NonStopEventListeneItemDataDoubleParam miniGameReward)
    {
        m_MiniGameData = miniGameData;
        OnMiniGameStartEvent = miniGameStart;
        OnMiniGameRewardEvent = miniGameReward;
        m_MiniGameCamera = setCamera;
        m_nBattingCount = 1;
        Open();
    }

    public virtual void Open()
    {


    }

    public virtual void Close()
    {
    }

    protected virtual void UpdateBatting()
    {
        // The builder is shared, so it is cleared before the multiplier is formatted into the
        // localized pattern.
        Extentions.Clear(GlobalFuntion.strLocal);
        GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_MiniGame_Multi"), m_nBattingCount);
        RUITools.SetLabelText(m_labelBetting, GlobalFuntion.strLocal);
        RUITools.SetLabelText(m_labelPaymentCount, TelrariaFuntion.PositionalNumber(GetPaymentCount()));
    }
    protected virtual int GetPaymentCount()
    {
        // Example: a cost of 10 at multiplier 3 charges 30 medals.
        return m_MiniGameData.m_MiniGameCost * m_nBattingCount;
    }
    public virtual void OnClickBattingUp()
    {
        // Raises first and then undoes the step if it would overspend or pass the maximum. With
        // cost 10, 25 medals and multiplier 2, a rise to 3 costs 30 and is rolled back.
        ++m_nBattingCount;
        if ((GetPaymentCount() > m_dMedalCount) ||  (m_nBattingCount > m_MiniGameData.m_MiniGameMaxBatting))
        {
            --m_nBattingCount;
        }
        UpdateBatting();
    }
    public virtual void OnClickBattingDown()
    {
        // Never drops below 1; the upper limit is not checked here.
        --m_nBattingCount;
        if (m_nBattingCount < 1)
        {
            m_nBattingCount = 1;
        }
        UpdateBatting();
    }
    public virtual void OnClickBattingMax()
    {
        // Example: with a maximum of 5, cost 10 and 60 medals, 5 costs 50 and is kept.
        m_nBattingCount = m_MiniGameData.m_MiniGameMaxBatting;
        if (GetPaymentCount() > m_dMedalCount)
        {
            // Falls back to as many bets as the medals afford: 25 medals at cost 10 gives 2. Fewer
            // medals than one cost keeps the minimum of 1.
            m_nBattingCount = (int)(m_dMedalCount / m_MiniGameData.m_MiniGameCost);
            if (m_nBattingCount < 1)
            {
                m_nBattingCount = 1;
            }
        }
        UpdateBatting();
    }

    public virtual void OnClickBattingClear()
    {
        m_nBattingCount = 1;
        UpdateBatting();
    }

    public void RefreshInfo(double dCurMedalCount)
    {
        m_dMedalCount = dCurMedalCount;
    }

    /// <summary>
    /// Panels count as not playing unless they override this. The host reads it to allow or refuse
    /// closing.
    /// </summary>
    public virtual bool IsGamePlaying()
    {
        return false;
    }
}
