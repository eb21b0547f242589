/*
 * Parses delimited text into int, float and string arrays, formats numbers and time spans for
 * display, searches Transform hierarchies by name, and produces random points, directions and
 * picks. It also computes scroll and centred-row positions for UIPanel-based lists and wraps label
 * text in colour tags. The formatting and label helpers all share the static StringBuilder
 * strTelraria: each clears it first and returns its contents with ToString, so one call must
 * finish before another starts writing to it. The weighted and unweighted RandomList overloads
 * build on the two Random<T> pickers, and FindChildsTransform relies on
 * FindChildsTransformByIncludeName.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

// Static TelrariaFunction
public static class TelrariaFuntion
{
    /// <summary>
    /// Collects characters until a ';' and parses each run with int.Parse, so "1;2;3" gives
    /// [1,2,3]. An empty run between two semicolons reaches int.Parse as "" and throws
    /// FormatException. A null str throws on str.Length.
    /// </summary>
    public static int[] SplitSemicolonString(string str)
    {
        var list = new List<int>();

        string strTemp = string.Empty;
        for (int i = 0; i < str.Length; ++i)
        {
            char ch = str[i];
            if (ch == ';')
            {
                list.Add(int.Parse(strTemp));
                strTemp = string.Empty;
            }
            else
            {
                strTemp += ch;
            }
        }
        // Only a non-empty tail is parsed, so a trailing separator adds nothing: "1;2;" gives
        // [1,2].
        if (strTemp != string.Empty)
            list.Add(int.Parse(strTemp));
        return list.ToArray();
    }

    // Text Parsing function
    // listParsing : save parsing string. handling for return value
    // strTarget : string objectgs ('/' : parsing character)
    // chSplitCondition : splite character ('/')
    public static void ParsingStringSpit(List<string> listParsing, string strTarget, char chSplitCondition)
    {
        // A separator only ends a piece when text has already been gathered, so leading or
        // repeated separators become part of the next piece. With '/', "a//b" yields "a" and then
        // "/b". Pieces are trimmed of surrounding whitespace and appended to listParsing, which is
        // not cleared first.
        string strTemp = string.Empty;

        for (int i = 0; i < strTarget.Length; ++i)
        {
            char ch = strTarget[i];

            if (ch == chSplitCondition && 0 < strTemp.Length)
            {
                listParsing.Add(strTemp.Trim());
                strTemp = string.Empty;
            }
            else
            {
                strTemp += ch;
            }
        }

        if (0 < strTemp.Length)
        {
            listParsing.Add(strTemp.Trim());
        }
    }

    /// <summary>
    /// Splits the same way as ParsingStringSpit, including folding repeated separators into the
    /// next piece, then converts each trimmed piece with the ToInt string extension.
    /// </summary>
    public static void ParsingStringSpitToInt(List<int> listParsing, string strTarget, char chSplitCondition)
    {
        string strTemp = string.Empty;

        for (int i = 0; i < strTarget.Length; ++i)
        {
            char ch = strTarget[i];

            if (ch == chSplitCondition && 0 < strTemp.Length)
            {
                listParsing.Add(strTemp.Trim().ToInt());
                strTemp = string.Empty;
            }
            else
            {
                strTemp += ch;
            }
        }

        if (0 < strTemp.Length)
        {
            listParsing.Add(strTemp.Trim().ToInt());
        }
    }

    public static int[] ParsingArrayInt(string strValue)
    {
        List<int> list = new List<int>();
        // Null or empty input gives an empty array rather than null.
        if (string.IsNullOrEmpty(strValue))
            return list.ToArray();
        // Brackets anywhere become spaces and the ends are trimmed, so "[1:2:3]" becomes "1:2:3"
        // and gives [1,2,3]. int.Parse accepts the surrounding spaces this can leave around a
        // piece.
        strValue = strValue.Replace('[', ' ');
        strValue = strValue.Replace(']', ' ');
        strValue = strValue.Trim();
        // "[]" trims to an empty string and also returns an empty array. An empty piece such as in
        // "1::2" throws in int.Parse.
        if (string.IsNullOrEmpty(strValue))
            return list.ToArray();
        string[] list2 = strValue.Split(new char[] { ':' });
        int nCount = list2.Length;
        for (int i = 0; i < nCount; ++i)
        {
            list.Add(int.Parse(list2[i]));
        }
        return list.ToArray();
    }

    public static float[] ParsingArrayFloat(string strValue)
    {
        List<float> list = new List<float>();
        if (string.IsNullOrEmpty(strValue))
            return list.ToArray();
        strValue = strValue.Replace('[', ' ');
        strValue = strValue.Replace(']', ' ');
        strValue = strValue.Trim();
        if (string.IsNullOrEmpty(strValue))
            return list.ToArray();
        string[] list2 = strValue.Split(new char[] { ':' });
        int nCount = list2.Length;
        for (int i = 0; i < nCount; ++i)
        {
            // float.Parse uses the current culture, so the decimal separator it expects depends on
            // the device locale.
            list.Add(float.Parse(list2[i]));
        }
        return list.ToArray();
    }

    public static string[] ParsingArrayString(string strValue)
    {
        // Unlike the int and float versions, null or empty input returns null, not an empty array.
        if (string.IsNullOrEmpty(strValue))
            return null;
        strValue = strValue.Replace('[', ' ');
        strValue = strValue.Replace(']', ' ');
        strValue = strValue.Trim();
        // Pieces are not trimmed, so "[a: b]" gives "a" and " b". "[]" gives a one-element array
        // holding an empty string, because splitting an empty string returns one empty piece.
        string[] list = strValue.Split(new char[] { ':' });
        return list;
    }

    #region Convert String Functions
    /// <summary>
    /// Shared buffer with an initial capacity of 1024 chars. It is reused by PositionalNumber, both
    /// FormatRemainTime variants and the label colour helpers.
    /// </summary>
    static StringBuilder strTelraria = new StringBuilder(1024);
    /// <summary>
    /// "#,#" inserts the culture's group separator, so 1234567 gives "1,234,567" and -1234 gives
    /// "-1,234". Zero formatted with "#,#" would be an empty string, hence the early "0". Only this
    /// overload and the double one are extension methods.
    /// </summary>
    public static string PositionalNumber(this int nValue)
    {
        if (0 == nValue) return "0";

        strTelraria.Clear();
        strTelraria.AppendFormat("{0:#,#}", nValue);
        return strTelraria.ToString();
    }
    /// <summary>
    /// Same grouping as the int overload, for unsigned and 64-bit values. Zero again short-circuits
    /// to "0".
    /// </summary>
    public static string PositionalNumber(uint uiValue)
    {
        if (0 == uiValue) return "0";

        strTelraria.Clear();
        strTelraria.AppendFormat("{0:#,#}", uiValue);
        return strTelraria.ToString();
    }
    public static string PositionalNumber(long lValue)
    {
        if (0 == lValue) return "0";

        strTelraria.Clear();
        strTelraria.AppendFormat("{0:#,#}", lValue);
        return strTelraria.ToString();
    }
    public static string PositionalNumber(ulong ulValue)
    {
        if (0 == ulValue) return "0";

        strTelraria.Clear();
        strTelraria.AppendFormat("{0:#,#}", ulValue);
        return strTelraria.ToString();
    }
    public static string PositionalNumber(this double dValue)
    {
        // "#,0.##" keeps at least one integer digit and up to two rounded decimals: 1234.567 gives
        // "1,234.57" and 0.5 gives "0.5".
        if (0 == dValue) return "0";

        strTelraria.Clear();
        strTelraria.AppendFormat("{0:#,0.##}", dValue);
        return strTelraria.ToString();
    }
    public static string PositionalNumber(float fValue)
    {
        if (0 == fValue) return "0";

        strTelraria.Clear();
        // Allows up to three decimals, so 0.1234f gives "0.123".
        strTelraria.AppendFormat("{0:#,0.###}", fValue);
        return strTelraria.ToString();
    }

    public static string PositionalNumber(decimal dcValue)
    {
        if (0 == dcValue) return "0";

        strTelraria.Clear();
        // "#,#" has no decimal places, so any fractional part is rounded away: 1234.4m gives
        // "1,234".
        strTelraria.AppendFormat("{0:#,#}", dcValue);
        return strTelraria.ToString();
    }

    public static string FormatRemainTime(TimeSpan remainTime, bool bViewDay, bool bViewHours, bool bViewMinutes, bool bViewSeconds, bool bViewMilliseconds, bool bForceViewChecked, bool bViewDayHours, bool bForceViewDay = false, bool bForceViewHour = false, bool bForceViewMinutes = false, bool bForceViewSeconds = false, bool bForceViewMilliseconds = false)
    {
        // Each field prints only when it is non-zero or forced (globally by bForceViewChecked or
        // by its own bForceView flag), and also when its bView flag is on. Fields are zero-padded
        // to two digits and joined with ':'. With days, hours, minutes and seconds all shown, 1d
        // 2h 3m 4s gives "01:02:03:04".
        strTelraria.Clear();

        if (0 < remainTime.Days || bForceViewChecked || bForceViewDay)
        {
            if (bViewDay)
            {
                // With bViewDayHours the first field holds total hours: 1 day 2 hours gives
                // (1*24)+2 = 26, so the same span reads "26:03:04".
                if (bViewDayHours)
                {
                    strTelraria.AppendFormat("{0:00}", (remainTime.Days * 24) + remainTime.Hours);
                }
                else
                {
                    strTelraria.AppendFormat("{0:00}", remainTime.Days);
                }
            }
        }

        if (0 < remainTime.Hours || bForceViewChecked || bForceViewHour)
        {
            // The hours field is skipped exactly when the day field above was written as total
            // hours. This keeps the hours from appearing twice. If bViewDay is off, hours print
            // normally even with bViewDayHours set.
            if (bViewHours && !(bViewDayHours && bViewDay && (0 < remainTime.Days || bForceViewChecked || bForceViewDay)))
            {
                // A colon is written only after an earlier field, so hidden leading fields leave
                // no stray separator. For example, 0d 0h 5m 3s without forcing gives "05:03".
                if (0 < strTelraria.Length) strTelraria.Append(":");
                strTelraria.AppendFormat("{0:00}", remainTime.Hours);
            }
        }

        if (0 < remainTime.Minutes || bForceViewChecked || bForceViewMinutes)
        {
            if (bViewMinutes)
            {
                if (0 < strTelraria.Length) strTelraria.Append(":");
                strTelraria.AppendFormat("{0:00}", remainTime.Minutes);
            }
        }

        if (0 < remainTime.Seconds || bForceViewChecked || bForceViewSeconds)
        {
            if (bViewSeconds)
            {
                if (0 < strTelraria.Length) strTelraria.Append(":");
                strTelraria.AppendFormat("{0:00}", remainTime.Seconds);
            }
        }

        if (0 < remainTime.Milliseconds || bForceViewChecked || bForceViewMilliseconds)
        {
            if (bViewMilliseconds)
            {
                if (0 < strTelraria.Length) strTelraria.Append(":");
                // Formats the milliseconds with at least two digits and keeps the first two
                // characters. So 345 ms gives "34" and 7 ms gives "07".
                string str = remainTime.Milliseconds.ToString("00").Substring(0, 2);
                strTelraria.Append(str);
            }
        }

        // When no field was written, such as a zero span with nothing forced, the plain seconds
        // value is returned without padding. For example, a 7-second span with only bViewMinutes
        // on gives "7".
        if (0 == strTelraria.Length) strTelraria.Append(remainTime.Seconds.ToString());

        return strTelraria.ToString();
    }

    public static string FormatRemainTimeLanguage(TimeSpan remainTime, bool bViewDay, bool bViewHours, bool bViewMinutes, bool bViewSeconds, bool bViewMilliseconds, bool bForceViewChecked, bool bViewDayHours, string strDay = "", string strHour = "", string strMinute = "", string strSecond = "", string strMillisecond = "")
    {
        // Follows the same field rules as FormatRemainTime, but writes each number followed by its
        // unit string instead of colon separators. It has no per-field force flags. With strDay
        // "d", strHour "h" and strMinute "m", 1d 2h 3m gives "01d02h03m".
        strTelraria.Clear();

        if (0 < remainTime.Days || bForceViewChecked)
        {
            if (bViewDay)
            {
                if (bViewDayHours)
                {
                    strTelraria.AppendFormat("{0:00}", (remainTime.Days * 24) + remainTime.Hours);
                }
                else
                {
                    strTelraria.AppendFormat("{0:00}", remainTime.Days);
                }

                // The buffer is never empty right after a field is appended, so the unit always
                // follows its number. When days are folded into hours, strHour is used instead of
                // strDay.
                if (0 < strTelraria.Length)
                {
                    if (bViewDayHours)
                    {
                        strTelraria.Append(strHour);
                    }
                    else
                    {
                        strTelraria.Append(strDay);
                    }
                }
            }
        }

        if (0 < remainTime.Hours || bForceViewChecked)
        {
            if (bViewHours && !(bViewDayHours && bViewDay && (0 < remainTime.Days || bForceViewChecked)))
            {
                strTelraria.AppendFormat("{0:00}", remainTime.Hours);

                if (0 < strTelraria.Length)
                    strTelraria.Append(strHour);
            }
        }

        if (0 < remainTime.Minutes || bForceViewChecked)
        {
            if (bViewMinutes)
            {
                strTelraria.AppendFormat("{0:00}", remainTime.Minutes);

                if (0 < strTelraria.Length)
                    strTelraria.Append(strMinute);
            }
        }

        if (0 < remainTime.Seconds || bForceViewChecked)
        {
            if (bViewSeconds)
            {
                strTelraria.AppendFormat("{0:00}", remainTime.Seconds);

                if (0 < strTelraria.Length)
                    strTelraria.Append(strSecond);
            }
        }

        if (0 < remainTime.Milliseconds || bForceViewChecked)
        {
            if (bViewMilliseconds)
            {
                // Same two-character trimming as in FormatRemainTime: 345 ms gives "34", which is
                // followed by strMillisecond.
                string str = remainTime.Milliseconds.ToString("00").Substring(0, 2);
                strTelraria.Append(str);

                if (0 < strTelraria.Length)
                    strTelraria.Append(strMillisecond);
            }
        }

        // The fallback writes bare seconds with no unit string.
        if (0 == strTelraria.Length) strTelraria.Append(remainTime.Seconds.ToString());

        return strTelraria.ToString();
    }

    public static string FormatRemainTime(float fTime, bool bViewDay, bool bViewHours, bool bViewMinutes, bool bViewSeconds, bool bViewMilliseconds, bool bForceViewChecked, bool bViewDayHours)
    {
        // Converts a second count to a TimeSpan, so 90.5f becomes 1 minute 30 seconds 500 ms. The
        // per-field force flags are left at their false defaults.
        TimeSpan remainTime = TimeSpan.FromSeconds(fTime);
        return TelrariaFuntion.FormatRemainTime(remainTime, bViewDay, bViewHours, bViewMinutes, bViewSeconds, bViewMilliseconds, bForceViewChecked, bViewDayHours);
    }

    public static DateTime SetUtcDateTime(DateTime time)
    {
        // Copies the clock fields unchanged and only marks them as UTC; no time-zone conversion
        // happens. Milliseconds and finer ticks are dropped.
        return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second, DateTimeKind.Utc);
    }
    public static DateTime SetUtcDateTime(int year, int month, int day, int hour, int minute, int second)
    {
        return new DateTime(year, month, day, hour, minute, second, DateTimeKind.Utc);
    }

    #endregion

    #region Unity Function

    /// <summary>
    /// Searches depth-first: each child's whole subtree is searched before its next sibling. A
    /// match deep under an early child therefore wins over a later direct child. The match is exact
    /// and case-sensitive, and null is returned if transParent is null or nothing matches.
    /// </summary>
    public static Transform FindChildTransform(Transform transParent, string strChildName)
    {
        if (null == transParent) return null;

        for (int i = 0; i < transParent.childCount; ++i)
        {
            Transform transChild = transParent.GetChild(i);
            if (transChild.name == strChildName)
            {
                return transChild;
            }
            Transform transResult = TelrariaFuntion.FindChildTransform(transChild, strChildName);
            if (null != transResult)
            {
                return transResult;
            }
        }

        return null;
    }

    public static Transform FindChildTransformByIncludeName(Transform transParent, string strChildIncludeName)
    {
        if (null == transParent) return null;
        // Lowercased once here. Recursive calls receive the already-lowercased text, and the child
        // names are lowercased per comparison, so the match ignores case. An empty search text
        // never matches because of the length check, so the whole tree is walked and null is
        // returned.
        strChildIncludeName = strChildIncludeName.ToLower();

        for (int i = 0; i < transParent.childCount; ++i)
        {
            Transform transChild = transParent.GetChild(i);
            string strObjectName = transChild.name.ToLower();
            if (0 < strChildIncludeName.Length && -1 < strObjectName.IndexOf(strChildIncludeName))
            {
                return transChild;
            }
            Transform transResult = TelrariaFuntion.FindChildTransformByIncludeName(transChild, strChildIncludeName);
            if (null != transResult)
            {
                return transResult;
            }
        }

        return null;
    }

    /// <summary>
    /// For each descendant named exactly strChildName, adds the descendants of it whose names
    /// contain strSubChildName. If none are found, it adds the named transform itself instead.
    /// Recursion then continues into every child whether or not it matched. listChilds must already
    /// exist and is only appended to.
    /// </summary>
    public static void FindChildsTransform(Transform transParent, string strChildName, string strSubChildName, ref List<Transform> listChilds)
    {
        if (null == transParent) return;

        for (int i = 0; i < transParent.childCount; ++i)
        {
            Transform transChild = transParent.GetChild(i);
            if (transChild.name == strChildName)
            {
                if (false == FindChildsTransformByIncludeName(transChild, strSubChildName, ref listChilds))
                    listChilds.Add(transChild);
            }
            FindChildsTransform(transChild, strChildName, strSubChildName, ref listChilds);
        }
    }

    /// <summary>
    /// Unlike FindChildTransformByIncludeName, this does not stop at the first hit. It adds every
    /// matching descendant, including matches nested under other matches, in depth-first order.
    /// </summary>
    public static bool FindChildsTransformByIncludeName(Transform transParent, string strChildIncludeName, ref List<Transform> listChilds)
    {
        if (null == transParent) return false;
        strChildIncludeName = strChildIncludeName.ToLower();

        bool bFound = false;

        for (int i = 0; i < transParent.childCount; ++i)
        {
            Transform transChild = transParent.GetChild(i);
            string strObjectName = transChild.name.ToLower();

            if (0 < strChildIncludeName.Length && -1 < strObjectName.IndexOf(strChildIncludeName))
            {
                bFound = true;
                listChilds.Add(transChild);
            }
            // ORs in the subtree result so a hit at any depth makes the whole call return true.
            bFound |= TelrariaFuntion.FindChildsTransformByIncludeName(transChild, strChildIncludeName, ref listChilds);
        }

        return bFound;
    }
    #endregion

    #region Random Function
    /// <summary>
    /// 구하고 싶은 중심점, 반지름. 반경임.
    /// </summary>
    public static Vector3 GetRandomRoundPosition3D(Vector3 vCenter, float fRadius)
    {
        // The integer Random.Range excludes its maximum, so the angle is a whole degree from 0 to
        // 359. Rotating forward about the Y axis keeps the point on the horizontal XZ circle at
        // exactly fRadius from vCenter: on the rim, never inside it. An angle of 90 gives vCenter
        // + (fRadius, 0, 0).
        int nAngle = UnityEngine.Random.Range(0, 360);
        Quaternion q = Quaternion.AngleAxis(nAngle, Vector3.up);
        Vector3 vPointDir = q * Vector3.forward;
        return vCenter + (vPointDir * fRadius);
    }

    /// <summary>
    /// 구하고 싶은 중심점, 반지름. 반경임.
    /// </summary>
    public static Vector3 GetRandomRoundPosition2D(Vector3 vCenter, float fRadius)
    {
        // Rotates up about the Z axis, so the point lies on a circle in the XY plane. An angle of
        // 90 gives vCenter + (-fRadius, 0, 0).
        int nAngle = UnityEngine.Random.Range(0, 360);
        Quaternion q = Quaternion.AngleAxis(nAngle, Vector3.forward);
        Vector3 vPointDir = q * Vector3.up;
        return vCenter + (vPointDir * fRadius);
    }

    /// <summary>
    /// 중심점에서 특정 방향을 랜덤으로 구하고 싶을 때 사용
    /// </summary>
    public static Vector3 GetRandomRoundDirection2D(Vector3 vCenter, int nMinAngle, int nMaxAngle)
    {
        // nMaxAngle is exclusive: (30, 60) yields 30 to 59 degrees. The result is a unit direction
        // in the XY plane, measured from up, not a position.
        int nAngle = UnityEngine.Random.Range(nMinAngle, nMaxAngle);
        Quaternion q = Quaternion.AngleAxis(nAngle, Vector3.forward);
        Vector3 vPointDir = q * Vector3.up;
        return vPointDir;
    }

    /// <summary>
    /// 원형으로 배치하고 싶을 때, nIndex로 위치를 구할수 있다.
    /// </summary>
    /// <param name="nFullCount">원 구조에서 들어갈 수 있을 수 있는 최대 Count</param>
    public static Vector3 GetRoundDirection(int nIndex, int nFullCount)
    {
        // Uses forward as the base direction, rotated about the Y axis.
        return GetRoundDirection(nIndex, nFullCount, Vector3.forward);
    }

    /// <summary>
    /// 원형으로 배치하고 싶을 때, nIndex로 위치를 구할수 있다.
    /// </summary>
    /// <param name="nFullCount">원 구조에서 들어갈 수 있을 수 있는 최대 Count</param>
    /// <param name="vBaseDir">기준이 되는 방향</param>
    public static Vector3 GetRoundDirection(int nIndex, int nFullCount, Vector3 vBaseDir)
    {
        // Divides the circle into nFullCount equal steps. With 4 slots, nIndex 1 is 90 degrees,
        // turning forward to the right, and nIndex 4 comes back to the start.
        float fAngle = 360.0f / nFullCount;
        Quaternion q = Quaternion.AngleAxis(fAngle * nIndex, Vector3.up);
        Vector3 vPointDir = q * vBaseDir;
        return vPointDir;
    }


    public static Vector3 GetRoundDirection2D(int nIndex, int nFullCount, bool bReverse=false)
    {
        float fAngle = 360.0f / nFullCount;
        // Mirrors the order so slots run the other way round. With 4 slots, index 1 becomes 3 (270
        // degrees), while index 0 becomes 4 (360 degrees), which is the same as 0.
        if (bReverse)
            nIndex = nFullCount - nIndex;
        Quaternion q = Quaternion.AngleAxis(fAngle * nIndex, Vector3.forward);
        Vector3 vPointDir = q * Vector3.up;
        return vPointDir;
    }

    public static T Random<T>(T[] list)
    {
        // Returns default(T) for a null or empty array. Otherwise each index is equally likely,
        // because the integer Range excludes list.Length.
        if (null == list || 0 == list.Length) return default(T);
        int nIndex = UnityEngine.Random.Range(0, list.Length);
        return list[nIndex];
    }

    public static T Random<T>(T[] list, int[] weight, ref int rtWeight)
    {
        if (null == list || 0 == list.Length)
            return default(T);
        if (null == weight || 0 == weight.Length)
            return default(T);

        // The weights are summed, then a number in [0, total) is drawn. The first index whose
        // running sum exceeds it is chosen. For weights [1,3], a draw of 0 picks index 0 and draws
        // 1 to 3 pick index 1, giving a 25%/75% split. Zero-weight entries are never chosen.
        int nTotal = 0;
        for (int i = 0; i<weight.Length; ++i )
        {
            nTotal += weight[i];
        }

        // If every weight is zero, Range(0, 0) returns 0. No running sum exceeds it, so default(T)
        // is returned and rtWeight keeps its old value.
        int nRandNumber = UnityEngine.Random.Range(0, nTotal);

        int nWeightTotal = 0;
        for (int i = 0; i < weight.Length; ++i)
        {
            nWeightTotal += weight[i];
            if (nRandNumber < nWeightTotal)
            {
                // The chosen weight is returned so that the weighted RandomList can find and
                // remove the same slot.
                rtWeight = weight[i];
                return list[i];
            }
        }

        return default(T);
    }

    public static float RandomRange(float[] list)
    {
        if (null == list || 0 == list.Length) return 0.0f;
        // Uses only the first two elements as the lower and upper bounds; further elements are
        // ignored.
        if (list.Length == 1) return list[0];

        // Rounds the float draw to the nearest 0.01. For bounds [1,2], a draw of 1.2345 becomes
        // Round(123.45) * 0.01, which is 1.23.
        return Mathf.Round(UnityEngine.Random.Range(list[0], list[1]) / 0.01f) * 0.01f;
    }

    public static List<T> RandomList<T>(int nCount, T[] list, bool bOverlap = false)
    {
        List<T> listRandom = new List<T>();
        // Fills a new list through the ref overload below.
        RandomList(nCount, list, ref listRandom, bOverlap);
        return listRandom;
    }

    public static void RandomList<T>(int nCount, T[] list, ref List<T> listRandom, bool bOverlap = false) 
    {
        // Results are appended to listRandom, which is not cleared first. A null list throws on
        // list.Length.
        if (0 < nCount && 0 < list.Length)
        {
            if (true == bOverlap)
            {
                for (int i = 0; i < nCount; ++i)
                {
                    listRandom.Add(TelrariaFuntion.Random(list));
                }
            }
            else
            {
                // Works on a copy so the caller's array is not changed. Each pick is removed from
                // the copy, which prevents repeats. If nCount exceeds the number of items, the
                // later picks come from an empty array and add default(T).
                List<T> listSuffle = new List<T>();
                for (int i = 0; i < list.Length; ++i)
                {
                    T value = list[i];
                    listSuffle.Add(value);
                }

                for (int i =0 ; i < nCount; ++i)
                {
                    T value = TelrariaFuntion.Random(listSuffle.ToArray());
                    listRandom.Add(value);
                    // List.Remove drops the first equal element. With duplicate values in the
                    // input, each copy can still be picked once.
                    listSuffle.Remove(value);
                }
            }
        }
    }

    public static List<T> RandomList<T>(int nCount, T[] list, int[] weight, bool bOverlap = false)
    {
        List<T> listRandom = new List<T>();  
        RandomList(nCount, list, weight, ref listRandom, bOverlap);
        return listRandom;
    }

    public static void RandomList<T>(int nCount, T[] list, int[] weight, ref List<T> listRandom, bool bOverlap = false)
    {
        if (0 < nCount && 0 < list.Length)
        {
            if (true == bOverlap)
            {
                for (int i = 0; i < nCount; ++i)
                {
                    int nWeight = 0;
                    listRandom.Add(TelrariaFuntion.Random(list, weight, ref nWeight));
                }
            }
            else
            {
                // The values and weights are kept as parallel lists so that index j refers to the
                // same slot in both. weight must have at least list.Length entries, because it is
                // read at each list index.
                List<T> listSuffle = new List<T>();
                List<int> listWeightSuffle = new List<int>();
                for (int i = 0; i < list.Length; ++i)
                {
                    T value = list[i];
                    listSuffle.Add(value);
                    listWeightSuffle.Add(weight[i]);
                }

                for (int i = 0; i < nCount; ++i)
                {
                    int nWeight = 0;
                    T value = TelrariaFuntion.Random(listSuffle.ToArray(), listWeightSuffle.ToArray(), ref nWeight);
                    listRandom.Add(value);
                    // The slot matching both the picked value and its weight is removed from both
                    // lists together, so remaining entries keep their own weights.
                    for (int j = 0; j < listSuffle.Count; ++j)
                    {
                        if (listWeightSuffle[j] == nWeight && EqualityComparer<T>.Default.Equals(listSuffle[j], value))
                        {
                            listSuffle.RemoveAt(j);
                            listWeightSuffle.RemoveAt(j);
                            break;
                        }
                    }
                }
            }
        }
    }

    public static List<T> RandomList<T>(int nCount, Dictionary<int, T> dic, bool bOverlap = false)
    {
        List<T> listRandom = new List<T>();
        if (0 < nCount && 0 < dic.Count)
        {
            // Overlab can be a random number bring together ...
            if (true == bOverlap)
            {
                for (int i = 0; i < nCount; ++i)
                {
                    // In overlap mode, each pick walks the dictionary's enumeration up to a random
                    // position, so each item is equally likely. The keys are ignored.
                    int nTargetCount = UnityEngine.Random.Range(0, dic.Count);
                    int nCount2 = 0;
                    foreach (KeyValuePair<int, T> val in dic)
                    {
                        if (nCount2 == nTargetCount)
                        {
                            listRandom.Add(val.Value);
                            break;
                        }
                        ++nCount2;
                    }
                }
            }
            else
            {
                // Without overlap, the values are copied into a list and drawn without
                // replacement, the same way as the array overload.
                List<T> listSuffle = new List<T>();
                foreach (KeyValuePair<int, T> val in dic)
                {
                    listSuffle.Add(val.Value);
                }


                for (int i = 0; i < nCount; ++i)
                {
                    T value = TelrariaFuntion.Random(listSuffle.ToArray());
                    listRandom.Add(value);
                    listSuffle.Remove(value);
                }
            }
        }
        return listRandom;
    }

    #endregion

    #region Etc Function
    /// <summary>
    /// 중앙정렬이 되어있어도 자동 스크롤을 할 수 있는 기능
    /// </summary>
    public static void AutoScroll(Transform tran, UIPanel panelScroll, int nItemHeight, int nCurLine, int nMaxLine, float fOffset)
    {
        // The current line, the end of the content and the target line plus fOffset are converted
        // to positions shifted by clipOffset.y. The w component of finalClipRegion serves as the
        // visible height for the comparisons below.
        float fCurPos = (nCurLine * nItemHeight) + panelScroll.clipOffset.y;
        float fMaxPos = (nMaxLine * nItemHeight) + panelScroll.clipOffset.y;
        float fOffsetPos = (nCurLine * nItemHeight) + panelScroll.clipOffset.y + fOffset;

        // Content shorter than the view is treated as filling it, so the first branch below cannot
        // run for it.
        if ((nMaxLine * nItemHeight) < panelScroll.finalClipRegion.w)
        {
            fMaxPos = panelScroll.finalClipRegion.w;
        }
        
        // Each branch moves the panel with SpringPanel.Begin at strength 8 toward a Y target
        // offset from tran's current local Y. The first branch applies when the content end still
        // lies inside the view and the target is at or past it.
        if (fMaxPos < panelScroll.finalClipRegion.w && fMaxPos <= fOffsetPos)
        {
            float fNextPos = Mathf.Max(fMaxPos, fOffsetPos) - panelScroll.finalClipRegion.w + tran.localPosition.y;
            SpringPanel.Begin(panelScroll.gameObject, new Vector3(0.0f, fNextPos, 0.0f), 8.0f);
        }
        else if (panelScroll.finalClipRegion.w <= fOffsetPos)
        {
            float fNextPos = fOffsetPos - panelScroll.finalClipRegion.w + tran.localPosition.y;
            SpringPanel.Begin(panelScroll.gameObject, new Vector3(0.0f, fNextPos, 0.0f), 8.0f);
        }
        else if (fCurPos < nItemHeight)
        {
            // When the current line is within one item height of the top, the panel moves back by
            // the missing amount. With fCurPos 40 and height 100, it shifts by -60.
            float fNextPos = tran.localPosition.y - (nItemHeight - fCurPos);
            SpringPanel.Begin(panelScroll.gameObject, new Vector3(0.0f, fNextPos, 0.0f), 8.0f);
        }
    }

    /// <summary>
    /// 컨텐츠의 개수를 받아서, 중앙정렬을 할 수 있도록 중심을 기준으로 왼쪽에서 오른쪽으로 몇번째 컨텐츠의 위치를 알려준다.
    /// </summary>
    public static float GetPosForCenterSort(int nFullCount, int nCurCountFromLeft, float fGap)
    {
        // Returns the offset of the zero-based item nCurCountFromLeft in a row centred on 0. With
        // 4 items and gap 10, the base is 1*10+5 = 15, giving -15, -5, 5 and 15. With 3 items, the
        // base is 10, giving -10, 0 and 10.
        int nRest = nFullCount % 2;
        int nMid = (int)(nFullCount * 0.5f);
        float fHalfGap = fGap * 0.5f;
        float fBasePos = 0.0f;
        if (0 == nRest)
        {
            fBasePos = ((nMid - 1) * fGap) + fHalfGap;
        }
        else
        {
            fBasePos = nMid * fGap;
        }

        return -fBasePos + (nCurCountFromLeft * fGap);
    }
    #endregion

    #region ETC
    /// text의 원본색상을 지정하는 경우 색상을 커스터마이징하여 표시할 수 있도록 함
    public static string SettingLabelStringDefaultColor(string str, Color defaultColor)
    {
        // White is treated as "no default colour" and returns the text unchanged. Otherwise, each
        // plain run before a '[' is wrapped as "[C]run[-]", where C is the hex from
        // Color32ToIntRGB. Each tagged segment from '[' through its "[-]" is copied as it is.
        // "ab[ff0000]cd[-]ef" becomes "[C]ab[-][ff0000]cd[-][C]ef[-]". Text that starts with '['
        // produces an empty wrapped run first.
        if (defaultColor == Color.white)
            return str;

        strTelraria.Clear();
        int nTextIndex = -1;
        while( (nTextIndex = str.IndexOf("[")) >= 0)
        {
            strTelraria.AppendFormat("[{0:X}]", TelrariaMath.Color32ToIntRGB(defaultColor));
            strTelraria.Append(str.Substring(0, nTextIndex));
            strTelraria.Append("[-]");
            
            // "[" 문자가 배치 된 곳 이후에 있는 문자열에서 색상값이 존재하는지 확인하여 음수일경우 이후 문자열 조합, 양수인경우 기존 색상값을 조합해야하기 때문
            str = str.Substring(nTextIndex); 
            // IndexOf returns -1 when "[-]" is absent, and -1 plus 3 is 2. So a value of 3 or more
            // means a closing tag was found.
            nTextIndex = str.IndexOf("[-]") + 3; 
            if (nTextIndex >= 3)
            {
                strTelraria.Append(str.Substring(0, nTextIndex));
            }
            else
            {
                // Without a closing tag, the loop stops and the rest, starting at its '[', is
                // wrapped whole by the else branch below.
                break;
            }
            str = str.Substring(nTextIndex);
        }

        // An empty buffer means the text had no '[' at all, so the whole string is wrapped once.
        if (0 == strTelraria.Length)
        {
            strTelraria.AppendFormat("[{0:X}]{1}[-]", TelrariaMath.Color32ToIntRGB(defaultColor), str);
        }
        else
        {
            strTelraria.AppendFormat("[{0:X}]", TelrariaMath.Color32ToIntRGB(defaultColor));
            strTelraria.Append(str);
            strTelraria.Append("[-]");
        }
        return strTelraria.ToString();
    }

    /// text의 원본색상이 직접 지정된 경우 원격으로 원본색상을 수정 할 경우 색상 변경이 어려우므로 기본 색상 무시 설정
    public static string SettingLabelStringTextColorIgnore(string str)
    {
        // Leaves plain text alone and surrounds each tagged segment, from '[' through its "[-]",
        // with "[c]" and "[/c]". "ab[ff0000]cd[-]ef" becomes "ab[c][ff0000]cd[-][/c]ef".
        strTelraria.Clear();
        int nTextIndex = -1;
        while ((nTextIndex = str.IndexOf("[")) >= 0)
        {
            strTelraria.Append(str.Substring(0, nTextIndex));
            strTelraria.Append("[c]");

            // "[" 문자가 배치 된 곳 이후에 있는 문자열에서 색상값이 존재하는지 확인하여 음수일경우 이후 문자열 조합, 양수인경우 기존 색상값을 조합해야하기 때문
            str = str.Substring(nTextIndex);
            nTextIndex = str.IndexOf("[-]") + 3;
            if (nTextIndex >= 3)
            {
                strTelraria.Append(str.Substring(0, nTextIndex));
            }
            else
            {
                // When no "[-]" follows, the rest of the text is copied whole and str becomes
                // empty, which ends the loop. That last segment still receives a closing "[/c]".
                strTelraria.Append(str);
                nTextIndex = str.Length;
            }
            strTelraria.Append("[/c]");
            str = str.Substring(nTextIndex);
        }

        // An empty buffer means no '[' was found, so the original string, including an empty one,
        // is returned as it is.
        if (0 == strTelraria.Length)
        {
            return str;
        }
        else
        {
            strTelraria.Append(str);
        }
        return strTelraria.ToString();
    }

    #endregion
}
