/*
 * Writes four fade parameters into the per-renderer property blocks of child sprite renderers
 * whose shared material is one of the configured materials. Awake registers this component with
 * the sibling TrackFadeManager and caches the shader property IDs. The renderer list is filled
 * lazily on the first apply that finds it empty. Each public setter stores the four values and
 * then writes them to every cached renderer through one reused MaterialPropertyBlock.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The attribute guarantees the sibling TrackFadeManager that Awake fetches and registers with.
/// </summary>
[RequireComponent(typeof(TrackFadeManager))]
public class TrackFadeMaterials : MonoBehaviour, Fader
{
    protected List<SpriteRenderer> SpriteRenderers;
    [SerializeField]
    protected Material[] supportedMaterials;
    protected float CloseLimit;
    protected float FarLimit;
    protected float FadeDistance;
    protected float FadeDistanceClose;
    protected TrackFadeManager FadeManager;
    protected int FarLimitId;
    protected int CloseLimitId;
    protected int FadeDistanceId;
    protected int FadeDistanceCloseId;
    /// <summary>
    /// One block is shared by all renderers. GetPropertyBlock refills it from each renderer first,
    /// so that renderer's other overrides survive.
    /// </summary>
    protected MaterialPropertyBlock PropertyBlock;

    protected void Awake()
    {
        FadeManager = gameObject.GetComponent<TrackFadeManager>();
        FadeManager.RegisterFader(this);
        SpriteRenderers = new List<SpriteRenderer>();
        PropertyBlock = new MaterialPropertyBlock();

        // The IDs are cached once, so each apply avoids string lookups.
        FarLimitId = Shader.PropertyToID("_FarLimit");
        CloseLimitId = Shader.PropertyToID("_CloseLimit");
        FadeDistanceId = Shader.PropertyToID("_FadeDistance");
        FadeDistanceCloseId = Shader.PropertyToID("_FadeDistanceClose");

        // A capacity of 1000 lets GetComponentsInChildren fill the list without growing for up to
        // that many renderers.
        SpriteRenderers = new List<SpriteRenderer>(1000);
    }

    protected virtual void RefreshAllRenderers()
    {
        SpriteRenderers.Clear();
        // Passing true includes renderers on inactive children.
        GetComponentsInChildren<SpriteRenderer>(true, SpriteRenderers);

        for (int i = 0; i < SpriteRenderers.Count; i++)
        {
            SpriteRenderer r = SpriteRenderers[i];
            Material rendMat = r.sharedMaterial;

            bool allowUpdate = false;

            // Tagged renderers never set allowUpdate, so they are dropped even when their material
            // matches.
            if (!r.CompareTag("NoteLayerFadeable"))
            {
                foreach (Material m in supportedMaterials)
                {
                    if (rendMat == m)
                    {
                        allowUpdate = true;
                        break;
                    }
                }
            }

            if (!allowUpdate) //this renderer isn't using one of the materials that need updating
            {
                SpriteRenderers.RemoveAt(i);
                // After a removal the next element shifts into slot i, so i is stepped back to
                // check it. For example, with [A,B] and A removed at i=0, i becomes -1, the loop
                // raises it to 0, and B is examined.
                i--;
            }
        }
    }

    public TrackFadeMaterials()
    {
    }

    protected virtual void ApplyFadeValues()
    {
        // The scan runs only when the list is empty. Renderers added later are missed while it
        // holds any entries, and if nothing matches, every call rescans the hierarchy.
        if(SpriteRenderers.Count == 0)
        {
            RefreshAllRenderers();
        }

        foreach (SpriteRenderer c in SpriteRenderers)
        {
            // This skips renderers destroyed since the scan.
            if (c != null)
            {
                c.GetPropertyBlock(PropertyBlock);

                PropertyBlock.SetFloat(CloseLimitId, CloseLimit);
                PropertyBlock.SetFloat(FarLimitId, FarLimit);
                PropertyBlock.SetFloat(FadeDistanceId, FadeDistance);
                PropertyBlock.SetFloat(FadeDistanceCloseId, FadeDistanceClose);

                c.SetPropertyBlock(PropertyBlock);
            }
        }
    }

    /// <summary>
    /// This performs the same steps as ApplyFadeValues.
    /// </summary>
    protected virtual void ApplyFadeValuesAll()
    {
        if(SpriteRenderers.Count == 0)
        {
            RefreshAllRenderers();
        }

        foreach (SpriteRenderer c in SpriteRenderers)
        {
            if (c != null)
            {
                c.GetPropertyBlock(PropertyBlock);

                PropertyBlock.SetFloat(CloseLimitId, CloseLimit);
                PropertyBlock.SetFloat(FarLimitId, FarLimit);
                PropertyBlock.SetFloat(FadeDistanceId, FadeDistance);
                PropertyBlock.SetFloat(FadeDistanceCloseId, FadeDistanceClose);

                c.SetPropertyBlock(PropertyBlock);
            }
        }
    }

    public void SetFadeLimits(float closeLimit, float farLimit, float fadeDistance, float fadeDistanceClose)
    {
        FadeDistance = fadeDistance;
        FadeDistanceClose = fadeDistanceClose;
        FarLimit = farLimit;
        CloseLimit = closeLimit;

        ApplyFadeValues();
    }

    public void SetFadeValues(float closeLimit, float farLimit, float fadeDistance, float fadeDistanceClose)
    {
        FadeDistance = fadeDistance;
        FadeDistanceClose = fadeDistanceClose;
        FarLimit = farLimit;
        CloseLimit = closeLimit;

        ApplyFadeValues();
    }

    /// <summary>
    /// Unlike the other two setters, this one applies through ApplyFadeValuesForSetlist, which
    /// subclasses can override on its own.
    /// </summary>
    public void SetFadeValuesAndApply(float closeLimit, float farLimit, float fadeDistance, float fadeDistanceClose)
    {
        FadeDistance = fadeDistance;
        FadeDistanceClose = fadeDistanceClose;
        FarLimit = farLimit;
        CloseLimit = closeLimit;

        ApplyFadeValuesForSetlist();
    }

    protected virtual void ApplyFadeValuesForSetlist()
    {
        if(SpriteRenderers.Count == 0)
        {
            RefreshAllRenderers();
        }

        foreach (SpriteRenderer c in SpriteRenderers)
        {
            if (c != null)
            {
                c.GetPropertyBlock(PropertyBlock);

                PropertyBlock.SetFloat(CloseLimitId, CloseLimit);
                PropertyBlock.SetFloat(FarLimitId, FarLimit);
                PropertyBlock.SetFloat(FadeDistanceId, FadeDistance);
                PropertyBlock.SetFloat(FadeDistanceCloseId, FadeDistanceClose);

                c.SetPropertyBlock(PropertyBlock);
            }

        }
    }

    public virtual FadeTarget MaterialKind
    {
        get
        {
            // Highway is the default target, and subclasses may override it. Fader.FadeTarget
            // reports this value.
            return FadeTarget.Highway;
        }
    }

    FadeTarget Fader.FadeTarget => MaterialKind;

    /// <summary>
    /// The interface arguments map near to closeLimit and far to farLimit.
    /// </summary>
    void Fader.ForceFadePosition(float near, float far, float fadeDistance, float fadeCloseDistance) => SetFadeValues(near, far, fadeDistance, fadeCloseDistance);
}
