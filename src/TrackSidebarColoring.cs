/*
 * Tints this sprite per sidebar mode by writing a serialized color into the shader's "_BlendColor"
 * property through a MaterialPropertyBlock, leaving the shared material untouched. Awake caches
 * the renderer, block and property ID; both public methods rerun it if needed, then read, modify
 * and write back the renderer's block.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class TrackSidebarColoring : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;

    private MaterialPropertyBlock propertyBlock;

    private int blendColorId;

    [SerializeField]
    private Color drunkModeColor;

    [SerializeField]
    private Color precisionModeColor;

    public void Awake()
    {
        propertyBlock = new MaterialPropertyBlock();
        spriteRenderer = GetComponent<SpriteRenderer>();
        blendColorId = Shader.PropertyToID("_BlendColor");
    }

    public void UpdateModeColor(SidebarMode mode)
    {
        // Initializes on demand when called before Awake has run.
        if (spriteRenderer == null)
        {
            Awake();
        }
        // Reading the current block first keeps other per-renderer properties already set.
        spriteRenderer.GetPropertyBlock(propertyBlock);
        // Any other mode value leaves the block as read, so the previous tint stays.
        switch (mode)
        {
            case SidebarMode.DrunkMode:
                propertyBlock.SetColor(blendColorId, drunkModeColor);
                break;
            case SidebarMode.PrecisionMode:
                propertyBlock.SetColor(blendColorId, precisionModeColor);
                break;
        }
        spriteRenderer.SetPropertyBlock(propertyBlock);
    }

    /// <summary>
    /// Performs the same steps as UpdateModeColor.
    /// </summary>
    public void ApplyModeColorAlt(SidebarMode mode)
    {
        if (spriteRenderer == null)
        {
            Awake();
        }
        spriteRenderer.GetPropertyBlock(propertyBlock);
        switch (mode)
        {
            case SidebarMode.DrunkMode:
                propertyBlock.SetColor(blendColorId, drunkModeColor);
                break;
            case SidebarMode.PrecisionMode:
                propertyBlock.SetColor(blendColorId, precisionModeColor);
                break;
        }
        spriteRenderer.SetPropertyBlock(propertyBlock);
    }
}
