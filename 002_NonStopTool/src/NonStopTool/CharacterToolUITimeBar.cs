/*
 * Draggable time bar. NGUI drag deltas are forwarded as horizontal movement to the listener given
 * to Init, and the owner places the bar by its local x.
 */
using UnityEngine;

namespace NonStopTool
{
    public class CharacterToolUITimeBar : MonoBehaviour
    {
        Transform       m_transMy;
        

        NonStopEventListenerfloatParam OnTimeBarMove;

        public void Init(NonStopEventListenerfloatParam eventControl)
        {
            // Init subscribes with +=, so calling it again adds a second listener.
            OnTimeBarMove += eventControl;
            m_transMy           = transform;

        }

        void OnDrag(Vector2 delta)
        {
            Debug.Log(delta);
            OnTimeBarMove(delta.x * 1.0f);
        }

        public void SetPosition(float fX)
        {
            m_transMy.localPosition = new Vector3(fX, 0.0f, 0.0f);
        }

        public Vector3 GetPosition()
        {
            return m_transMy.localPosition;
        }
    }
}
