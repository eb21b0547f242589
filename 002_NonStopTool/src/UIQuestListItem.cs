/*
 * Displays one quest row: icon, name, description, reward icon and count, progress text and bar,
 * and a reward button whose state depends on whether the quest is done and its reward already
 * taken. SetInfo keeps the QuestInfo and refreshes every widget from it, and OnClickReward hands
 * that same QuestInfo to the callback set by Init. The query methods read the stored quest, so
 * SetInfo has to run before them.
 */
using UnityEngine;
using nonstopCommon.Data;
using static nonstopCommon.CommDefine;

public class UIQuestListItem : UIListItemBase
{
    protected QuestInfo m_QuestInfo;
    
    //UI Info	>>>>>>>>>>>>>>>>>>>>>>>	
	public UISprite 		m_spriteQuestIcon;			//아이콘
	public UILabel			m_labelQuestName;
	public UILabel			m_labelQuestDescription;	//퀘스트 설명
	public UISprite			m_spriteRewardIcon;         //보상 아이콘
	public UILabel			m_labelRewardCount;			//보상 수치
	public UILabel			m_labelConditionCount;		//진행도
	public UIProgressBar	m_progressConditionCount;	//진행도
	public UILabel 			m_labelReward;				//보상 버튼 텍스트
    public UIButtonEffect   m_UIButtonEffect;           //버튼 이펙트
    public GameObject       m_objRewarded;              //보상을 획득했을때 켜지는 객체
    
    //UI Info	<<<<<<<<<<<<<<<<<<<<<<<

    //Event	>>>>>>>>>>>>>>>>>>>>>>>
    private NonStopEventListenertQuestInfoParam OnRewardEvent;
    //Event	<<<<<<<<<<<<<<<<<<<<<<<

    //Initialize =============================================================
    public void Init( NonStopEventListenertQuestInfoParam rewardEvent )
    {
        OnRewardEvent = rewardEvent;
    }

    //Set Info ===============================================================
    public virtual void SetInfo( QuestInfo questInfo )
    {
        m_QuestInfo = questInfo;
        
        //UI
        RUITools.SetSprite( m_spriteQuestIcon, m_QuestInfo.GetQuestIconName(), false );
        RUITools.SetLabelText( m_labelQuestName, m_QuestInfo.GetQuestName() );
        RUITools.SetLabelText( m_labelQuestDescription, m_QuestInfo.GetQuestDescription( ) );

        RUITools.SetLabelText( m_labelRewardCount, TelrariaFuntion.PositionalNumber(m_QuestInfo.GetQuestRewardCount() ) );
        RUITools.SetLabelText( m_labelConditionCount, m_QuestInfo.GetQuestConditionCountProgressString( ) );
        // The progress bar is optional; the text progress is set either way.
        if( m_progressConditionCount != null )
			m_progressConditionCount.value 	= m_QuestInfo.GetQuestProgressConditionRate();
        rtDataItem rewardItem = m_QuestInfo.GetQuestRewardItem();
        // The reward icon changes only when the quest has a reward item; otherwise this reused row
        // keeps the icon of the quest it showed before.
        if ( rewardItem != null )
        {
            RUITools.SetSprite(m_spriteRewardIcon, UIFuntion.GetSpriteAtlas(m_spriteRewardIcon.atlas, rewardItem.m_itemType), rewardItem.m_strIconName, false);
        }
        RUITools.SetActive(m_objRewarded, m_QuestInfo.IsGetedReward());
        // The button effect is on only for a quest that is done and not yet rewarded, the same
        // rule OnClickReward checks.
        m_UIButtonEffect.SetEnable(!m_QuestInfo.IsGetedReward() && m_QuestInfo.IsDone());
        m_spriteQuestIcon.GrayScale(m_QuestInfo.IsGetedReward());
        // A rewarded quest shows the Rewarded text and a greyed icon; any other shows the Reward
        // text.
        RUITools.SetLabelText(m_labelReward, m_QuestInfo.IsGetedReward() ? NonStopDataManager.ToLocalize("$strKey_UI_Rewarded") : NonStopDataManager.ToLocalize("$strKey_UI_Reward"));
    }

    //Event Callback	>>>>>>>>>>>>>>>>>>>>>>>	

    //OnClickReward============================================================
    public void OnClickReward()
    {
        // Clicks on an unfinished or already rewarded quest do nothing, so the callback fires only
        // for a claimable reward.
        if( false == m_QuestInfo.IsDone( ) || m_QuestInfo.IsGetedReward( ) )
            return;

        if( OnRewardEvent != null )
        {
            OnRewardEvent( m_QuestInfo );
        }
    }
    //Event Callback	<<<<<<<<<<<<<<<<<<<<<<<

    //Data =================================================================
    public bool IsQuestDone( )
    {
        return m_QuestInfo.IsDone( );
    }

    public float IsQuestProcessRate( )
    {
        // Returns the bar's current value rather than reading the quest, so it reflects the last
        // SetInfo.
        return m_progressConditionCount.value;
    }

    public int GetAchievementListIndex( )
    {
        return m_QuestInfo.GetAchievementListIndex( );
    }
}
