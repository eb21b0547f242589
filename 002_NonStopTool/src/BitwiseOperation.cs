/*
 * Static helpers that set, clear and test single bits in an int flag set, and pack two halves into
 * one wider value.
 */
using UnityEngine;

public class BitwiseOperation
{
	public static void SetBitSet( ref int nSet, int nItem )
	{
		nSet = nSet | (1 << nItem);
	}

	public static void ClearBitSet( ref int nSet, int nItem )
	{
		nSet = nSet & ~(1 << nItem);
	}

	public static bool CheckBitSet( int nSet, int nItem )
	{
		if((nSet & (1 << nItem)) > 0)
			return true;

		return false;
	}

	public static void MakeLong( ref long biSet, long biHi, long biLow )
	{
		// Example: hi 1 and low 2 give 4294967298; biLow must be non-negative or its sign bits
		// overwrite the high half.
		biSet = biHi << 32 | biLow;
	}

	public static void MakeParam( ref int nSet, int nHi, int nLow )
	{
		nSet = nHi << 16 | nLow;
	}
}
