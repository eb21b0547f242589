/*
 * A tab that also dims its label and drops it 4 units when not selected, starting from the label
 * position recorded in Awake.
 */
using UnityEngine;

public class UITabEx : UITab
{
    public UILabel m_labelTabName;
    private Vector3 m_vLabelPos;

    protected override void Awake() 
    {
        // The recorded position is the base for both states, so the offset never builds up over
        // repeated calls.
        m_vLabelPos = Vector3.zero;
        if( m_labelTabName != null )
        {
            m_vLabelPos = m_labelTabName.transform.localPosition;
        }
    }

    public override void SetSelect(bool bSelect) 
    {
        base.SetSelect(bSelect);

        if (m_labelTabName == null)
            return;

        if (bSelect)
        {
            m_labelTabName.alpha = 1f;
            m_labelTabName.transform.localPosition = m_vLabelPos;
        }
        else
        {
            m_labelTabName.alpha = 0.5f;
            m_labelTabName.transform.localPosition = m_vLabelPos + new Vector3(0, -4f, 0);
        }
    }
}
