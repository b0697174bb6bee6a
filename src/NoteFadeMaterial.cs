/*
 * Narrows the inherited SpriteRenderers list to child sprites, inactive ones included, that carry
 * the NoteLayerFadeable tag and whose shared material is one of supportedMaterials, and reports
 * FadeTarget.Notes as its kind.
 */
using UnityEngine;

internal class NoteFadeMaterial : TrackFadeMaterials
{
    protected override void RefreshAllRenderers()
    {
        SpriteRenderers.Clear();
        GetComponentsInChildren(includeInactive: true, SpriteRenderers);

        for (int i = 0; i < SpriteRenderers.Count; i++)
        {
            SpriteRenderer item = SpriteRenderers[i];
            Material sharedMaterial = item.sharedMaterial;
            bool flag = false;
            if (item.CompareTag("NoteLayerFadeable"))
            {
                foreach (Material supportedMaterial in supportedMaterials)
                {
                    if (sharedMaterial == supportedMaterial)
                    {
                        flag = true;
                        break;
                    }
                }
            }

            if (!flag)
            {
                SpriteRenderers.RemoveAt(i);
                // Stepping i back after RemoveAt keeps the element that shifted into slot i from
                // being skipped.
                i--;
            }
        }
    }

    public override FadeTarget MaterialKind => FadeTarget.Notes;
}
