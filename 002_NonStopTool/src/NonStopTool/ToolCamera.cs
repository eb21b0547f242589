/*
 * Orbit camera for the tool views. A centre point, a unit view direction and a distance define the
 * camera, which sits at the centre minus the direction times the distance and looks along the
 * direction. Each Update first moves the centre, either onto a followed target or by the pan
 * offset gathered in the previous frame. It then applies mouse input (wheel zoom, Alt with left
 * drag to orbit, middle drag to pan) and writes the transform. Input state comes from the
 * CheckerKeyState singleton, which must be updated each frame for the orbit and pan checks to see
 * held buttons.
 */
using System;
using UnityEngine;

namespace NonStopTool
{
    public class ToolCamera : MonoBehaviour
    {
        #region Members

        /// <summary>
        /// The pivot the camera orbits around and looks at.
        /// </summary>
        protected Vector3 m_vCenter;
        protected Vector3 m_vCameraPos;
        protected Vector3 m_vCameraDir;
        /// <summary>
        /// Pitch in radians, kept within ±1.2 by the orbit code and set to -1.2 by SetTopView.
        /// </summary>
        protected float m_fRadiansRotX;

        // 카메라 타겟
        public Transform m_TransCamera     = null;
        public Camera m_Camera              = null;
        protected Transform m_transTarget    = null;
        protected bool m_bFollowTarget       = false;

        // 카메라 이동 오프셋
        protected Vector3 m_vCameraMoveOffset        = Vector3.zero;
        /// <summary>
        /// Added to the target position in follow mode and to the starting centre in
        /// InitToolCamera.
        /// </summary>
        protected Vector3 m_vCameraTargetPosOffset   = Vector3.zero;

        // 카메라 거리
        protected float m_fCameraDis                 = 1.0f;

        // 커스컴 휘..
        protected Vector2 m_vWheelMoveScale          = Vector2.one;
        protected float m_fZoomScale                 = 1.0f;

        /// <summary>
        /// Starting yaw of -π/2 radians, used with the pitch to rebuild the view direction.
        /// </summary>
        protected float m_fRadiansRotY               = -Mathf.PI * 0.5f;
        protected float m_fZoomSpeed                 = 300.0f;
        protected float m_fMoveSpeed                 = 300.0f;

        // 컨트롤 체크
        protected bool m_bUsableControl              = true;

        #endregion

        #region Methods

        /// <summary>
        /// Places the centre at the offset with the camera one unit behind it on -z, which gives
        /// direction +z and distance 1. Following is turned off and the stored angles are left
        /// unchanged.
        /// </summary>
        public virtual void InitToolCamera()
        {
            DisableFollowTarget();

            m_vCenter       = Vector3.zero + m_vCameraTargetPosOffset;
            m_vCameraPos    = new Vector3(0f, 0f, -1.0f) + m_vCameraTargetPosOffset;
            m_vCameraDir    = Vector3.Normalize(m_vCenter - m_vCameraPos);
            m_fCameraDis    = Vector3.Distance(m_vCenter, m_vCameraPos);            
        }

        // Use this for initialization
        protected virtual void Start()
        {
            if(m_Camera == null )
            {
                m_Camera    = GetComponentInChildren<Camera>();
            }

            InitToolCamera();
        }

        // Update is called once per frame
        public virtual void Update()
        {
            // 타겟을 추적할경우 카메라 이동 오프셋 초기화
            if(m_bFollowTarget && m_transTarget != null)
            {
                // Panning is discarded while following, so the centre is always the target plus
                // the fixed offset.
                m_vCameraMoveOffset = Vector3.zero;
                m_vCenter           = m_transTarget.position + m_vCameraTargetPosOffset + m_vCameraMoveOffset;
            }
            else
            {
                // The pan offset added here was gathered by UpdateCameraControl in the previous
                // frame, since control input runs after this step.
                m_vCenter += m_vCameraMoveOffset;
                m_vCameraMoveOffset = Vector3.zero;
            }

            if(m_bUsableControl)
            {
                UpdateCameraControl();
            }

            // The position is rebuilt from centre, direction and distance every frame, so those
            // three fields hold the camera's real state.
            m_vCameraPos             = m_vCenter - m_vCameraDir * m_fCameraDis;
            UpdateCameraTransform();
        }

        // 카메라 조정 API
        protected virtual void UpdateCameraControl()        
        {
            // 카메라 거리 조정
            float fValue = Input.GetAxis("Mouse ScrollWheel") * m_fZoomScale;
            if(fValue != 0)
            {
                // The zoom step is wheel × m_fZoomScale × deltaTime × m_fZoomSpeed: 0.1 × 1 × 0.02
                // × 300 shrinks the distance by 0.6, and it never goes below 1.
                m_fCameraDis              -= fValue * Time.deltaTime * m_fZoomSpeed;
                if(m_fCameraDis <= 1.0f)
                    m_fCameraDis          = 1.0f;
            }

            float x = Input.GetAxis("Mouse X");
            float y = Input.GetAxis("Mouse Y");

            // 카메라 방향 변경
            if(x == 0 && y == 0)
                return;

            // Orbits only while Alt and the left button are both held; the rate is 150 degrees per
            // second per unit of mouse axis, converted to radians.
            if(Singleton<CheckerKeyState>.Instance.m_LeftAltKeyDown == true 
            && Singleton<CheckerKeyState>.Instance.m_MouseBtnDown == MouseButtonCode.MBC_LEFT)
            {
                m_fRadiansRotX            -= Mathf.Deg2Rad * (y * Time.deltaTime * 150);
                m_fRadiansRotY            -= Mathf.Deg2Rad * (x * Time.deltaTime * 150);

                // Pitch is clamped to ±1.2 radians, about 69 degrees, before the direction is
                // rebuilt from the reference vector (-1, 0, 0).
                if(m_fRadiansRotX > 1.2f)
                    m_fRadiansRotX        = 1.2f;
                else if(m_fRadiansRotX < -1.2f)
                    m_fRadiansRotX        = -1.2f;

                Matrix4x4 vRotMat         = TelrariaMatrix.SetRotationMatrix(new Vector3(0.0f, m_fRadiansRotY, m_fRadiansRotX));
                m_vCameraDir              = vRotMat.MultiplyVector(new Vector3(-1f, 0f, 0f));
            }
            else if(Singleton<CheckerKeyState>.Instance.m_MouseBtnDown == MouseButtonCode.MBC_RIGHT)
            {
            }
            else if(Singleton<CheckerKeyState>.Instance.m_MouseBtnDown == MouseButtonCode.MBC_MIDDLE)
            {
                // Both terms are negated here and then subtracted below, so the centre moves by
                // +right × x and +up × y, scaled by deltaTime, m_fMoveSpeed and m_vWheelMoveScale.
                Vector3 _right      = m_TransCamera.right * x * Time.deltaTime * m_fMoveSpeed * m_vWheelMoveScale.x * -1.0f;
                Vector3 _up         = m_TransCamera.up * y * Time.deltaTime * m_fMoveSpeed * m_vWheelMoveScale.y * -1.0f;

                m_vCameraMoveOffset = m_vCameraMoveOffset - _right - _up;
            }
        }


        protected virtual void UpdateCameraTransform()
        {
            m_TransCamera.position   = m_vCameraPos;
            m_TransCamera.rotation   = Quaternion.LookRotation(m_vCameraDir);
        }

        /// <summary>
        /// Places the centre directly and refreshes the transform at once. A distance of 1 or less,
        /// including the default 0, keeps the current distance.
        /// </summary>
        public void SetCameraPosition(Vector3 vPos, float fCameraDis = 0.0f)
        {
            m_vCenter           = vPos;

            if(fCameraDis > 1.0f)
                m_fCameraDis    = fCameraDis;

            m_vCameraPos        = m_vCenter - m_vCameraDir * m_fCameraDis;
            UpdateCameraTransform();
        }

        public void SetTopView()
        {
            // Uses the lower pitch limit, keeps the current yaw and centre, and sets the distance
            // to 10.
            m_fRadiansRotX      = -1.2f;

            Matrix4x4 vRotMat    = TelrariaMatrix.SetRotationMatrix(new Vector3(0.0f, m_fRadiansRotY, m_fRadiansRotX));
            m_vCameraDir        = vRotMat.MultiplyVector(new Vector3(-1f, 0f, 0f));
            
            m_fCameraDis        = 10.0f;

            m_vCameraPos        = m_vCenter - m_vCameraDir * m_fCameraDis;
            UpdateCameraTransform();
        }

        public void SetUsableCameraControl(bool bUsable)
        {
            m_bUsableControl = bUsable;
        }

        public bool GetUsableCameraControl()
        {
            return m_bUsableControl;
        }

        public virtual void EnableFollowTarget( Transform target )
        {
            m_transTarget = target;
            m_bFollowTarget = true;
        }

        public void DisableFollowTarget()
        {
            m_transTarget = null;
            m_bFollowTarget = false;
        }

        public Vector3 GetPosition()
        {
            return m_vCameraPos;
        }

        public Vector3 GetDirection()
        {
            return m_vCameraDir;
        }

        public float GetZoomSpeed()
        {
            return m_fZoomSpeed;
        }

        public float GetMoveSpeed()
        {
            return m_fMoveSpeed;
        }

        public void SetZoomSpeed(float fSpeed)
        {
            m_fZoomSpeed = fSpeed;
        }

        public void SetMoveSpeed(float fSpeed)
        {
            m_fMoveSpeed = fSpeed;
        }

        #endregion
    }
}
