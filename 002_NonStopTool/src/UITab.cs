/*
 * A tab that shows its selected state by switching its button's normal sprite between two names.
 */
using UnityEngine;

public class UITab : MonoBehaviour
{
    public UIButton m_btnTab;
    public string   m_strSelectSpriteName;
    public string   m_StrNonSelectSpriteName;

    protected virtual void Awake()
    {
    }

    public virtual void SetSelect(bool bSelect)
    {
        if (bSelect)
        {
            m_btnTab.normalSprite = m_strSelectSpriteName;
        }
        else
        {
            m_btnTab.normalSprite = m_StrNonSelectSpriteName;
        }
    }
}
