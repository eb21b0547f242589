/// <summary>
/// Lays items out in rows, moving right one width per item and wrapping to a lower row after
/// m_nHorizontalCount.
/// </summary>
public class UIChallengeList : UIQuestList
{
	protected override void CalNextItemPosition(ref float fPosGab_X, ref float fPosGab_Y, int nWidth, int nHeight, int nIndex)
	{
		fPosGab_X += nWidth;
		if (fPosGab_X >= nWidth * this.m_nHorizontalCount)
		{
			fPosGab_X = 0f;
			fPosGab_Y -= nHeight;
		}
	}
}
