/*
 * Lets the user edit the tool camera's move and zoom speeds. Init must run first: it captures the
 * camera from the tool manager and fills both inputs with the current speeds. Edits are parsed
 * only into pending fields, and OnClickOK applies both to the camera and then closes the window.
 * Closing by any other route leaves the camera unchanged. OpenWindow reloads the pending values
 * from the camera but does not refresh the input text.
 */
using UnityEngine;

namespace NonStopTool
{
    public class MapToolUIOption : MapToolUIBase
    {
        public UIInput              m_inputCameraMoveSpeed;
        public UIInput              m_inputCameraZoomSpeed;
        
        private ToolCamera          m_getToolCamera;
        private float               m_fCameraMoveSpeed;
        private float               m_fCameraZoomSpeed;

        public void Init(MapToolUIManager ui, MapToolManager toolMgr)
        {
            base.Init(ui);
            
            m_getToolCamera = toolMgr.m_ToolCamera;

            m_fCameraMoveSpeed = m_getToolCamera.GetMoveSpeed();
            m_fCameraZoomSpeed = m_getToolCamera.GetZoomSpeed();

            m_inputCameraMoveSpeed.value = m_fCameraMoveSpeed.ToString();
            m_inputCameraZoomSpeed.value = m_fCameraZoomSpeed.ToString();
        }
   
        public void ChangeCameraMoveSpeed()
        {
            m_fCameraMoveSpeed = m_inputCameraMoveSpeed.value.ToFloat();
        }

        public void ChangeCameraZoomSpeed()
        {
            m_fCameraZoomSpeed = m_inputCameraZoomSpeed.value.ToFloat();
        }

        public override void OpenWindow()
        {
            base.OpenWindow();

            m_fCameraMoveSpeed = m_getToolCamera.GetMoveSpeed();
            m_fCameraZoomSpeed = m_getToolCamera.GetZoomSpeed();
        }

        public void OnClickOK()
        {
            m_getToolCamera.SetMoveSpeed(m_fCameraMoveSpeed);
            m_getToolCamera.SetZoomSpeed(m_fCameraZoomSpeed);

            CloseWindow();
        }
    }
}
