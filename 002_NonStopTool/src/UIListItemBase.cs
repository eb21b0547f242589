/*
 * The base for one list row: it stores the row's index and name, shows or hides a highlight
 * object, and forwards NGUI's OnClick and OnDoubleClick messages to callbacks set by the owning
 * list. A single click reports m_Index through OnSelected. A double click selects the row first if
 * it isn't already selected, then fires OnOK. Awake caches the transform, which SetLocalPosition
 * needs, and applies localisation.
 */
using UnityEngine;

public class UIListItemBase : MonoBehaviour 
{
    protected Transform m_tran;
    public int          m_Index;
    public UILabel      m_NameLabel;

    public Color        m_SelectColor;

    public UIButton     m_UIButton;
    public GameObject   m_objSelected;
    protected bool      m_bSelected;

    public UILabel[]    m_labelLocalize;
    public NonStopEventListenerUIListItemBase OnSelected;
    public NonStopEventListener OnOK;

    protected virtual void Awake() 
    {
        m_tran = transform;
        // Subclasses override SetLocalize; it runs again each time OnLanguageChange is called.
        SetLocalize();
    }
    
	// Use this for initialization
	protected virtual void Start () 
    {
	
	}
    
	// Update is called once per frame
	protected virtual void Update () 
    {
	
	}

    protected virtual void SetLocalize() { }

    public virtual void OnLanguageChange()
    {
        SetLocalize();
    }

    public void SetInfo(int nIndex, string strName, NonStopEventListenerUIListItemBase selectEvent, NonStopEventListener selectOK)
    {
        m_Index = nIndex;
        RUITools.SetLabelText(m_NameLabel, strName);

        OnSelected = selectEvent;
        OnOK = selectOK;
    }

    /// <summary>
    /// The row does not highlight itself; the owner's callback decides whether to call SelectItem.
    /// </summary>
    public virtual void Selected()
    {
        if (OnSelected != null)
        {
            OnSelected(m_Index);
        }
    }

    public virtual void SelectItem()
    {
        RUITools.SetActive(m_objSelected, true);

        m_bSelected = true;
    }

    public virtual void NonSelectItem()
    {
        RUITools.SetActive(m_objSelected, false);

        m_bSelected = false;
    }

    public bool IsSelectItem() { return m_bSelected; }

    void OnDoubleClick()
    {
        // Makes sure the row is selected before the confirm callback runs.
        if (m_bSelected == false)
            Selected();

        if (OnOK != null)
        {
            OnOK();
        }
    }

    private void OnClick()
    {
        Selected();
    }

    public void SetLocalPosition(Vector3 vLocalPos) { m_tran.localPosition = vLocalPos; }
    public Vector3 GetLocalPosition() { return m_tran.localPosition; }
}
