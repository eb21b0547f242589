// The game's scripts name TelrariaMath and TelrariaMatrix both bare and through the namespace.
global using Telraria;
using UnityEngine;

namespace Telraria
{
    // 수학 함수 모음 : 이징 커브, 색상 변환, 벡터/선분 계산.
    public static class TelrariaMath
    {
        public enum EaseType
        {
            linear,
            easeOutQuad,
            easeInOutQuad,
            easeInCubic,
            easeOutCubic,
            easeInOutCubic,
            easeInQuart,
            easeOutQuart,
            easeInOutQuart,
        }

        // t(0~1)에 따라 start에서 end로 가는 값.
        public static float EasingCurves(float fStart, float fEnd, float t, EaseType eType)
        {
            // fRate starts as t, so linear, and any EaseType the switch does not list, interpolate
            // in a straight line. t is not clamped, so values outside 0 to 1 run past fStart or
            // fEnd.
            float fRate = t;
            switch (eType)
            {
                case EaseType.easeOutQuad:      fRate = EaseOut(t, 2); break;
                case EaseType.easeInOutQuad:    fRate = EaseInOut(t, 2); break;
                // The ease-in kinds are plain powers: t = 0.5 gives 0.125 for cubic and 0.0625 for
                // quart.
                case EaseType.easeInCubic:      fRate = Mathf.Pow(t, 3); break;
                case EaseType.easeOutCubic:     fRate = EaseOut(t, 3); break;
                case EaseType.easeInOutCubic:   fRate = EaseInOut(t, 3); break;
                case EaseType.easeInQuart:      fRate = Mathf.Pow(t, 4); break;
                case EaseType.easeOutQuart:     fRate = EaseOut(t, 4); break;
                case EaseType.easeInOutQuart:   fRate = EaseInOut(t, 4); break;
            }
            return fStart + (fEnd - fStart) * fRate;
        }

        static float EaseOut(float t, int nPow)
        {
            // Mirrors the ease-in curve about its end: t = 0.5 with nPow 2 gives 1 - 0.25 = 0.75.
            return 1.0f - Mathf.Pow(1.0f - t, nPow);
        }

        // 앞 반은 가속, 뒤 반은 감속.
        static float EaseInOut(float t, int nPow)
        {
            // Each half rescales t to 0 to 1, and the halves meet at 0.5. For nPow 3, t = 0.25
            // gives 0.5^3 * 0.5 = 0.0625, and t = 0.75 gives 1 - 0.0625 = 0.9375.
            if (t < 0.5f)
                return Mathf.Pow(2.0f * t, nPow) * 0.5f;
            return 1.0f - Mathf.Pow(2.0f - 2.0f * t, nPow) * 0.5f;
        }

        // 0~255 값으로 색상을 만든다.
        public static Color GetColor(float r, float g, float b, float a = 255.0f)
        {
            // a defaults to 255, so leaving it out gives full opacity 1.0.
            return new Color(r / 255.0f, g / 255.0f, b / 255.0f, a / 255.0f);
        }

        // 0xRRGGBB -> 불투명 색상
        public static Color IntToColor(int nRGB)
        {
            // Shifts and masks one byte per channel: 0xFF8000 gives r 255, g 128, b 0. Bits above
            // the low 24 are dropped by the masks.
            return GetColor((nRGB >> 16) & 0xFF, (nRGB >> 8) & 0xFF, nRGB & 0xFF);
        }

        // 색상 -> 0xRRGGBB
        public static int Color32ToIntRGB(Color32 color)
        {
            // The byte channels are promoted to int before shifting, so alpha is dropped and the
            // result fits in 24 bits.
            return (color.r << 16) | (color.g << 8) | color.b;
        }

        // 수평(y = 0)으로 눕힌 단위 벡터
        public static Vector3 NomalizeYZero(Vector3 v)
        {
            v.y = 0.0f;
            // A vector pointing straight up or down becomes zero here, and normalized then returns
            // the zero vector.
            return v.normalized;
        }

        // 두 선분(vStart1~vEnd1, vStart2~vEnd2) 사이의 최단 거리.
        public static float GetDistanceSegment(Vector3 vStart1, Vector3 vEnd1, Vector3 vStart2, Vector3 vEnd2)
        {
            Vector3 vDir1 = vEnd1 - vStart1;
            Vector3 vDir2 = vEnd2 - vStart2;
            Vector3 vGap = vStart1 - vStart2;
            // These are squared lengths; zero means that segment is a single point.
            float fLen1 = Vector3.Dot(vDir1, vDir1);
            float fLen2 = Vector3.Dot(vDir2, vDir2);
            float fDot2 = Vector3.Dot(vDir2, vGap);

            // 각 선분 위의 가장 가까운 점 비율(0~1)
            float s = 0.0f;
            float t = 0.0f;
            // The first segment is a point: s stays 0 and t is where that point projects onto
            // segment 2, clamped to its ends.
            if (fLen1 <= 0.0f)
            {
                if (fLen2 > 0.0f)
                    t = Mathf.Clamp01(fDot2 / fLen2);
            }
            else
            {
                float fDot1 = Vector3.Dot(vDir1, vGap);
                // The second segment is a point: s projects vStart2 onto segment 1, negated
                // because vGap runs from vStart2 to vStart1.
                if (fLen2 <= 0.0f)
                {
                    s = Mathf.Clamp01(-fDot1 / fLen1);
                }
                else
                {
                    float fDot12 = Vector3.Dot(vDir1, vDir2);
                    // fDenom is |d1|²|d2|² - (d1·d2)², zero only when the two directions are
                    // parallel.
                    float fDenom = fLen1 * fLen2 - fDot12 * fDot12;
                    // 평행하면 시작점 기준
                    if (fDenom != 0.0f)
                        s = Mathf.Clamp01((fDot12 * fDot2 - fDot1 * fLen2) / fDenom);

                    // t is the point on segment 2 closest to the point at s. If it falls past
                    // either end, it is clamped, and s is redone as the point on segment 1 closest
                    // to that end.
                    t = (fDot12 * s + fDot2) / fLen2;
                    if (t < 0.0f)
                    {
                        t = 0.0f;
                        s = Mathf.Clamp01(-fDot1 / fLen1);
                    }
                    else if (t > 1.0f)
                    {
                        t = 1.0f;
                        s = Mathf.Clamp01((fDot12 - fDot1) / fLen1);
                    }
                }
            }
            // Distance between the two chosen points. For parallel segments (0,0,0)-(1,0,0) and
            // (0,1,0)-(1,1,0), fDenom is 0 so s stays 0, fDot2 is 0 so t is 0, and the result is
            // 1.
            return ((vStart1 + vDir1 * s) - (vStart2 + vDir2 * t)).magnitude;
        }
    }
}
