/*
 * List row that carries an AniEventsInfo; the event value list casts its chosen items to this
 * type.
 */
using UnityEngine;

namespace NonStopTool
{
    public class CharacterToolUIEventInfoItem : UIListItemBase
    {
        AniEventsInfo m_EventInfo;

        protected override void Start()
        {

        }

        public void SetEventInfo( AniEventsInfo eventInfo )
        {
            m_EventInfo = eventInfo;
        }

        public AniEventsInfo GetEventInfo()
        {
            return m_EventInfo;
        }
    }
}
