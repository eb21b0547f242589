/*
 * Extension methods used across the project: string parsers that fall back to zero, false or the
 * enum default instead of throwing, ordering of numeric arrays, rounding for floats and vectors,
 * colour packing between ints, Color and Color32, Animation helpers keyed by clip name, and
 * BinaryFormatter round-trips between objects and byte arrays. The methods keep no state; vector
 * rounding reuses the float Round overloads and the int colour conversions go through ToColor.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

using UnityEngine;

/// <summary>
/// Extention 클래스
/// </summary>
public static class Extentions
{
    /// <summary>
    /// string to bool
    /// </summary>
    public static bool ToBool(this string value)
    {
        // TryParse accepts only "true" or "false" in any case, so "1", "yes", empty or bad text
        // give false; a null value throws at ToLower.
        bool Result = false;
        bool.TryParse(value.ToLower(), out Result);

        return Result;
    }

    /// <summary>
    /// int to bool
    /// </summary>
    public static bool ToBool(this int value)
    {
        return (value != 0);
    }

    /// <summary>
    /// string to byte
    /// </summary>
    public static byte ToByte(this string value)
    {
        // Non-numeric or out-of-range text yields 0, e.g. "300" gives 0 since byte stops at 255;
        // null also gives 0.
        byte Result = 0;
        byte.TryParse(value, out Result);

        return Result;
    }

    /// <summary>
    /// string to sbyte
    /// </summary>
    public static sbyte ToSByte(this string value)
    {
        // The range is -128 to 127, so "200" gives 0.
        sbyte Result = 0;
        sbyte.TryParse(value, out Result);

        return Result;
    }

    public static short ToShort(this string value)
    {
        short Result = 0;
        short.TryParse(value, out Result);

        return Result;
    }

    public static ushort ToUShort(this string value)
    {
        ushort Result = 0;
        ushort.TryParse(value, out Result);

        return Result;
    }

    public static int ToInt(this string value)
    {
        int Result = 0;
        // Same zero fallback: "12a", "" and overflowing text such as "3000000000" all give 0.
        int.TryParse(value, out Result);
        return Result;
    }

    public static uint ToUInt(this string value)
    {
        uint Result = 0;
        uint.TryParse(value, out Result);

        return Result;
    }

    public static long ToLong(this string value)
    {
        long Result = 0L;
        long.TryParse(value, out Result);

        return Result;
    }

    public static ulong ToULong(this string value)
    {
        // Negative text such as "-1" fails for unsigned types and gives 0.
        ulong Result = 0L;
        ulong.TryParse(value, out Result);

        return Result;
    }

    public static float ToFloat(this string value)
    {
        // Parsing follows the current culture, so the accepted decimal separator depends on the
        // device locale.
        float Result = 0.0f;
        float.TryParse(value, out Result);

        return Result;
    }

    public static double ToDouble(this string value)
    {
        double Result = 0.0;
        double.TryParse(value, out Result);

        return Result;
    }

    public static decimal ToDecimal(this string value)
    {
        decimal Result = 0;
        decimal.TryParse(value, out Result);

        return Result;
    }

    public static bool IsNumber(this string value)
    {
        // True when the text parses as a double under the current culture, e.g. "1.5e3" or " 42 ".
        double Result = 0;
        return double.TryParse(value, out Result);
    }

    public static T ToEnum<T>(this int value)
    {
        Type eType = typeof(T);
        // Enum.IsDefined throws ArgumentException unless T is an enum whose underlying type is
        // int; an undefined value such as 99 returns default(T), which is 0.
        if (Enum.IsDefined(eType, value))
        {
            return (T)(object)value;
        }

        return default(T);
    }

    public static T ToEnum<T>(this string value)
    {
        Type eType = typeof(T);
        // With a string, IsDefined matches member names exactly and case-sensitively, so "red"
        // fails for Red and numeric text like "1" fails; both return default(T).
        if (string.IsNullOrEmpty(value) == false && Enum.IsDefined(eType, value))
        {
            return (T)Enum.Parse(eType, value);
        }

        return default(T);
    }

    public static bool Contains<T>(this T[] array, T t)
    {
        // The array must be non-null, and reference-type elements non-null, because Equals is
        // called on each element.
        int Length = array.Length;
        for (int i = 0; i < Length; ++i)
        {
            if (array[i].Equals(t))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Orders by length first, with the longer array ranked -1, and only then element by element;
    /// e.g. {1,2} vs {1,3} gives -1 and {1,2,3} vs {9} gives -1. A null b gives -1, and the
    /// overloads below for other numeric types follow the same steps.
    /// </summary>
    public static int CompareTo(this byte[] a, byte[] b)
    {
        if (b == null) return -1;

        if (a.Length > b.Length)
            return -1;

        if (a.Length < b.Length)
            return 1;

        for (int i = 0; i < a.Length; i++)
        {
            if (a[i] > b[i])
                return 1;

            if (a[i] < b[i])
                return -1;
        }

        return 0;
    }

    public static int CompareTo(this sbyte[] a, sbyte[] b)
    {
        if (b == null) return -1;

        if (a.Length > b.Length)
            return -1;

        if (a.Length < b.Length)
            return 1;

        for (int i = 0; i < a.Length; i++)
        {
            if (a[i] > b[i])
                return 1;

            if (a[i] < b[i])
                return -1;
        }

        return 0;
    }

    public static int CompareTo(this short[] a, short[] b)
    {
        if (b == null) return -1;

        if (a.Length > b.Length)
            return -1;

        if (a.Length < b.Length)
            return 1;

        for (int i = 0; i < a.Length; i++)
        {
            if (a[i] > b[i])
                return 1;

            if (a[i] < b[i])
                return -1;
        }

        return 0;
    }

    public static int CompareTo(this ushort[] a, ushort[] b)
    {
        if (b == null) return -1;

        if (a.Length > b.Length)
            return -1;

        if (a.Length < b.Length)
            return 1;

        for (int i = 0; i < a.Length; i++)
        {
            if (a[i] > b[i])
                return 1;

            if (a[i] < b[i])
                return -1;
        }

        return 0;
    }

    public static int CompareTo(this int[] a, int[] b)
    {
        if (b == null) return -1;

        if (a.Length > b.Length)
            return -1;

        if (a.Length < b.Length)
            return 1;

        for (int i = 0; i < a.Length; i++)
        {
            if (a[i] > b[i])
                return 1;

            if (a[i] < b[i])
                return -1;
        }

        return 0;
    }

    public static int CompareTo(this uint[] a, uint[] b)
    {
        if (b == null) return -1;

        if (a.Length > b.Length)
            return -1;

        if (a.Length < b.Length)
            return 1;

        for (int i = 0; i < a.Length; i++)
        {
            if (a[i] > b[i])
                return 1;

            if (a[i] < b[i])
                return -1;
        }

        return 0;
    }

    public static int CompareTo(this long[] a, long[] b)
    {
        if (b == null) return -1;

        if (a.Length > b.Length)
            return -1;

        if (a.Length < b.Length)
            return 1;

        for (int i = 0; i < a.Length; i++)
        {
            if (a[i] > b[i])
                return 1;

            if (a[i] < b[i])
                return -1;
        }

        return 0;
    }

    public static int CompareTo(this ulong[] a, ulong[] b)
    {
        if (b == null) return -1;

        if (a.Length > b.Length)
            return -1;

        if (a.Length < b.Length)
            return 1;

        for (int i = 0; i < a.Length; i++)
        {
            if (a[i] > b[i])
                return 1;

            if (a[i] < b[i])
                return -1;
        }

        return 0;
    }

    public static int CompareTo(this float[] a, float[] b)
    {
        if (b == null) return -1;

        if (a.Length > b.Length)
            return -1;

        if (a.Length < b.Length)
            return 1;

        for (int i = 0; i < a.Length; i++)
        {
            // NaN compares neither greater nor less, so a NaN element is passed over and differing
            // arrays can still return 0.
            if (a[i] > b[i])
                return 1;

            if (a[i] < b[i])
                return -1;
        }

        return 0;
    }

    public static int CompareTo(this double[] a, double[] b)
    {
        if (b == null) return -1;

        if (a.Length > b.Length)
            return -1;

        if (a.Length < b.Length)
            return 1;

        for (int i = 0; i < a.Length; i++)
        {
            if (a[i] > b[i])
                return 1;

            if (a[i] < b[i])
                return -1;
        }

        return 0;
    }

    public static int CompareTo(this decimal[] a, decimal[] b)
    {
        if (b == null) return -1;

        if (a.Length > b.Length)
            return -1;

        if (a.Length < b.Length)
            return 1;

        for (int i = 0; i < a.Length; i++)
        {
            if (a[i] > b[i])
                return 1;

            if (a[i] < b[i])
                return -1;
        }

        return 0;
    }

    public static float Round(this float f)
    {
        // Math.Round defaults to rounding half to even: 2.5 gives 2 and 3.5 gives 4.
        return (float)Math.Round(f);
    }

    public static float Round(this float f, int digits)
    {
        // digits must be 0 to 15 or Math.Round throws; the float widens to double first, so 1.005f
        // rounds to 1 at two digits because its stored value is just under 1.005.
        return (float)Math.Round(f, digits);
    }

    public static float Round(this float f, MidpointRounding mode)
    {
        // With MidpointRounding.AwayFromZero, 2.5 becomes 3.
        return (float)Math.Round(f, mode);
    }

    public static float Round(this float f, int digits, MidpointRounding mode)
    {
        return (float)Math.Round(f, digits, mode);
    }

    public static Vector2 Add(this Vector2 v2, float x, float y)
    {
        return new Vector2(v2.x + x, v2.y + y);
    }

    public static Vector3 Add(this Vector3 v3, float x, float y, float z)
    {
        return new Vector3(v3.x + x, v3.y + y, v3.z + z);
    }

    public static Vector4 Add(this Vector4 v4, float x, float y, float z, float w)
    {
        return new Vector4(v4.x + x, v4.y + y, v4.z + z, v4.w + w);
    }

    /// <summary>
    /// Each component goes through the float Round overloads above, so the same midpoint and digits
    /// rules apply per axis.
    /// </summary>
    public static Vector2 Round(this Vector2 v2)
    {
        return new Vector2(v2.x.Round(), v2.y.Round());
    }

    public static Vector2 Round(this Vector2 v2, int digits)
    {
        return new Vector2(v2.x.Round(digits), v2.y.Round(digits));
    }

    public static Vector2 Round(this Vector2 v2, MidpointRounding mode)
    {
        return new Vector2(v2.x.Round(mode), v2.y.Round(mode));
    }

    public static Vector2 Round(this Vector2 v2, int digits, MidpointRounding mode)
    {
        return new Vector2(v2.x.Round(digits, mode), v2.y.Round(digits, mode));
    }

    public static Vector3 Round(this Vector3 v3)
    {
        return new Vector3(v3.x.Round(), v3.y.Round(), v3.z.Round());
    }

    public static Vector3 Round(this Vector3 v3, int digits)
    {
        return new Vector3(v3.x.Round(digits), v3.y.Round(digits), v3.z.Round(digits));
    }

    public static Vector3 Round(this Vector3 v3, MidpointRounding mode)
    {
        return new Vector3(v3.x.Round(mode), v3.y.Round(mode), v3.z.Round(mode));
    }

    public static Vector3 Round(this Vector3 v3, int digits, MidpointRounding mode)
    {
        return new Vector3(v3.x.Round(digits, mode), v3.y.Round(digits, mode), v3.z.Round(digits, mode));
    }

    public static Vector4 Round(this Vector4 v4)
    {
        return new Vector4(v4.x.Round(), v4.y.Round(), v4.z.Round(), v4.w.Round());
    }

    public static Vector4 Round(this Vector4 v4, int digits)
    {
        return new Vector4(v4.x.Round(digits), v4.y.Round(digits), v4.z.Round(digits), v4.w.Round(digits));
    }

    public static Vector4 Round(this Vector4 v4, MidpointRounding mode)
    {
        return new Vector4(v4.x.Round(mode), v4.y.Round(mode), v4.z.Round(mode), v4.w.Round(mode));
    }

    public static Vector4 Round(this Vector4 v4, int digits, MidpointRounding mode)
    {
        return new Vector4(v4.x.Round(digits, mode), v4.y.Round(digits, mode), v4.z.Round(digits, mode), v4.w.Round(digits, mode));
    }

    public static Color ToColor(this Color32 color)
    {
        // Maps each 0 to 255 byte onto 0 to 1, e.g. 128 becomes about 0.502.
        return new Color(color.r / 255.0f, color.g / 255.0f, color.b / 255.0f, color.a / 255.0f);
    }

    public static Color32 ToColor32(this Color color)
    {
        // Convert.ToByte rounds half to even and throws OverflowException when the result leaves 0
        // to 255, so channels more than half a step outside 0 to 1 throw; e.g. 0.5 becomes 127.5,
        // rounded to 128.
        return new Color32(Convert.ToByte(color.r * 255.0f), Convert.ToByte(color.g * 255.0f), Convert.ToByte(color.b * 255.0f), Convert.ToByte(color.a * 255.0f));
    }

    public static Color32 ToRGBA32(this int value)
    {
        // Shift binds tighter than the mask, so the int reads as 0xRRGGBBAA: 0x11223344 gives r
        // 0x11, g 0x22, b 0x33, a 0x44, and masking drops sign-extended bits of negative ints.
        return new Color32((byte)(0xFF & value >> 24), (byte)(0xFF & value >> 16), (byte)(0xFF & value >> 8), (byte)(0xFF & value >> 0));
    }

    public static Color ToRGBA(this int value)
    {
        return ToRGBA32(value).ToColor();
    }

    public static Color32 ToARGB32(this int value)
    {
        // Same masking, but the top byte becomes alpha: 0x44112233 gives a 0x44, r 0x11, g 0x22, b
        // 0x33.
        return new Color32((byte)(0xFF & value >> 16), (byte)(0xFF & value >> 8), (byte)(0xFF & value >> 0), (byte)(0xFF & value >> 24));
    }

    public static Color ToARGB(this int value)
    {
        return ToARGB32(value).ToColor();
    }

    /// <summary>
    /// Goes through ToColor32, so its rounding and range rules apply here.
    /// </summary>
    public static string ToHexString(this Color color)
    {
        return ToHexString(color.ToColor32());
    }

    public static string ToHexString(this Color32 color)
    {
        // Emits six uppercase hex digits RRGGBB, e.g. r 255, g 128, b 0 gives FF8000.
        return string.Format("{0:X2}{1:X2}{2:X2}", color.r, color.g, color.b, color.a );
    }


    public static bool Play(this Animation animation, AnimationClip clip)
    {
		if (clip != null)
		{
			// Registers the clip under its own name the first time, so later Play, IsPlaying and
			// GetState calls find it by name.
			if (animation.GetClip(clip.name) == null)
            {
				animation.AddClip(clip, clip.name);
			}
			return animation.Play(clip.name);
		}

        // A null clip logs an error and returns false instead of throwing.
        Debug.LogError("[Extention]Play failed - AnimationClip is NULL.");
		return false;
	}

    public static bool IsPlaying(this Animation animation, AnimationClip clip)
    {
		// A clip never added to this Animation is reported as not playing.
		if (clip != null && animation.GetClip(clip.name) != null)
			return animation.IsPlaying(clip.name);
		return false;
	}

    public static AnimationState GetState(this Animation animation, AnimationClip clip)
    {
		// A null clip returns null without touching the Animation.
		return (clip != null) ? animation[clip.name] : null;
	}

	public static void SetDirty(this UnityEngine.Object obj)
	{
	}

    public static byte[] ToBytes(this System.Object obj)
    {
        // BinaryFormatter needs obj's type and every type it references to be marked Serializable,
        // otherwise Serialize throws SerializationException.
        BinaryFormatter bf = new BinaryFormatter();
        using (var ms = new MemoryStream())
        {
            bf.Serialize(ms, obj);
            return ms.ToArray();
        }
    }

    public static System.Object ToObject(this byte[] bytes)
    {
        // An empty array returns null rather than reaching Deserialize with an empty stream; a
        // null array throws at Length.
        if (bytes.Length > 0)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryFormatter bf = new BinaryFormatter();
                ms.Write(bytes, 0, bytes.Length);
                // Writing leaves the position at the end, so the stream is rewound before
                // Deserialize reads from the start.
                ms.Seek(0, SeekOrigin.Begin);

                return bf.Deserialize(ms);
            }
        }

        return null;
    }

    public static void Clear( this System.Text.StringBuilder sb )
    {
        // Setting Length to 0 empties the builder while keeping its allocated capacity for reuse.
        sb.Length = 0;
    }
}
