using UnityEngine;
using System.Collections.Generic;

namespace NonStopTool
{
    /// <summary>
    /// bForceExcute defaults to false.
    /// </summary>
    public class AniEventsInfo
    {
        public string strEventName;
        public string strEventDescript;
        public bool bForceExcute = false;
    }

	public class CharacterToolAnimationEventListInfo
	{
        List<AniEventsInfo>	m_listEventInfoList = new List<AniEventsInfo>();

        /// <summary>
        /// InfoLoad does nothing, so GetList returns an empty list.
        /// </summary>
        public void InfoLoad()
        {
        }

        public List<AniEventsInfo> GetList()
        {
            return m_listEventInfoList;
        }
    }
}
