/*
 * Keeps a mask RenderTexture matching the main camera's pixel size, makes this object's camera
 * render into it over black, and publishes it to shaders as a global texture. OnEnable loads and
 * binds it, Update resizes and rebinds it when the main camera's size changes, and OnDisable
 * releases it.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class SoftMaskController: MonoBehaviour
{
    public RenderTexture MaskTexture;
    Camera render;

    void OnEnable()
    {
        render = GetComponent<Camera>();
        if (MaskTexture == null)
        {
            MaskTexture = Resources.Load<RenderTexture>("softMask");
            // The resize is needed only on mismatch, e.g. a 1920x1080 main camera against a
            // 1024x1024 asset.
            if ((MaskTexture.width != Camera.main.pixelWidth) || (MaskTexture.height != Camera.main.pixelHeight))
            {
                MaskTexture.width = Camera.main.pixelWidth;
                MaskTexture.height = Camera.main.pixelHeight;
                render.cullingMask = 0;
                render.cullingMask = LayerMask.GetMask("SoftMask");
            }
        }
        if (render.targetTexture != MaskTexture)
        {
            render.targetTexture = MaskTexture;
        }
        render.backgroundColor = Color.black;
        Shader.SetGlobalTexture("_uSoftMaskRenderTexture", MaskTexture);
    }

    void Update()
    {
        if ((MaskTexture.width != Camera.main.pixelWidth) || (MaskTexture.height != Camera.main.pixelHeight))
        {
            if (MaskTexture)
            {
                // A created RenderTexture cannot change size, so its GPU resource is freed before
                // new dimensions are set.
                MaskTexture.Release();
            }
            MaskTexture.width = Camera.main.pixelWidth;
            MaskTexture.height = Camera.main.pixelHeight;
            render.cullingMask = 0;
            render.cullingMask =  LayerMask.GetMask("SoftMask") ;
            // Clearing then reassigning the target makes the camera bind the resized texture
            // again.
            render.targetTexture = null;
            render.targetTexture = MaskTexture;
            Shader.SetGlobalTexture("_uSoftMaskRenderTexture", MaskTexture);
        }
    }

    void OnDisable()
    {
        // Frees GPU memory; the texture is recreated when next rendered to.
        MaskTexture.Release();
    }
}
