/*
 * One row of the title list, shown in one of three looks: obtained, unobtained but confirmed, or
 * secret (unconfirmed). SetData stores the title and the confirm flag before calling SetStateType,
 * SetInfo and SetConfirm; the first two read m_bConfirm, so that order matters. Clicking the
 * detail button passes this row to the listener set by SetEvent, which can then read the data, the
 * confirm flag and the ability text back from the row.
 */
using UnityEngine;
public class UITitleNameItem : UIListItemBase
{
    //칭호 리스트
    nonstopCommon.Data.rtDataTitleName m_TitleNameData = null;
    /// <summary>
    /// Defaults to true; SetData overwrites it.
    /// </summary>
    bool m_bConfirm = true;

    public UISprite m_spriteBG;

    public UILabel m_labelNo;
    public UISprite m_spriteNo;

    public UILabel m_labelGet;
    public UISprite m_spriteGet;

    public UILabel m_labelName;
    public UISprite m_spriteName;

    public UILabel m_labelAbility;

    public GameObject m_objInfo;
    public GameObject m_objQMark;

    NonStopEventListenerUITitleNameItemParam OnTitleNameDetailInfoEvent;

    protected override void SetLocalize()
    {
        m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_EntryPrize_None");///아이템 정보 팝업없음
    }

    public void SetEvent(NonStopEventListenerUITitleNameItemParam titleNameDetailInfoEvent)
    {
        OnTitleNameDetailInfoEvent = titleNameDetailInfoEvent;
    }

    public void SetData(nonstopCommon.Data.rtDataTitleName titleNameData, bool bGet, bool bConfirm = true)
    {
        m_TitleNameData = titleNameData;
        m_bConfirm = bConfirm;

        SetStateType(bGet);
        SetInfo(bGet);
        SetConfirm(m_bConfirm);
    }

    private void SetStateType(bool bGet)
    {
        // Obtained wins over confirm, so an obtained title always gets the first look whatever its
        // confirm flag.
        if (bGet == true)
        {
            //TitleNameGet
            RUITools.SetSprite(m_spriteBG, "Title_List_Back_01");
            RUITools.SetSprite(m_spriteNo, "Grade_01");
            m_spriteNo.alpha = 1.0f;

            m_labelGet.color = TelrariaMath.GetColor(240.0f, 232.0f, 206.0f);
        }
        else if (m_bConfirm)
        {
            //TitleNameUnGet
            RUITools.SetSprite(m_spriteBG, "Title_List_Back_02");
            RUITools.SetSprite(m_spriteNo, "Grade_05");
            // 204/255 gives an alpha of 0.8.
            m_spriteNo.alpha = (float)(204.0f / 255.0f);

            m_labelGet.color = TelrariaMath.GetColor(238.0f, 134.0f, 102.0f);
        }
        else
        {
            //SecretTitleName
            RUITools.SetSprite(m_spriteBG, "Title_List_Back_03");
            RUITools.SetSprite(m_spriteNo, "Grade_03");
            m_spriteNo.alpha = (float)(204.0f / 255.0f);

            m_labelGet.color = TelrariaMath.GetColor(102.0f, 188.0f, 238.0f);
        }
    }
    private void SetInfo(bool bGet)
    {
        //획득 상태 텍스트
        RUITools.SetLabelText(m_labelNo, m_TitleNameData.m_Order);
        // Obtained rows dim their text: the number to 0.2 and the name and abilities to 0.5.
        m_labelNo.alpha = bGet ? 0.2f : 0.8f;

        //명칭명
        RUITools.SetActive(m_spriteName, bGet);
        RUITools.SetLabelText(m_labelName, NonStopDataManager.ToLocalize(m_TitleNameData.m_strName));
        m_labelName.alpha = bGet ? 0.5f : 1.0f;

        //능력치 조회
        GlobalFuntion.strLocal.Clear();
        // Each entry is written as name, plus sign, value and mark, and entries are joined by ",
        // ". m_AbilityValue is indexed in step with m_AbilityType, so it must be at least as long.
        for (int i = 0; i < m_TitleNameData.m_AbilityType.Length; ++i)
        {
            if (i > 0)
                GlobalFuntion.strLocal.Append(", ");

            UIFuntion.stUIAbilityString stAbility = UIFuntion.GetAbilityStringAndValueString(m_TitleNameData.m_AbilityType[i], m_TitleNameData.m_AbilityValue[i], true);
            GlobalFuntion.strLocal.AppendFormat("{0} +{1}{2}", stAbility.m_strName, stAbility.m_strValue, stAbility.m_strMark);
        }
        RUITools.SetLabelText(m_labelAbility, GlobalFuntion.strLocal);
        m_labelAbility.alpha = bGet ? 0.5f : 1.0f;

        //획득상태 판넬
        RUITools.SetActive(m_spriteGet, !bGet);
        RUITools.SetSprite(m_spriteGet, m_bConfirm ? "Ranking_List_Back_04" : "Ranking_List_Back_06");
        RUITools.SetLabelText(m_labelGet, bGet ? NonStopDataManager.ToLocalize("$strKey_UI_TitleName_Tab_Geted") : NonStopDataManager.ToLocalize("$strKey_UI_TitleName_Tab_UnGeted"));

    }

    private void SetConfirm(bool bConfirm)
    {
        // Confirmed titles show the info object; unconfirmed ones show the question mark instead.
        RUITools.SetActive(m_objInfo, bConfirm);
        RUITools.SetActive(m_objQMark, !bConfirm);
    }

    //상세정보 눌렀을시
    public void OnClickDetailInfo()
    {
        if (OnTitleNameDetailInfoEvent != null)
        {
            OnTitleNameDetailInfoEvent(this);
        }
    }

    #region Get, Set
    public nonstopCommon.Data.rtDataTitleName GetTitleNameData()
    {
        return m_TitleNameData;
    }

    public bool GetConfirm()
    {
        return m_bConfirm;
    }

    public string GetTitleNameAbilityString()
    {
        // Returns whatever SetInfo last put in the ability label.
        return m_labelAbility.text;
    }

    #endregion
}
