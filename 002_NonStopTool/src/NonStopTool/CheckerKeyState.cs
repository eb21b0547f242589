/*
 * Samples keyboard and mouse input into plain fields that other code reads, such as the orbit and
 * pan checks in ToolCamera. KeyPress tracks how long one key has been held. CheckerKeyState keeps
 * the Left Alt state, one held key from a fixed set, and the latest mouse button press or release.
 * Both change only when their Update is called, so it must run once per frame before the fields
 * are read.
 */
using UnityEngine;

/// <summary>
/// This numbering differs from Unity's mouse indices (0 left, 1 right, 2 middle);
/// UpdateKeyMouseControl maps them explicitly.
/// </summary>
public enum MouseButtonCode
{
    MBC_NONE    = 0,
    MBC_LEFT,
    MBC_MIDDLE,
    MBC_RIGHT,
}

namespace NonStopTool
{
    public class KeyPress
    {
        KeyCode m_eKey          = KeyCode.None;
        /// <summary>
        /// Seconds the key has been held without a break.
        /// </summary>
        float m_PressTime       = 0.0f;

        public KeyPress(KeyCode key)
        {
            m_eKey              = key;
        }

        public KeyCode GetKey()
        {
            return m_eKey;
        }

        public float PressTime()
        {
            return m_PressTime;
        }

        public void Update()
        {
            // Held time accumulates from Time.deltaTime and drops to 0 on any frame the key is up,
            // so Update must run every frame for the total to stay accurate.
            bool bPressKey              = Input.GetKey(m_eKey);
            if(bPressKey == true)
                m_PressTime             += Time.deltaTime;
            else
                m_PressTime             = 0.0f;
        }
    }

    public class CheckerKeyState : Singleton<CheckerKeyState>
    {
        //마우스 버튼
        public MouseButtonCode  m_MouseBtnDown              = MouseButtonCode.MBC_NONE;
        public MouseButtonCode  m_MouseBtnUp                = MouseButtonCode.MBC_NONE;

        //Key Down
        public KeyCode          m_KeyDown                   = KeyCode.None;

        //Left Alt Key
        public bool             m_LeftAltKeyDown            = false;

        public void Update()
        {
            UpdateKeyMouseControl();
        }

        #region Update
        //Key, Mouse Control
        protected virtual void UpdateKeyMouseControl()
        {
            //---------- Activate
            //Keyboard
            //Alt
            if(Input.GetKeyDown(KeyCode.LeftAlt) == true)
            {
                // Set on the press frame and cleared on the release frame, so it stays true for as
                // long as Alt is held.
                m_LeftAltKeyDown    = true;
            }
            else if(Input.GetKeyUp(KeyCode.LeftAlt) == true)
            {
                m_LeftAltKeyDown    = false;
            }
            //ETC
            if(Input.GetKey(KeyCode.W) == true)
            {
                // Only one key is reported, in the priority order W, E, R, Z, Delete. With W and E
                // both held this gives W; with none held it gives None.
                m_KeyDown           = KeyCode.W;
            }
            else if(Input.GetKey(KeyCode.E) == true)
            {
                m_KeyDown           = KeyCode.E;
            }
            else if(Input.GetKey(KeyCode.R) == true)
            {
                m_KeyDown           = KeyCode.R;
            }
            else if(Input.GetKey(KeyCode.Z) == true)
            {
                m_KeyDown           = KeyCode.Z;
            }
            else if(Input.GetKey(KeyCode.Delete) == true)
            {
                m_KeyDown           = KeyCode.Delete;
            }
            else
            {
                m_KeyDown           = KeyCode.None;
            }

            //Mouse
            if(Input.GetMouseButtonDown(0) == true)     //case MOUSE_LEFT_BUTTON
            {
                // Only edge frames change the mouse fields. After a press, m_MouseBtnDown keeps
                // that button until its release frame, which moves it into m_MouseBtnUp, so
                // callers can treat m_MouseBtnDown as a held button. Within one frame the checks
                // run left, right, middle, and only the first matching edge is recorded.
                m_MouseBtnDown      = MouseButtonCode.MBC_LEFT;
                m_MouseBtnUp        = MouseButtonCode.MBC_NONE;
            }
            else if(Input.GetMouseButtonUp(0) == true)  //case MOUSE_LEFT_BUTTON
            {
                m_MouseBtnDown      = MouseButtonCode.MBC_NONE;
                m_MouseBtnUp        = MouseButtonCode.MBC_LEFT;
            }
            else if(Input.GetMouseButtonDown(1) == true) //case MOUSE_RIGHT_BUTTON
            {
                m_MouseBtnDown      = MouseButtonCode.MBC_RIGHT;
                m_MouseBtnUp        = MouseButtonCode.MBC_NONE;
            }
            else if(Input.GetMouseButtonUp(1) == true)   //case MOUSE_RIGHT_BUTTON
            {
                m_MouseBtnDown      = MouseButtonCode.MBC_NONE;
                m_MouseBtnUp        = MouseButtonCode.MBC_RIGHT;
            }
            else if(Input.GetMouseButtonDown(2) == true) //case MOUSE_MIDDLE_BUTTON
            {
                m_MouseBtnDown      = MouseButtonCode.MBC_MIDDLE;
                m_MouseBtnUp        = MouseButtonCode.MBC_NONE;
            }
            else if(Input.GetMouseButtonUp(2) == true) //case MOUSE_MIDDLE_BUTTON
            {
                m_MouseBtnDown      = MouseButtonCode.MBC_NONE;
                m_MouseBtnUp        = MouseButtonCode.MBC_MIDDLE;
            }
        }
        #endregion
    }
}
