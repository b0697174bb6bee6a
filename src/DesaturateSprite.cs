/*
 * Drives a SpriteRenderer's _OutputSaturation shader value through a per-renderer
 * MaterialPropertyBlock. Awake creates the block, caches the renderer and resolves the property
 * ID, and every setter relies on it having run. The nine SetFloatProperty methods have identical
 * bodies: each reads the renderer's current block, sets the same property and writes the block
 * back.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class DesaturateSprite : MonoBehaviour
{
    private SpriteRenderer renderer;

    /// <summary>
    /// Reused by every setter instead of being allocated on each call.
    /// </summary>
    private MaterialPropertyBlock materialPropertyBlock;

    /// <summary>
    /// Integer ID for _OutputSaturation, resolved once in Awake so the setters skip string lookups.
    /// </summary>
    private int propID;

    public void SetFloatProperty1(float value)
    {
        // Reading the existing block first keeps any other per-renderer overrides already on it
        // when the block is written back.
        renderer.GetPropertyBlock(materialPropertyBlock);
        materialPropertyBlock.SetFloat(propID, value);
        renderer.SetPropertyBlock(materialPropertyBlock);
    }

    public void SetFloatProperty2(float value)
    {
        renderer.GetPropertyBlock(materialPropertyBlock);
        // Writes the same property ID as SetFloatProperty1, so any of these setters can be used in
        // place of another.
        materialPropertyBlock.SetFloat(propID, value);
        renderer.SetPropertyBlock(materialPropertyBlock);
    }

    public void SetFloatProperty3(float value)
    {
        renderer.GetPropertyBlock(materialPropertyBlock);
        materialPropertyBlock.SetFloat(propID, value);
        renderer.SetPropertyBlock(materialPropertyBlock);
    }

    public void SetFloatProperty4(float value)
    {
        renderer.GetPropertyBlock(materialPropertyBlock);
        materialPropertyBlock.SetFloat(propID, value);
        renderer.SetPropertyBlock(materialPropertyBlock);
    }

    public void SetFloatProperty5(float value)
    {
        renderer.GetPropertyBlock(materialPropertyBlock);
        materialPropertyBlock.SetFloat(propID, value);
        renderer.SetPropertyBlock(materialPropertyBlock);
    }

    public void SetFloatProperty6(float value)
    {
        renderer.GetPropertyBlock(materialPropertyBlock);
        materialPropertyBlock.SetFloat(propID, value);
        renderer.SetPropertyBlock(materialPropertyBlock);
    }

    public void SetFloatProperty7(float value)
    {
        renderer.GetPropertyBlock(materialPropertyBlock);
        materialPropertyBlock.SetFloat(propID, value);
        renderer.SetPropertyBlock(materialPropertyBlock);
    }

    public void SetFloatProperty8(float value)
    {
        renderer.GetPropertyBlock(materialPropertyBlock);
        materialPropertyBlock.SetFloat(propID, value);
        renderer.SetPropertyBlock(materialPropertyBlock);
    }

    public void Awake()
    {
        materialPropertyBlock = new MaterialPropertyBlock();
        renderer = GetComponent<SpriteRenderer>();
        // Shader.PropertyToID returns the same ID for the same name, so caching it here is enough
        // for every setter.
        propID = Shader.PropertyToID("_OutputSaturation");
    }

    public void SetFloatProperty9(float value)
    {
        renderer.GetPropertyBlock(materialPropertyBlock);
        materialPropertyBlock.SetFloat(propID, value);
        renderer.SetPropertyBlock(materialPropertyBlock);
    }
}
