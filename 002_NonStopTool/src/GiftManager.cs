/*
 * Loads a JSON array of gift coupons into a list, filters it for the current player, and removes
 * gifts as they are used. JsonDecode rebuilds the list from scratch, SetInfo then drops entries
 * that fail the player checks, and UseGiftItem removes one gift by coupon number. All three work
 * on the same m_listGiftData, which GetGiftList hands out directly, so callers see later removals.
 */
using UnityEngine;
using System.Collections.Generic;

using Newtonsoft.Json.Linq;

using nonstopCommon.Data.Engine;
using nonstopCommon.Data;

public class GiftManager : SerializerJson
{
    public static string NONSTOP_GIFT_URL = "http://coupons.example/nonstopgift.json";

    private List<stCouponData> m_listGiftData = new List<stCouponData>();
    /// <summary>
    /// Scratch buffer reused by SetInfo for the underscore-split parts of each gift's parameter
    /// string.
    /// </summary>
    private List<string> m_listParam = new List<string>();

    //-------------------------------------------------------------
    protected override bool JsonDecode(string strDecoder)
    {
        // Throws if the text is not a JSON array; otherwise the method always returns true.
        JArray recvData = JArray.Parse(strDecoder);

        m_listGiftData.Clear();

        for (int i = 0, maxCount = recvData.Count; i < maxCount; ++i)
        {
            // Each array element is passed to the base decoder first, and the GetJsonObejctValue
            // calls below then read that element's fields.
            base.JsonDecode(recvData[i].ToString());

            stCouponData couponData = new stCouponData();
            // Numeric fields are set to zero before being passed by ref to the readers below.
            couponData.nGoogle = 0;
            couponData.nApple = 0;
            couponData.nOnestore = 0;
            couponData.nTest = 0;
            couponData.nItemIndex = 0;
            couponData.dItemCount = 0;

            couponData.strTitleName = GetJsonObejctValue(CouponManager.KEY_TITLENAME);
            couponData.strDescription = GetJsonObejctValue(CouponManager.KEY_DESCRIPTION);
            couponData.strUniqueID = GetJsonObejctValue(CouponManager.KEY_UNIQUE);
            GetJsonObejctValue(CouponManager.KEY_GOOGLE, ref couponData.nGoogle);
            GetJsonObejctValue(CouponManager.KEY_APPLE, ref couponData.nApple);
            GetJsonObejctValue(CouponManager.KEY_ONESTORE, ref couponData.nOnestore);
            GetJsonObejctValue(CouponManager.KEY_TEST, ref couponData.nTest);
            couponData.strCouponNumber = GetJsonObejctValue(CouponManager.KEY_CNUMBER);
            GetJsonObejctValue(CouponManager.KEY_ITEM_INDEX, ref couponData.nItemIndex);
            GetJsonObejctValue(CouponManager.KEY_ITEM_COUNT, ref couponData.dItemCount);
            couponData.strLimiteDate = GetJsonObejctValue(CouponManager.KEY_LIMITE_DATE);
            couponData.strParam = GetJsonObejctValue(CouponManager.KEY_STRING_PARAM);

            couponData.couponState = CouponManager.COUPON_STATUS.UNKNOWN;


            m_listGiftData.Add(couponData);
        }

        return true;
    }

    //-------------------------------------------------------------
    public void SetInfo(PlayerGameInfo gameInfo)
    {
        // Walks backwards so removing the current entry does not shift the entries still to be
        // checked.
        for (int i = m_listGiftData.Count - 1; i >= 0; --i)
        {
            stCouponData data = m_listGiftData[i];

            bool bResult = true;
            
            // A gift is kept only when its nGoogle flag is exactly 1.
            if (data.nGoogle != 1)
                bResult = false;


            if (data.strUniqueID != string.Empty)
            {
                string strUniqueID = UnitySingleton<PlayerGameInfo>.Instance.GetUniqueID();

                if (data.strUniqueID != strUniqueID)
                    bResult = false;
            }

            if (data.strParam != string.Empty)
            {
                m_listParam.Clear();
                TelrariaFuntion.ParsingStringSpit(m_listParam, data.strParam, '_');

                // Only parameters whose first part is "league" get the league reward check; any
                // other parameter leaves the result unchanged.
                if (m_listParam.Count > 0 && m_listParam[0] == "league")
                    bResult = bResult && UnitySingleton<LeagueManager>.Instance.IsAbleLeagueReward(m_listParam);
            }

            if (data.strLimiteDate != string.Empty)
            {
                // The limit is read as eight digits, year then month then day; adding one day
                // keeps the gift valid until the end of that day.
                System.DateTime date = new System.DateTime(int.Parse(data.strLimiteDate.Substring(0, 4)), int.Parse(data.strLimiteDate.Substring(4, 2)), int.Parse(data.strLimiteDate.Substring(6, 2))).AddDays(1);
                if(date < System.DateTime.Now)
                    bResult = false;
            }

            // A gift whose coupon number is already used is dropped even when every other check
            // passed.
            if (gameInfo.IsUsedCouponNumber(data.strCouponNumber) || bResult == false)
            {
                m_listGiftData.Remove(data);
            }
        }
    }

    //-------------------------------------------------------------
    public List<stCouponData> GetGiftList()
    {
        return m_listGiftData;
    }

    //-------------------------------------------------------------
    public void UseGiftItem(string strCouponNumber)
    {
        int nMaxCount = m_listGiftData.Count;
        for(int i = 0; i < nMaxCount; ++i)
        {
            if(m_listGiftData[i].strCouponNumber == strCouponNumber)
            {
                // Removes only the first matching gift; the break also stops the loop before its
                // precomputed count can run past the shortened list.
                m_listGiftData.Remove(m_listGiftData[i]);
                break;
            }
        }
    }
}
