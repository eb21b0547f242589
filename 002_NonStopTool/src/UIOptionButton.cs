/*
 * Button-style option row whose click is forwarded to the callback passed to Init. SetOptionType
 * picks the button sprite and label, plus the last-save display for the cloud-data row. The icon
 * sprite shows only on the FacebookLike row, and the secret-reward marker only while
 * SetActiveSecretReward has turned it on.
 */
using nonstopCommon.Data;
using UnityEngine;

public class UIOptionButton : UIOptioinItem
{
    public UIButton m_btnOption;
    public UILabel m_labelButtonName;
    public UISprite m_spriteButtonIcon;
    public UILabel m_labelCloudName;
    public UILabel m_labelCloudLastSaveTime;
    public GameObject m_objSecretReward;

    private NonStopEventListener OnClickOptionButtonEvent;

    public void Init( NonStopEventListener clickOptionButtonEvent)
    {
        OnClickOptionButtonEvent = clickOptionButtonEvent;
        
        // Init hides the marker, so callers have to call SetActiveSecretReward after Init.
        RUITools.SetActive(m_objSecretReward, false);
    }

    public override void SetOptionType(OptionType eType)
    {
        // The base call stores the type first, so SetButtonName below can check it.
        base.SetOptionType(eType);

        m_btnOption.normalSprite = UIFuntion.GetOptionButtonSpriteName(eType);
        SetButtonName(UIFuntion.GetOptionButtonName(eType));
        
        RUITools.SetActive(m_labelOptionItemName, !(eType == OptionType.OT_CloudData) );
        RUITools.SetActive(m_labelCloudName, eType == OptionType.OT_CloudData);
        if (eType == OptionType.OT_CloudData)
        {
            RUITools.SetLabelText(m_labelCloudName, UIFuntion.GetOptionName(eType));
            string strLastSaveDate = CloudDataManager.Instance.GetCloundLastSaveDateTime();
            RUITools.SetLabelText(m_labelCloudLastSaveTime, strLastSaveDate);
            // With no recorded save time, the cloud label is hidden again and the normal name
            // label shows instead.
            if (strLastSaveDate == string.Empty)
            {
                RUITools.SetActive(m_labelCloudName, false);
                RUITools.SetActive(m_labelOptionItemName, true);
            }
        }
    }

    public void SetButtonName(string strName)
    {
        RUITools.SetLabelText(m_labelButtonName, strName);
        if (m_eOptionType == OptionType.OT_FacebookLike)
        {
            RUITools.SetActive(m_spriteButtonIcon, true);
            RUITools.SetSprite(m_spriteButtonIcon, UIFuntion.GetOptionButtonIconName(m_eOptionType), false);
        }
        else
        {
            RUITools.SetActive(m_spriteButtonIcon, false);
        }
    }

    public void OnClickButton()
    {
        if ( OnClickOptionButtonEvent != null )
        {
            OnClickOptionButtonEvent();
        }
    }

    public void SetActiveSecretReward(bool bActive)
    {
        RUITools.SetActive(m_objSecretReward, bActive);
    }
}
