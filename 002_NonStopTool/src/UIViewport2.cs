/*
 * Each frame, this fits the attached camera's viewport to the screen rectangle between two marker
 * transforms and scales its orthographic size to match.
 */
using UnityEngine;

/// <summary>
/// Attach this script to a camera to make it draw to the specified area of the screen, in pixels.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class UIViewport2 : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;

    UIRoot mRoot;
    Camera mCam;

    void Start()
    {
        mCam = GetComponent<Camera>();

        // With no source camera assigned, the markers are projected through the main camera.
        if (sourceCamera == null) sourceCamera = Camera.main;

        if (mRoot == null && UIRoot.list != null && UIRoot.list.Count > 0)
            mRoot = UIRoot.list[0];
    }


    // Update is called once per frame
    void LateUpdate()
    {
        if (topLeft != null && bottomRight != null)
        {
            Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

            // The viewport is normalised to the screen and built from the bottom-left, so y is
            // taken from the lower marker; on a 1000-pixel-wide screen, markers at x 250 and 750
            // give an x of 0.25 and a width of 0.5.
            Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
				(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

            float retSize = fullSize;
            if (mRoot != null)
            {
                // When the root fits width only, the size scales with the rect width (0.5 × 1
                // gives 0.5); when it fits height only, it scales with the rect height; otherwise
                // fullSize is used unchanged.
                if(mRoot.fitWidth && !mRoot.fitHeight)
                {
                    retSize *= rect.width;
                }
                else if(!mRoot.fitWidth && mRoot.fitHeight)
                {
                    retSize *= rect.height;
                }
            }
           
            if (mCam != null)
			{
				// Values are assigned only when they have changed, which avoids rewriting the
				// camera every frame, including in edit mode.
				if (rect != mCam.rect)
                {
                    mCam.rect = rect;
                }

                if (mCam.orthographicSize != retSize)
				{
                    mCam.orthographicSize = retSize;
                }
            }
        }
    }
}
