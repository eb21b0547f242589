/*
 * Builds an editable form for one animation event and writes the edits back into that same event
 * object. SetEventInfo clears the old rows and, keyed on the event's name string, creates one text
 * row or Vector3 row per editable field. OnClickOK then walks the rows in creation order and
 * copies each row's value into a field chosen by that row's position, so the row order in
 * CreateEventValueItem and the index checks in SetEventValue must stay in step. Rows that offer
 * fixed choices open a shared drop-down through ShowHideListBoxEventItems. Nothing is written to
 * the event until OK; Cancel only runs its callback and discards the rows.
 */
using UnityEngine;
using System.Collections.Generic;

namespace NonStopTool
{
    public class CharacterToolUIEventViewer : CharacterToolUIListBase
    {
        /// <summary>
        /// The event being edited. SetEventValue casts it to the subclass matching its event name
        /// and assigns fields on this same object, so the caller's instance changes when OK is
        /// pressed.
        /// </summary>
        private AniEventInfo m_AniEventInfo;
        /// <summary>
        /// Both callbacks must be assigned through SetOKEvent and SetCancleEvent before either
        /// button is clicked, since the click handlers call Execute on them directly.
        /// </summary>
        private EventDelegate m_OKEvent;
        private EventDelegate m_CancleEvent;

        /// <summary>
        /// Background of the drop-down; ShowHideListBoxEventItems resizes its height to fit the
        /// current number of choices.
        /// </summary>
        public UISprite     m_spriteListBackGround;
        /// <summary>
        /// Clipping panel of the drop-down, whose clip height follows the background height.
        /// </summary>
        public UIPanel      m_panelList;
        /// <summary>
        /// Parent of the drop-down entries, moved so the first entry sits at the top of the
        /// background.
        /// </summary>
        public Transform    m_tranItems;
        /// <summary>
        /// One drop-down list shared by every row that offers fixed choices; its entries are
        /// rebuilt each time it opens.
        /// </summary>
        public CharacterToolUIEventValueItemList m_ItemList    = null;
        /// <summary>
        /// Prefab for the three-component rows (position and direction offsets), used instead of
        /// the default single-value row.
        /// </summary>
        public GameObject   m_Vec3ItemPrefab               = null;

        public CharacterToolUIEventViewer()
        {
        }

        public override void Init(CharacterToolUIManager ui)
        {
            base.Init(ui);
        }

        public void SetEventInfo(AniEventInfo eventInfo)
        {
            //모두 제거
            AllDelItem();
            // Re-initialises the shared drop-down before the new rows are built.
            m_ItemList.Init();

            m_AniEventInfo      = eventInfo;
            // Rows are built only after the event is stored, so every later SetEventValue casts
            // the same object the rows were created from.
            CreateEventValueItem(m_AniEventInfo);
        }

        /// <summary>
        /// Creates the rows for the event's editable fields. The case is chosen by m_strEventName
        /// and the event is cast to the matching subclass, so the name and the runtime type must
        /// agree or the cast throws InvalidCastException. A name not listed here produces an empty
        /// form. nIndex and both positions are passed by ref into every CreateItem call, so each
        /// call can advance them for the next row.
        /// </summary>
        void CreateEventValueItem(AniEventInfo eventInfo)
        {
            float   fPos_X = 0.0f;
            float   fPos_Y = 0.0f;
            int     nIndex = 0;

            switch(eventInfo.m_strEventName)
            {
                // Row order here is bone, effect, position, direction, which SetEventValue reads
                // back as indices 0 to 3.
                case "OnEvent_AttackHit":
                    {
                        //본 이름
                        AniEvent_AttackHit eventInfo2               = (AniEvent_AttackHit)eventInfo;

                        CharacterToolUIEventValueItem itemBoneName  = (CharacterToolUIEventValueItem)CreateItem("본",          ref nIndex, ref fPos_X, ref fPos_Y);
                        itemBoneName.SetEventValue(eventInfo2.m_strBoneName, this);

                        CharacterToolUIEventValueItem itemEffectName= (CharacterToolUIEventValueItem)CreateItem("이펙트",          ref nIndex, ref fPos_X, ref fPos_Y);
                        itemEffectName.SetEventValue(eventInfo2.m_strEffectName, this);

                        //Position
                        CharacterToolUIEventVector3ValueItem itemVec3_1 = (CharacterToolUIEventVector3ValueItem)CreateItem(m_Vec3ItemPrefab, "위치",   ref nIndex, ref fPos_X, ref fPos_Y, m_nItemWidth, m_nItemHeight);
                        // The three offset floats are packed into one Vector3 for display and
                        // unpacked per axis on OK.
                        itemVec3_1.SetEventValue(new Vector3(eventInfo2.m_vOffsetPosX, eventInfo2.m_vOffsetPosY, eventInfo2.m_vOffsetPosZ), this);

                        //Direction
                        CharacterToolUIEventVector3ValueItem itemVec3_2 = (CharacterToolUIEventVector3ValueItem)CreateItem(m_Vec3ItemPrefab, "방향",   ref nIndex, ref fPos_X, ref fPos_Y, m_nItemWidth, m_nItemHeight);
                        itemVec3_2.SetEventValue(new Vector3(eventInfo2.m_vOffsetDirX, eventInfo2.m_vOffsetDirY, eventInfo2.m_vOffsetDirZ), this);
                    }
                    break;

                // The effect name comes first here, unlike AttackHit, so index 0 is the effect and
                // index 1 is the bone.
                case "OnEvent_ShowEffect":
                    {
                        AniEvent_Effect eventInfo2  = (AniEvent_Effect)eventInfo;

                        CharacterToolUIEventValueItem itemEffectName= (CharacterToolUIEventValueItem)CreateItem("이펙트",             ref nIndex, ref fPos_X, ref fPos_Y);
                        itemEffectName.SetEventValue(eventInfo2.m_strEffectName, this);

                        //본 이름
                        CharacterToolUIEventValueItem itemBoneName  = (CharacterToolUIEventValueItem)CreateItem("본",                  ref nIndex, ref fPos_X, ref fPos_Y);
                        itemBoneName.SetEventValue(eventInfo2.m_strBoneName, this);

                        CharacterToolUIEventValueItem itemFollow    = (CharacterToolUIEventValueItem)CreateItem("Follow",             ref nIndex, ref fPos_X, ref fPos_Y);
                        // The bool is shown as "True" or "False" from ToString, with g_listBool as
                        // the choices. SetEventValue turns it back by comparing with "True", so
                        // any other text reads as false.
                        itemFollow.SetEventValue(eventInfo2.m_bFollow.ToString(), this, CharacterToolUIManager.g_listBool);
                    }
                    break;

                // Single-string events each get one row holding m_strValue, and SetEventValue
                // handles them all in one shared case.
                case "OnEvent_HideEffect":
                    {
                        AniEvent_String eventInfo2  = (AniEvent_String)eventInfo;

                        CharacterToolUIEventValueItem itemEffectName= (CharacterToolUIEventValueItem)CreateItem("이펙트",             ref nIndex, ref fPos_X, ref fPos_Y);
                        itemEffectName.SetEventValue(eventInfo2.m_strValue, this);
                    }
                    break;

                // Uses the effect subclass but offers only the bone row and the Follow row, at
                // indices 0 and 1; the effect name is not edited for this event.
                case "OnEvent_RuneEffect":
                    {
                        //본 이름
                        AniEvent_Effect eventInfo2                  = (AniEvent_Effect)eventInfo;

                        CharacterToolUIEventValueItem itemBoneName  = (CharacterToolUIEventValueItem)CreateItem("본",             ref nIndex, ref fPos_X, ref fPos_Y);
                        itemBoneName.SetEventValue(eventInfo2.m_strBoneName, this);
                        
                        CharacterToolUIEventValueItem itemFollow    = (CharacterToolUIEventValueItem)CreateItem("Follow",             ref nIndex, ref fPos_X, ref fPos_Y);
                        itemFollow.SetEventValue(eventInfo2.m_bFollow.ToString(), this, CharacterToolUIManager.g_listBool);
                    }
                    break;

                // Only the position row and the direction row, read back as indices 0 and 1.
                case "OnEvent_AttackTrail":
                    {
                        //Position
                        AniEvent_PosDir eventInfo2                      = (AniEvent_PosDir)eventInfo;
                        CharacterToolUIEventVector3ValueItem itemVec3_1 = (CharacterToolUIEventVector3ValueItem)CreateItem(m_Vec3ItemPrefab, "위치",   ref nIndex, ref fPos_X, ref fPos_Y, m_nItemWidth, m_nItemHeight);
                        itemVec3_1.SetEventValue(new Vector3(eventInfo2.m_vOffsetPosX, eventInfo2.m_vOffsetPosY, eventInfo2.m_vOffsetPosZ), this);

                        //Direction
                        CharacterToolUIEventVector3ValueItem itemVec3_2 = (CharacterToolUIEventVector3ValueItem)CreateItem(m_Vec3ItemPrefab, "방향",   ref nIndex, ref fPos_X, ref fPos_Y, m_nItemWidth, m_nItemHeight);
                        itemVec3_2.SetEventValue(new Vector3(eventInfo2.m_vOffsetDirX, eventInfo2.m_vOffsetDirY, eventInfo2.m_vOffsetDirZ), this);
                    }
                    break;

                case "OnEvent_CameraShakking":
                    {
                        AniEvent_String eventInfo2                  = (AniEvent_String)eventInfo;

                        CharacterToolUIEventValueItem itemName      = (CharacterToolUIEventValueItem)CreateItem("카메라 이펙트",   ref nIndex, ref fPos_X, ref fPos_Y);
                        itemName.SetEventValue(eventInfo2.m_strValue, this);
                    }
                    break;

                case "OnEvent_SoundPlay":
                    {
                        AniEvent_String eventInfo2                  = (AniEvent_String)eventInfo;

                        CharacterToolUIEventValueItem itemName      = (CharacterToolUIEventValueItem)CreateItem("사운드 이름",   ref nIndex, ref fPos_X, ref fPos_Y);
                        itemName.SetEventValue(eventInfo2.m_strValue, this);
                    }
                    break;

                case "OnEvent_SoundStop":
                    {
                        AniEvent_String eventInfo2                  = (AniEvent_String)eventInfo;

                        CharacterToolUIEventValueItem itemName      = (CharacterToolUIEventValueItem)CreateItem("사운드 이름",   ref nIndex, ref fPos_X, ref fPos_Y);
                        itemName.SetEventValue(eventInfo2.m_strValue, this);
                    }
                    break;
                //EVENT_CHARACTER_UI_CAMERA
                case "OnEvent_Camera":
                {
                    AniEvent_String eventInfo2 = (AniEvent_String)eventInfo;

                    CharacterToolUIEventValueItem itemName = (CharacterToolUIEventValueItem)CreateItem("카메라 애니메이션", ref nIndex, ref fPos_X, ref fPos_Y);
                    itemName.SetEventValue(eventInfo2.m_strValue, this);
                }
                break;
            }
            
        }

        //OK
        public void OnClickOK()
        {
            int nIndex = 0;
            // The loop counter equals each row's position in m_listItem, which must match the
            // order the rows were created in CreateEventValueItem. Vector3 rows pass this cast
            // too, and SetEventValue narrows them further to read each axis.
            foreach(CharacterToolUIEventValueItem value in m_listItem)
            {
                SetEventValue(value, nIndex);        
                ++nIndex;                
            }

            // The callback runs after every field is written and before the rows are deleted, so
            // it can read the updated event through GetAniEventInfo.
            m_OKEvent.Execute();

            AllDelItem();
        }

       
        //Cancle
        public void OnClickCancle()
        {
            // No field is written back on cancel; the edits held in the rows are dropped by
            // AllDelItem.
            m_CancleEvent.Execute();
            AllDelItem();
        }
        /// <summary>
        /// Opens or closes the drop-down for one row. ShowHideListBox flips the visibility first;
        /// if the result is hidden nothing else happens. Otherwise the choices are rebuilt and the
        /// box is laid out beside the clicked row.
        /// </summary>
        public void ShowHideListBoxEventItems(CharacterToolUIEventValueItem eventValueItem, List<string> listItems)
        {
            m_ItemList.ShowHideListBox();
            if(m_ItemList.IsShowListBox() == false)
                return;

            SetListItems(listItems);

            // Only y is replaced, in world space, so the box keeps its horizontal place and lines
            // up vertically with the clicked row.
            Vector3 vPos       = m_ItemList.m_ListBox.transform.position;
            vPos.y             = eventValueItem.transform.position.y;
            m_ItemList.m_ListBox.transform.position = vPos;
            
            // The background grows with the number of choices: 2 choices of height 30 give a
            // height of 60.
            m_spriteListBackGround.height = listItems.Count * m_ItemList.m_nItemHeight;

            // In NGUI the w component of baseClipRegion is the clip height; it is set 10 below the
            // background (60 gives 50). clipOffset is zeroed so any earlier scroll is discarded.
            Vector4 clipRegion      = m_panelList.baseClipRegion;
            clipRegion.w            = m_spriteListBackGround.height - 10;
            m_panelList.baseClipRegion  = clipRegion;
            m_panelList.clipOffset  = Vector2.zero;

            Vector3 vItemPos = m_tranItems.localPosition;
            // Puts the first entry half an item below the top edge: with height 60 and item height
            // 30, y = 30 - 15 = 15.
            vItemPos.y          = (m_spriteListBackGround.height * 0.5f) - (m_ItemList.m_nItemHeight * 0.5f);
            m_tranItems.localPosition = vItemPos;
            
            //선택된 eventValueItem을 설정하자
            m_ItemList.SetEventValueItem(eventValueItem);
        }

        /// <summary>
        /// Writes one row back into m_AniEventInfo. The event name picks the subclass and nIndex
        /// picks the field; the index meanings must match the row order in CreateEventValueItem,
        /// and an index with no branch is ignored.
        /// </summary>
        void SetEventValue(CharacterToolUIEventValueItem value, int nIndex)
        {
            switch(m_AniEventInfo.m_strEventName)
            {
                // Every single-string event stores its one row in m_strValue, so nIndex is not
                // checked.
                case "OnEvent_HideEffect":
                case "OnEvent_CameraShakking":
                case "OnEvent_SoundPlay":
                case "OnEvent_SoundStop":
                case "OnEvent_Camera":
                    {
                        AniEvent_String eventInfo2      = (AniEvent_String)m_AniEventInfo;
                        eventInfo2.m_strValue           = value.m_EventValue.value;
                    }
                    break;

                case "OnEvent_ShowEffect":
                    {
                        AniEvent_Effect eventInfo2      = (AniEvent_Effect)m_AniEventInfo;

                        // The order matches the ShowEffect rows: effect, bone, Follow.
                        if(nIndex == 0)
                            eventInfo2.m_strEffectName  = value.m_EventValue.value;
                        else if(nIndex == 1)
                            eventInfo2.m_strBoneName    = value.m_EventValue.value;
                        else if(nIndex == 2)
                            eventInfo2.m_bFollow        = (value.m_EventValue.value == "True") ? true : false;
                    }
                    break;

                case "OnEvent_AttackHit":
                    {
                        AniEvent_AttackHit eventInfo2   = (AniEvent_AttackHit)m_AniEventInfo;
                        //본
                        if(nIndex == 0)
                        {
                            eventInfo2.m_strBoneName    = value.m_EventValue.value;
                        }
                        else if(nIndex == 1)
                        {
                            eventInfo2.m_strEffectName  = value.m_EventValue.value;
                        }
                        else if(nIndex == 2)
                        {
                            // Rows 2 and 3 are Vector3 rows; each axis text is converted with
                            // ToFloat.
                            CharacterToolUIEventVector3ValueItem vec3Value = (CharacterToolUIEventVector3ValueItem)value;
                            eventInfo2.m_vOffsetPosX    = vec3Value.m_EventXValue.value.ToFloat();
                            eventInfo2.m_vOffsetPosY    = vec3Value.m_EventYValue.value.ToFloat();
                            eventInfo2.m_vOffsetPosZ    = vec3Value.m_EventZValue.value.ToFloat();
                        }
                        else if(nIndex == 3)
                        {
                            CharacterToolUIEventVector3ValueItem vec3Value = (CharacterToolUIEventVector3ValueItem)value;
                            eventInfo2.m_vOffsetDirX    = vec3Value.m_EventXValue.value.ToFloat();
                            eventInfo2.m_vOffsetDirY    = vec3Value.m_EventYValue.value.ToFloat();
                            eventInfo2.m_vOffsetDirZ    = vec3Value.m_EventZValue.value.ToFloat();
                        }
                    }
                    break;

                case "OnEvent_RuneEffect":
                    {
                        AniEvent_Effect eventInfo2      = (AniEvent_Effect)m_AniEventInfo;
                        //본
                        if(nIndex == 0)
                        {
                            eventInfo2.m_strBoneName    = value.m_EventValue.value;
                        }
                        else if(nIndex == 1)
                        {
                            eventInfo2.m_bFollow        = (value.m_EventValue.value == "True") ? true : false;
                        }
                    }
                    break;

                case "OnEvent_AttackTrail":
                    {
                        AniEvent_PosDir eventInfo2      = (AniEvent_PosDir)m_AniEventInfo;

                        // The cast comes before the index check because both AttackTrail rows are
                        // Vector3 rows.
                        CharacterToolUIEventVector3ValueItem vec3Value = (CharacterToolUIEventVector3ValueItem)value;
                        if(nIndex == 0)
                        {
                            eventInfo2.m_vOffsetPosX    = vec3Value.m_EventXValue.value.ToFloat();
                            eventInfo2.m_vOffsetPosY    = vec3Value.m_EventYValue.value.ToFloat();
                            eventInfo2.m_vOffsetPosZ    = vec3Value.m_EventZValue.value.ToFloat();
                        }
                        else if(nIndex == 1)
                        {
                            eventInfo2.m_vOffsetDirX    = vec3Value.m_EventXValue.value.ToFloat();
                            eventInfo2.m_vOffsetDirY    = vec3Value.m_EventYValue.value.ToFloat();
                            eventInfo2.m_vOffsetDirZ    = vec3Value.m_EventZValue.value.ToFloat();
                        }
                    }
                    break;
            }
        }

        public void SetOKEvent(EventDelegate callback)
        {
            m_OKEvent       = callback;
        }

        public void SetCancleEvent(EventDelegate callback)
        {
            m_CancleEvent   = callback;
        }

        public AniEventInfo GetAniEventInfo()
        {
            return m_AniEventInfo;
        }

        /// <summary>
        /// Clears the drop-down entries and creates one entry per string, in list order, sharing
        /// the ref index and positions across calls as the form rows do.
        /// </summary>
        void SetListItems(List<string> listItems)
        {
            m_ItemList.AllDelItem();

            float fPos_X = 0.0f;
            float fPos_Y = 0.0f;
            int nIndex = 0;

            foreach(string strItem in listItems)
            {
                //리스트를 생성하자
                m_ItemList.CreateItem(strItem, ref nIndex, ref fPos_X, ref fPos_Y);
            }
        }
    }
}
