using UnityEngine;

/// <summary>
/// A script to flip cameras horizontally and vertically based on user 
/// selected properties in the inspector.
/// </summary>
[ExecuteInEditMode]
public class MirrorFlipCamera : MonoBehaviour
{
    [SerializeField]
    private Camera m_Camera = null;
    [SerializeField]
    private bool m_FlipHorizontal;
    [SerializeField]
    private bool m_FlipVertical;
    private Vector3 m_ScaleMatrix = Vector3.one;
    /// <summary>
    /// A public property to set flip horizontal inspector booleans from other scripts.
    /// </summary>
    public bool FlipHorizontal
    {
        get
        {
            return m_FlipHorizontal;
        }

        set
        {
            m_FlipHorizontal = value;
        }
    }

    /// <summary>
    /// A public property to set flip Vertical inspector booleans from other scripts.
    /// </summary>
    public bool FlipVertical
    {
        get
        {
            return m_FlipVertical;
        }

        set
        {
            m_FlipVertical = value;
        }
    }

    //On PreCull, we reset the camera's matrices and flip the specified axes.
    private void OnPreCull()
    {
        if (m_Camera != null)
        {
            // The matrices are reset each frame before scaling. Otherwise the flip would compound,
            // and two frames of -1 would cancel out.
            m_Camera.ResetWorldToCameraMatrix();
            m_Camera.ResetProjectionMatrix();
            m_ScaleMatrix.x = m_FlipHorizontal == true ? -1 : 1;
            m_ScaleMatrix.y = m_FlipVertical == true ? -1 : 1;
            // A negative scale on one axis mirrors the image and reverses triangle winding.
            m_Camera.projectionMatrix = m_Camera.projectionMatrix * Matrix4x4.Scale(m_ScaleMatrix);
        }
    }
    
    //On PreRender, we reverse the culling to avoid bad rendering.
    void OnPreRender()
    {
        // Without inversion the reversed winding would cull front faces and show back faces.
        GL.invertCulling = m_FlipHorizontal || m_FlipVertical;
    }

    //After we finish rendering, restore the camera to its original settings.
    void OnPostRender()
    {
        // GL.invertCulling is global state. Clearing it keeps cameras that render later from
        // inheriting it.
        GL.invertCulling = false;
    }
}
