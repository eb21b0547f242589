/*
 * Displays the level and experience progress, starting at Lv.1 and 0% in Awake. SetInfo fills the
 * bar and both labels.
 */
using UnityEngine;

public class UILevel : MonoBehaviour
{
    public UIProgressBar    m_progressEXP;
    public UILabel          m_labelEXPRate;
    public UILabel          m_labelLevel;

    void Awake()
    {
        RUITools.SetLabelText(m_labelLevel, "Lv.1");
        RUITools.SetLabelText(m_labelEXPRate, "0%");
    }

    public void SetInfo(int nLevel, float fEXPRate, bool bMax)
    {
        m_progressEXP.value = fEXPRate;
        
        // The shared string builder is cleared before each use because other UI code in this
        // program appends to it too.
        GlobalFuntion.strLocal.Clear();
        GlobalFuntion.strLocal.Append("Lv.");
        GlobalFuntion.strLocal.Append(nLevel);
        RUITools.SetLabelText(m_labelLevel, GlobalFuntion.strLocal);

        if(bMax == true)
        {
            RUITools.SetLabelText(m_labelEXPRate, "MAX");
        }
        else
        {
            GlobalFuntion.strLocal.Clear();
            // The rate is a fraction, so 0.456 shows as 45.6%. When bMax is set, this branch is
            // skipped and the label reads MAX.
            GlobalFuntion.strLocal.AppendFormat("{0:F1}%", fEXPRate * 100.0f);
            RUITools.SetLabelText(m_labelEXPRate, GlobalFuntion.strLocal);
        }
    }
}
