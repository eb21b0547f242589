/*
 * Shows a number on a label and animates its changes. m_dCount is the committed value, m_dAddCount
 * is the pending change, and a 0.3-second fader scales that change in each Update until it is
 * folded into m_dCount. SetInfo jumps straight to a value, SetAddCount adds to the pending change,
 * and SetMaxCount animates toward a new total.
 */
using System;
using UnityEngine;

public class UICountAnimation : MonoBehaviour
{
    public UILabel m_labelCount;
    public Animation m_animationCount;

    private Color m_colorOrg;
    public Color m_colorChange;

    double m_dCount = 0;
    double m_dAddCount = 0;
    double m_dTargetCount = 0;

    Fader m_FaderCount = new Fader();

    private bool m_bMeasureString = true;

    void OnEnable()
    {
        // Keeps the label's starting color so it can be restored after the change tint.
        m_colorOrg = m_labelCount.color;
        RUITools.SetLabelText(m_labelCount, UIFuntion.GetMeasureString(m_dCount));
    }

    public void Init(bool bMeasureString)
    {
        m_bMeasureString = bMeasureString;
    }

    public void SetInfo(double dCount)
    {
        m_dCount = dCount;
        m_dTargetCount = dCount;
        m_dAddCount = 0;

        m_labelCount.color = m_colorOrg;
        if (m_bMeasureString)
        {
            RUITools.SetLabelText(m_labelCount, UIFuntion.GetMeasureString(m_dCount));
        }
        else
        {
            RUITools.SetLabelText(m_labelCount, TelrariaFuntion.PositionalNumber(m_dCount));
        }
    }

    void Update()
    {
        if (m_FaderCount.IsDoing() == false)
            return;

        m_FaderCount.Update(Time.deltaTime);

        // For example, with 100 committed, 50 pending and the fader at 0.4, the label shows 120.
        double dAddCount = m_dAddCount * m_FaderCount.GetCurValue();

        if (m_bMeasureString)
        {
            RUITools.SetLabelText(m_labelCount, UIFuntion.GetMeasureString(Math.Truncate(m_dCount + dAddCount)));
        }
        else
        {
            RUITools.SetLabelText(m_labelCount, TelrariaFuntion.PositionalNumber(m_dCount + dAddCount));
        }

        // After the fader's last step, the pending change is committed and the color is restored.
        if (m_FaderCount.IsDoing() == false)
        {
            m_dCount += m_dAddCount;
            m_dAddCount = 0;
            m_labelCount.color = m_colorOrg;
        }
    }

    public void SetMaxCount(double dMaxCount)
    {
        if (m_dCount == dMaxCount || m_dTargetCount == dMaxCount)
            return;

        // A count that starts from zero or goes down is applied at once, with no animation.
        if (m_dCount == 0 || m_dCount >= dMaxCount)
        {
            SetInfo(dMaxCount);
            m_FaderCount.ForceEnd();
            return;
        }

        if (m_dAddCount > 0)
        {
            // Adds the part of a running change that is already shown. For example, 100 with 50
            // pending at 0.5 becomes 125, so a new total of 200 animates only the remaining 75.
            m_dCount += Math.Truncate(m_dAddCount * m_FaderCount.GetCurValue());
        }

        m_labelCount.color = m_colorChange;

        m_dAddCount = dMaxCount - m_dCount;
        m_dTargetCount = dMaxCount;

        m_animationCount.Play();
        m_FaderCount.Start(0, 1, 0.3f);
    }

    public void SetAddCount(double dAddCount)
    {

        m_dAddCount += dAddCount;
        m_animationCount.Play();
        m_FaderCount.Start(0, 1, 0.3f);
    }

}
