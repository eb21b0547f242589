/*
 * Editor-only Unit with an ID, a selection marker object and uniform scaling. Start and Update are
 * overridden with empty bodies, and only an AnimationManager is created, so the base Unit's Start
 * is not run.
 */
using UnityEngine;

namespace NonStopTool
{
// 툴 전용 유닛 클래스
public class MapToolUnit : Unit
{
    public int              m_TUID;
    public GameObject       m_objSelect;
    
    #region  Unit

    protected override void Start()
    {
    }

    protected override void CreateManager()
    {
        m_AnimationManager  = new AnimationManager();
    }

    #endregion

    private void Update()
    {
    }

    public void SetSelect(bool bSelect)
    {
        m_objSelect.SetActive(bSelect);
    }

    public void SetScale(float fScale)
    {
        m_Trans.localScale = new Vector3(fScale, fScale, fScale);
    }
}

}//NonStopTool
