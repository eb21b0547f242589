/*
 * Extends the shared model info with a tool-only list of animation times keyed by animation name,
 * and builds the reduced CharacterModelInfo that is written for the game.
 */
using nonstopCommon;
using System.Collections.Generic;
using UnityEngine;

namespace NonStopTool
{
	public class CharacterInfoForTool : CharacterModelInfo
    {
        public List<AnimationTimeForTool> m_listAnimationTimeData = new List<AnimationTimeForTool>();

        public List<AniInfo> GetList()
        {
            return m_listAniInfo;
        }

        /// <summary>
        /// The copy carries only the name, the move collision rate and the animation list. The list
        /// reference is shared rather than duplicated, so later edits to this object's animations
        /// also show in the copy.
        /// </summary>
        public CharacterModelInfo GetInfoCopyForClient()
        {
            CharacterModelInfo info = new CharacterModelInfo();
            info.m_strModelName = m_strModelName;
            info.m_fMoveColRoundRate = m_fMoveColRoundRate;
            info.m_listAniInfo = m_listAniInfo;
            return info;
        }
        
        /// <summary>
        /// Works as an upsert by name: it updates the first matching entry, otherwise it appends a
        /// new one.
        /// </summary>
        public void SetAnimationTime(string strAniName, float fAniTime)
        {
            foreach (var item in m_listAnimationTimeData)
            {
                if (item.strAniName == strAniName)
                {
                    item.fAniTime = fAniTime;
                    return;
                }
            }
            AnimationTimeForTool time = new AnimationTimeForTool();
            time.strAniName = strAniName;
            time.fAniTime = fAniTime;
            m_listAnimationTimeData.Add(time);
        }

        /// <summary>
        /// An unknown name returns 0, which looks the same as a stored time of zero.
        /// </summary>
        public float GetAnimationTime(string strAniName)
        {
            foreach (var item in m_listAnimationTimeData)
            {
                if (item.strAniName == strAniName)
                {
                    return item.fAniTime;
                }
            }
            return 0.0f;
        }
    }
}
