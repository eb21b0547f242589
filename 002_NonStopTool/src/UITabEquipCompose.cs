/*
 * Grade tab whose grade sprites shrink, fade and drop when unselected, and return to their
 * recorded look when selected.
 */
using UnityEngine;
using nonstopCommon;
using nonstopCommon.Data;
using nonstopCommon.Data.Engine;

public class UITabEquipCompose : UITabEx 
{
	public UISprite[] m_spriteGrade;

	private Vector3[]	m_vGradePos;
	private Vector2		m_vGradeScale;

	/// <summary>
	/// Records each sprite's rest position and the first sprite's size, and that one size is
	/// applied to every sprite.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		m_vGradePos = new Vector3[m_spriteGrade.Length];
		for( int i = 0; i < m_spriteGrade.Length; i++ )
			m_vGradePos[i] = m_spriteGrade[i].transform.localPosition;

		m_vGradeScale = new Vector2( m_spriteGrade[0].width, m_spriteGrade[0].height );
	}

	public override void SetSelect( bool bSelect )
	{
		base.SetSelect( bSelect );
		
		if( bSelect )
		{
			for( int i = 0; i < m_spriteGrade.Length; i++ )
			{
				m_spriteGrade[i].width = (int)m_vGradeScale.x;
				m_spriteGrade[i].height = (int)m_vGradeScale.y;
				m_spriteGrade[i].alpha = 1.0f;
				m_spriteGrade[i].transform.localPosition = m_vGradePos[i];
			}
		}
		else
		{
			for( int i = 0; i < m_spriteGrade.Length; i++ )
			{
				// Unselected sprites take 87.5% of that size, so 64 wide becomes 56, with alpha
				// 0.7 and 2 units lower.
				m_spriteGrade[i].width = (int)(m_vGradeScale.x * 0.875f);
				m_spriteGrade[i].height = (int)(m_vGradeScale.y * 0.875f);
				m_spriteGrade[i].alpha = 0.7f;
				m_spriteGrade[i].transform.localPosition = m_vGradePos[i] + new Vector3( 0.0f, -2.0f, 0 );
			}
		}
	}
}
