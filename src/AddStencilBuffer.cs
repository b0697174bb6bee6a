using UnityEngine;

/// <summary>
/// Makes sure the assigned render texture has a 24 bit depth buffer, so that it also carries a stencil buffer
/// and UI masking works when rendering into it.
/// </summary>
[ExecuteInEditMode]
public class AddStencilBuffer : MonoBehaviour
{
    /// <summary>
    /// The render texture that needs a depth/stencil buffer.
    /// </summary>
    public RenderTexture TargetTexture;

    void Start()
    {
        // Only checked once in Start, so a texture assigned or changed later keeps whatever depth
        // it has.
        if (TargetTexture == null) return;
        if (TargetTexture.depth != 24)
            TargetTexture.depth = 24;
    }
}
