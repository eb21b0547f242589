/*
 * Language picker popup that, on the first SetInfo, lays out one radio button per entry of
 * LanguageCode.m_arrayLanguage in a grid of up to three columns, with the current language
 * checked. Picking a radio records its language and unchecks the others. Close then passes the
 * recorded language, changed or not, to the SetEvent callback.
 */
using nonstopCommon.Data.Engine;
using System.Collections.Generic;
using UnityEngine;

public class UIOptionSelectLanguage : UIPopUp
{
    public UISprite m_spriteBG;
    public Transform m_tranSelect;
    public GameObject m_objPrefabs;

    NonStopEventListeneEnumTableParam OnSelectDoneEvent;

    struct stLanguageInfo
    {
        public UIRadioButton m_UIRadiobutton;
        public rtDataEnum.TABLE m_LanguageTableType;
    };

    List<stLanguageInfo> m_listLanguage = new List<stLanguageInfo>();
    /// <summary>
    /// Display names are looked up by the same index as LanguageCode.m_arrayLanguage. The two
    /// arrays therefore have to be in the same order, and this one at least as long.
    /// </summary>
    string[] m_arrayStringLanguage = new string[] {"Enghlish",
                                            "한국어",
                                            "中文(简体)",
                                            "中文(繁體)",
                                            "Русский",
                                            "Indonesia",
                                            "tiếng việt"};
    rtDataEnum.TABLE m_selectLanguage = rtDataEnum.TABLE.LanguageEnglish;

    public override UI_ID GetPopUIID()
    {
        return UI_ID.UI_OPTION_SELECT_LANGUAGE;
    }

    protected override void SetLocalize()
    {
        m_labelLocalize[0].text = NonStopDataManager.ToLocalize("$strKey_UI_Option_TranslationHelp");
    }

    public void SetEvent(NonStopEventListeneEnumTableParam selectDoneEvent)
    {
        OnSelectDoneEvent = selectDoneEvent;
    }

    public void SetInfo()
    {
        // The current language is re-read on every call, but the buttons are built only the first
        // time.
        m_selectLanguage = LanguageCode.GetToTable();

        // 최초 생성
        if (m_listLanguage.Count == 0)
        {
            for (int n = 0; n < LanguageCode.m_arrayLanguage.Length; ++n)
            {
                CreateSelectLanguage(LanguageCode.m_arrayLanguage[n], m_arrayStringLanguage[n], n,
                    LanguageCode.m_arrayLanguage.Length,
                    (m_selectLanguage == LanguageCode.m_arrayLanguage[n]));
            }

            // Height is 60 per row plus 266. For 7 languages that is (7 / 3 + 1) * 60 + 266 = 446.
            m_spriteBG.height = (LanguageCode.m_arrayLanguage.Length / 3 + 1) * 60 + 166 + 100;
        }
    }

    void CreateSelectLanguage(rtDataEnum.TABLE languageType, string strLanguage, int nIndex, int nAll, bool bCheck)
    {
        GameObject obj = GameObject.Instantiate(m_objPrefabs) as GameObject;

        int nLine = (LanguageCode.m_arrayLanguage.Length / 3) + 1;
        int nCenterCount = LanguageCode.m_arrayLanguage.Length >= 3 ? 3 : LanguageCode.m_arrayLanguage.Length;
        // Index n goes to column n % 3 and row n / 3. For example, index 4 sits in column 1 of row
        // 1, with x shifted left by 37 and a -100 row step.
        int nSideIndex = nIndex % 3;
        int nUpDownIndex = nIndex / 3;

        obj.transform.parent = m_tranSelect;
        obj.transform.localPosition = new Vector3(TelrariaFuntion.GetPosForCenterSort(nCenterCount, nSideIndex, 210f) - 37, TelrariaFuntion.GetPosForCenterSort(nLine, nUpDownIndex, -100f));
        obj.transform.localScale = Vector3.one;
        obj.transform.localRotation = Quaternion.identity;

        stLanguageInfo languageInfo;
        languageInfo.m_LanguageTableType = languageType;
        languageInfo.m_UIRadiobutton = obj.GetComponent<UIRadioButton>();
        languageInfo.m_UIRadiobutton.Init(SelectLanguage, strLanguage);
        languageInfo.m_UIRadiobutton.SetInfo(bCheck);

        m_listLanguage.Add(languageInfo);
    }

    void SelectLanguage(UIRadioButton radio)
    {
        int nCount = m_listLanguage.Count;
        for (int n = 0; n < nCount; ++n)
        {
            // List positions match LanguageCode.m_arrayLanguage because the buttons were added in
            // that order, so n maps the clicked radio back to its language.
            if (m_listLanguage[n].m_UIRadiobutton == radio)
            {
                m_selectLanguage = LanguageCode.m_arrayLanguage[n];
            }
            else
            {
                if (m_listLanguage[n].m_UIRadiobutton != radio)
                {
                    m_listLanguage[n].m_UIRadiobutton.SetInfo(false);
                }
            }
        }
    }

    public override void Close()
    {
        base.Close();

        if (OnSelectDoneEvent != null)
        {
            OnSelectDoneEvent(m_selectLanguage);
        }
    }

    public void OnClickTranslationHelp()
    {
        Application.OpenURL("https://docs.example/translation-help");
    }
}
