/*
 * Redeems typed coupon codes by downloading small JSON files from a coupon host. RequestCouponData
 * is a coroutine: it opens a screen block, loads a link table once so that a short link name can
 * stand in for the real coupon name, and rejects coupons already marked as used. It then fetches
 * "{code}.json", parses the fields into a coupon record, and hands that record to OnCouponResult.
 * OnCouponResult checks the platform flag and the expiry date, grants the item and records the
 * coupon as used. A status field moves from request to response to complete, or to error.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSONV;

using nonstopCommon.Data.Engine;
using nonstopCommon.Data;

/// <summary>
/// This is deserialised with JsonUtility from the "couponnamelink" file, so the field names must
/// match that file's keys.
/// </summary>
[System.Serializable]
public class CouponNameLink
{
    [System.Serializable]
    public class CouponNameLinkInfo
    {
        public string strCouponLinkName;
        public string strCouponName;
    }

    public List<CouponNameLinkInfo> m_listCouponNameLink = new List<CouponNameLinkInfo>();

    //-------------------------------------------------------------
	// 쿠폰 링크 번호를 치면 쿠폰번호 반환
    //-------------------------------------------------------------
    public string GetCouponNameLink(string strCouponName)
    {
        // The search is linear and the first match wins. Input with no matching link name is
        // returned unchanged, so real coupon names pass straight through.
        int nMaxCount = m_listCouponNameLink.Count;
        for(int i = 0; i < nMaxCount; ++i)
        {
            if (m_listCouponNameLink[i].strCouponLinkName == strCouponName)
            {
                strCouponName = m_listCouponNameLink[i].strCouponName;
                break;
            }
        }

        return strCouponName;
    }
}

//---------------------------------------------------------
public class CouponManager
{
    //---------------------------------------------------------
    public enum COUPON_STATUS
    {
        UNKNOWN         = 0,
        REQ_COUPON      = 1,    // 통신을 시작
        RES_COUPON      = 2,    // 통신결과를 받음. 쿠폰값 있음

        COMPLETE_COUPON = 3,    // 다운로드 완료 (성공)

        ERROR_COUPON    = 4,    // 통신에러

        DONE_COUPO      = 5,    // 다운로드 완료 쿠폰데이터 내려가 있음
    };

    //---------------------------------------------------------
    public static string KEY_UNIQUE      = "unique";
    public static string KEY_TITLENAME   = "titlename";    
    public static string KEY_DESCRIPTION = "description";
    public static string KEY_GOOGLE      = "google";    
    public static string KEY_APPLE       = "apple";     
    public static string KEY_ONESTORE    = "onestore";  
    public static string KEY_TEST        = "test";      
    public static string KEY_CNUMBER     = "coupon";      
    public static string KEY_ITEM_INDEX  = "item_index";    
    public static string KEY_ITEM_COUNT  = "item_count";    
    public static string KEY_LIMITE_DATE = "limite_date";
    public static string KEY_STRING_PARAM = "strparam";

    /// <summary>
    /// {0} is replaced with either the link-table name or the resolved coupon name.
    /// </summary>
    public static string NONSTOP_COUPON_URL = "http://coupons.example/{0}.json";

    CouponManager.COUPON_STATUS m_couponStatus;

    CouponNameLink m_couponNameLink = new CouponNameLink();

    //---------------------------------------------------------
    public CouponManager()
    {
    }

    //---------------------------------------------------------
    private void setCouponStatus(CouponManager.COUPON_STATUS patchStatus)
    {
        m_couponStatus = patchStatus;
    }

    //---------------------------------------------------------
    public CouponManager.COUPON_STATUS getCouponStatus()
    {
        return m_couponStatus;
    }

    //---------------------------------------------------------
    public IEnumerator RequestCouponData(string strCouponNumber, PopUpManager popupManager, bool bGift)
    {
        // block UI
        popupManager.OpenPopUpUI(UI_ID.UI_SCREEN_BLOCK);

        if (m_couponNameLink == null)
            m_couponNameLink = new CouponNameLink();

        // The link table is downloaded only while the list is empty. If the download fails, the
        // list stays empty, and the next request tries again.
        if (m_couponNameLink.m_listCouponNameLink.Count == 0)
        {
            GlobalFuntion.strLocal.Clear();
            GlobalFuntion.strLocal.AppendFormat(NONSTOP_COUPON_URL, "couponnamelink");

            string strCouponLinkURL = GlobalFuntion.strLocal.ToString();

            WWW wwwCouponLink = new WWW(strCouponLinkURL);

            yield return wwwCouponLink;

            if (wwwCouponLink.error == null)
            {
                m_couponNameLink = JsonUtility.FromJson<CouponNameLink>(wwwCouponLink.text);
            }
        }

        // Typed input is resolved to a real coupon name before the used-coupon check and before
        // the coupon fetch.
        if (m_couponNameLink != null)
            strCouponNumber = m_couponNameLink.GetCouponNameLink(strCouponNumber);


        // 이미 사용한 쿠폰인지 검사
        if (UnitySingleton<PlayerGameInfo>.Instance.IsUsedCouponNumber(strCouponNumber) == true)
        {
            // The used-coupon check happens before any network request for the coupon itself.
            popupManager.GetPopUpUI(UI_ID.UI_SCREEN_BLOCK).Close();
            UIMessageBoxOK messageBoxOK = (UIMessageBoxOK)PopUpManager.Instance.OpenPopUpUI(UI_ID.UI_MESSAGEBOX_YSE);
            messageBoxOK.SetInfo(NonStopDataManager.ToLocalize("$strKey_UI_Information"), NonStopDataManager.ToLocalize("$strKey_UI_Coupon_Used_Description"), NonStopDataManager.ToLocalize("$strKey_UI_OK"), null, null);
        }
        else
        {
            // 서버와 통신
            setCouponStatus(COUPON_STATUS.REQ_COUPON);

            GlobalFuntion.strLocal.Clear();
            GlobalFuntion.strLocal.AppendFormat(NONSTOP_COUPON_URL, strCouponNumber);

            string strURL = GlobalFuntion.strLocal.ToString();
            WWW www = new WWW(strURL);

            yield return www;

            setCouponStatus(COUPON_STATUS.RES_COUPON);

            stCouponData couponData;

            // Every field of the local coupon struct is set, so it is fully assigned before it is
            // passed by value. Fields that the JSON omits keep these empty or zero defaults.
            couponData.strUniqueID      = string.Empty;
            couponData.strTitleName     = string.Empty;
            couponData.strDescription   = string.Empty;
            couponData.nGoogle          = 0;
            couponData.nApple           = 0;
            couponData.nOnestore        = 0;
            couponData.nTest            = 0;
            couponData.strCouponNumber  = string.Empty;
            couponData.nItemIndex       = 0;
            couponData.dItemCount       = 0;
            couponData.strLimiteDate    = string.Empty;
            couponData.strParam         = string.Empty;
            // The status at this point is RES_COUPON. An error response overwrites it with
            // ERROR_COUPON below, and that value is what OnCouponResult checks.
            couponData.couponState      = m_couponStatus;

            if (www.error == null)
            {
                OnRecvCouponData(couponData, www.text, popupManager, bGift);
            }
            else
            {
                setCouponStatus(COUPON_STATUS.ERROR_COUPON);
                Debug.LogWarning("Patch Fail (" + www.error + ")");
                couponData.couponState = m_couponStatus;
                OnCouponResult(couponData, popupManager);
            }
        }
    }

    //-------------------------------------------------------------
    private void OnRecvCouponData(stCouponData couponData, string strCouponData, PopUpManager popupManager, bool bGift)
    {
        // The top-level JSON value must be an object, or the cast to a dictionary fails.
        var json = (Dictionary<string, object>)Json.Deserialize(strCouponData);

        if (json == null) return;

        couponData.strTitleName     = GetParseValue(json, KEY_TITLENAME  );
        couponData.strDescription   = GetParseValue(json, KEY_DESCRIPTION);
        couponData.strUniqueID      = GetParseValue(json, KEY_UNIQUE     );
        couponData.nGoogle          = GetParseValueInt(json, KEY_GOOGLE     );
        couponData.nApple           = GetParseValueInt(json, KEY_APPLE      );
        couponData.nOnestore        = GetParseValueInt(json, KEY_ONESTORE   );
        couponData.nTest            = GetParseValueInt(json, KEY_TEST       );
        couponData.strCouponNumber  = GetParseValue(json, KEY_CNUMBER );
        couponData.nItemIndex       = GetParseValueInt(json, KEY_ITEM_INDEX );
        couponData.dItemCount       = GetParseValueDouble(json, KEY_ITEM_COUNT );
        couponData.strLimiteDate    = GetParseValue(json, KEY_LIMITE_DATE   );
        couponData.strParam         = GetParseValue(json, KEY_STRING_PARAM   );
        // The status is copied before COMPLETE_COUPON is set, so the result handler still sees
        // RES_COUPON.
        couponData.couponState      = m_couponStatus;
        
        if (bGift)
            OnGiftResult();
        else
            OnCouponResult(couponData, popupManager);

        setCouponStatus(COUPON_STATUS.COMPLETE_COUPON);
    }

    //---------------------------------------------------------------------
    // 파일에서 읽어온 파라미터 중에 원하는 이름이 있는지 검색하고 값을 반환한다.
	// 문자열로 바로 가져온다.
    //---------------------------------------------------------------------
    private string GetParseValue(Dictionary<string, object> parameters, string propertyName )
    {
        object value;
        if ( parameters.TryGetValue( propertyName, out value ))
        {
            // A key that is present but has a null JSON value would make the ToString call fail. A
            // missing key gives an empty string.
            return value.ToString();
        }

        return string.Empty;
    }

    //---------------------------------------------------------------------
    // 파일에서 읽어온 파라미터 중에 원하는 이름이 있는지 검색하고 값을 반환한다.
	// INT로 변경하여 가져온다.
    //---------------------------------------------------------------------
    private int GetParseValueInt(Dictionary<string, object> parameters, string propertyName)
    {
        object value;
        if (parameters.TryGetValue(propertyName, out value))
        {
            // The stored value's text must parse as an integer. Text such as "1.5" makes int.Parse
            // throw. A missing key gives 0.
            return int.Parse(value.ToString());
        }

        return 0;
    }

    //---------------------------------------------------------------------
    // 파일에서 읽어온 파라미터 중에 원하는 이름이 있는지 검색하고 값을 반환한다.
	// double로 변경하여 가져온다.
    //---------------------------------------------------------------------
    private double GetParseValueDouble(Dictionary<string, object> parameters, string propertyName)
    {
        object value;
        if (parameters.TryGetValue(propertyName, out value))
        {
            // A missing key gives 0, so a coupon without an item count adds nothing.
            return double.Parse(value.ToString());;
        }

        return 0;
    }

    //-------------------------------------------------------------
    private void OnCouponResult(stCouponData c, PopUpManager popupManager)
    {
        // block close
        UIPopUp block = popupManager.GetPopUpUI(UI_ID.UI_SCREEN_BLOCK);

        if (block != null)
            block.Close();

        // 잘못된 쿠폰번호 또는 인터넷 연결 에러
        if (c.couponState == COUPON_STATUS.ERROR_COUPON)
        {
            UIMessageBoxOK messageBoxOK = (UIMessageBoxOK)popupManager.OpenPopUpUI(UI_ID.UI_MESSAGEBOX_YSE);
            messageBoxOK.SetInfo(NonStopDataManager.ToLocalize("$strKey_UI_Warning"), NonStopDataManager.ToLocalize("$strKey_UI_Coupon_Error_Network"), NonStopDataManager.ToLocalize("$strKey_UI_OK"), null, null);
        }
        else
        {
            bool bResult = true;

            // A coupon is usable only when its "google" flag equals exactly 1. The other platform
            // flags are parsed but not checked here.
            if (c.nGoogle != 1)
                bResult = false;

            if (c.strLimiteDate != string.Empty)
            {
                // The date string is read as YYYYMMDD: characters 0 to 3 are the year, 4 to 5 the
                // month and 6 to 7 the day. One day is added, so the coupon stays valid until
                // midnight at the end of its last day. An empty string means no expiry.
                System.DateTime date = new System.DateTime(int.Parse(c.strLimiteDate.Substring(0, 4)), int.Parse(c.strLimiteDate.Substring(4, 2)), int.Parse(c.strLimiteDate.Substring(6, 2))).AddDays(1);
                if (date < System.DateTime.Now)
                    bResult = false;
            }
            
            // 쿠폰 조건 검사
            if (bResult == false)
            {
                UIMessageBoxOK messageBoxOK = (UIMessageBoxOK)popupManager.OpenPopUpUI(UI_ID.UI_MESSAGEBOX_YSE);
                messageBoxOK.SetInfo(NonStopDataManager.ToLocalize("$strKey_UI_Warning"), NonStopDataManager.ToLocalize("$strKey_UI_Coupon_Error_Unavailable"), NonStopDataManager.ToLocalize("$strKey_UI_OK"), null, null);

                bResult = false;
            }
            else
            {
                // 아이템을 주자!
                rtDataItem dataItem = (rtDataItem)NonStopDataManager.GetMethod().GetData(rtDataEnum.GROUP.Item, c.nItemIndex);

                UnitySingleton<ContentsManager>.Instance.AddItem(dataItem, c.dItemCount);
                
                UIBaseReward uiReward = (UIBaseReward)popupManager.OpenPopUpUI(UI_ID.UI_BASE_REWARD);
                GlobalFuntion.strLocal.Clear();
                GlobalFuntion.strLocal.AppendFormat(NonStopDataManager.ToLocalize("$strKey_UI_Coupon_RewardResult_Description"), NonStopDataManager.ToLocalize(dataItem.m_strName), UIFuntion.GetMeasureString(c.dItemCount));

                uiReward.SetInfo(dataItem, c.dItemCount, NonStopDataManager.ToLocalize("$strKey_UI_Congratulation"), GlobalFuntion.strLocal.ToString());

                // The coupon number stored as used comes from the JSON "coupon" field, not from
                // the code the player typed.
                UnitySingleton<PlayerGameInfo>.Instance.SetUseCouponNumber(c.strCouponNumber);
            }
        }
    }

    //-------------------------------------------------------------
    private void OnGiftResult()
    {

    }
}
