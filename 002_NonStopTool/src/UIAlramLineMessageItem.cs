/*
 * Handles one line of the message stack. SetInfo places it at y 0 with alpha 0.9. Each SetNextMove
 * eases it 27 units lower and dimmer over 0.3 seconds. Two faders drive the move and the fade in
 * Update on unscaled time.
 */
using UnityEngine;

public class UIAlramLineMessageItem : MonoBehaviour
{
	Transform m_tran;
	public UIWidget m_widget;
	public Animation m_ani;

	public UILabel m_labelMessage;

	int m_nIndex = 0;

	Fader m_faderMove = new Fader();
	Fader m_faderAlpha = new Fader();

    void Awake()
    {
		m_tran = transform;
    }

	public void SetInfo(string strMesage)
	{
		RUITools.SetLabelText(m_labelMessage, strMesage);
		m_ani.Play();

		m_tran.localPosition = Vector3.zero;
		m_widget.alpha = 0.9f;
		m_nIndex = 0;
	}

	public void SetNextMove()
	{
		m_nIndex = ++m_nIndex;
		// Example: the second shift gives index 2, a target y of -54 and alpha 0.2; from the third
		// shift on, alpha goes to 0.
		float fMove = m_nIndex * -27;
		float fAlpha = 0.9f;
		if(m_nIndex == 1)
		{
			fAlpha = 0.5f;
		}
		else if(m_nIndex == 2)
		{
			fAlpha = 0.2f;
		}
		else
		{
			fAlpha = 0.0f;
		}

		m_faderMove.Start(m_tran.localPosition.y, fMove, 0.3f, TelrariaMath.EaseType.easeOutQuad);
		m_faderAlpha.Start(m_widget.alpha, fAlpha, 0.3f, TelrariaMath.EaseType.easeInOutQuad);
	}

	void Update()
	{
		if (m_faderMove.IsDoing())
		{
			m_faderMove.Update(Time.unscaledDeltaTime);
			Vector3 pos = m_tran.localPosition;
			pos.y = m_faderMove.GetCurValue();
			m_tran.localPosition = pos;
		}

		if (m_faderAlpha.IsDoing())
		{
			m_faderAlpha.Update(Time.unscaledDeltaTime);
			m_widget.alpha = m_faderAlpha.GetCurValue();
		}
	}

	public bool IsMoveDone()
	{
		return (false == m_faderMove.IsDoing());
	}

	public bool IsActive()
	{
		// A line that is still moving counts as active even at alpha 0, so it is not reused until
		// its move finishes.
		return (m_widget.alpha > 0 || (false == IsMoveDone()));
	}

    public void SetDeActive()
    {
			m_widget.alpha = 0.0f;
		}
}
