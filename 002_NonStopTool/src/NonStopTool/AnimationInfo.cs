/*
 * Builds the list of animation events the character tool offers, each with a name and a
 * description, from a flat string table. InfoLoad fills the list and GetList returns that same
 * list object.
 */
using UnityEngine;
using System.Collections.Generic;

namespace NonStopTool
{
    public class AniEventsInfo
    {
        public string strEventName;
        public string strEventDescript;
        public bool bForceExcute = false;
    }

	public class CharacterToolAnimationEventListInfo
	{
        List<AniEventsInfo>	m_listEventInfoList = new List<AniEventsInfo>();

        // The events AniInfo.CreateAniEventInfo and AnimationEventControl handle: name, description.
        static readonly string[] g_EventNameDescript =
        {
            "OnEvent_AttackHit", "공격 판정", "OnEvent_ShowEffect", "이펙트 생성", "OnEvent_HideEffect", "이펙트 삭제",
            "OnEvent_RuneEffect", "무기별 이펙트", "OnEvent_CameraShakking", "카메라 진동", "OnEvent_SoundPlay", "사운드 플레이",
            "OnEvent_SoundStop", "사운드 스톱", "OnEvent_AttackHit_Start", "공격 판정 시작", "OnEvent_AttackHit_End", "공격 판정 끝",
            "OnEvent_StartHide", "숨기 시작", "OnEvent_EndHide", "숨기 끝", "OnEvent_Dash_Start", "대쉬 시작(Player Warrior Skill3 용)",
            "OnEvent_AttackTrail", "공격 궤적 생성",
        };

        public void InfoLoad()
        {
            // Steps by two so that index i is a name and i + 1 is its description; the table must
            // stay even-length, or the last i + 1 falls out of range.
            for (int i = 0; i < g_EventNameDescript.Length; i += 2)
            {
                // bForceExcute stays false for every entry, and calling InfoLoad again appends a
                // second copy of each event.
                m_listEventInfoList.Add(new AniEventsInfo { strEventName = g_EventNameDescript[i], strEventDescript = g_EventNameDescript[i + 1] });
            }
        }

        public List<AniEventsInfo> GetList()
        {
            return m_listEventInfoList;
        }
    }
}
