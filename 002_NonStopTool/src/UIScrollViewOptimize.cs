using UnityEngine;

/// <summary>
/// A scroll view whose content bounds are fixed through SetBounds instead of measured from its
/// children.
/// </summary>
public class UIScrollViewOptimize : UIScrollView
{
    Bounds m_Bounds;

    public override Bounds bounds
    {
        get
        {
            // If the base class has cleared its calculated flag, the stored bounds are restored
            // instead of being recomputed.
            if (!mCalculatedBounds)
            {
                mBounds = m_Bounds;
            }

            return mBounds;
        }
    }
    
    public void SetBounds(Vector3 center, Vector3 size)
    {
        mCalculatedBounds = true;
        m_Bounds = new Bounds(center, size);
        mBounds = m_Bounds;
    }
}
