/*
 * Window for editing one animation event. Init instantiates an event viewer prefab as a child, and
 * SetData hands it the event plus OK and cancel handlers. OK saves the character info through the
 * manager and closes; cancel only closes. Init must run before SetData, because the viewer is
 * created there.
 */
using UnityEngine;

namespace NonStopTool
{
    public class CharacterToolUIEditEvent : CharacterToolUIBase
    {
        public UILabel m_labelEventName;
        public GameObject m_EditEventPrefab;

        private CharacterToolUIEventViewer m_EventViewer;

        // Use this for initialization
        public override void Init(CharacterToolUIManager ui)
        {
            base.Init(ui);

            GameObject prefab = (GameObject)Object.Instantiate(m_EditEventPrefab);
            prefab.transform.parent = transform;
            prefab.transform.localPosition = Vector3.zero;
            prefab.transform.localScale = Vector3.one;

            m_EventViewer = prefab.GetComponent<CharacterToolUIEventViewer>();
        }

        public void SetData(AniEventInfo editEventInfo)
        {
            m_EventViewer.SetEventInfo(editEventInfo);
            // NGUI's EventDelegate finds the handler by its method name string, so renaming
            // OnClickOK or OnClickCancle must be matched here.
            m_EventViewer.SetOKEvent(new EventDelegate(this, "OnClickOK"));
            m_EventViewer.SetCancleEvent(new EventDelegate(this, "OnClickCancle"));
        }

        public void OnClickOK()
        {
            m_UIManager.CharacterInfoSave();

            CloseWindow();
        }

        public void OnClickCancle()
        {
            CloseWindow();
        }
    }
}
