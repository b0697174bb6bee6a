/*
 * Colors the mesh's vertices opaque white, except the last fifth by index, which fade to
 * transparent black.
 */
using UnityEngine;

[ExecuteAlways]
public class VertexColors : MonoBehaviour
{
    private void Start() {
        Mesh mesh = GetComponent<MeshFilter>().sharedMesh;
        Vector3[] vertices = mesh.vertices;
        Color[] colors = new Color[vertices.Length];
        float threshold = 0.8f;
        float current = 0f;
        for (int i = 0; i < vertices.Length; i++) {
            // The k-th vertex past the 80% mark gets min(0.12k, 1), so from the tenth on it is
            // fully transparent.
            if ((float)i / vertices.Length > threshold) {
                colors[i] = Color.Lerp(Color.white, new Color(0f, 0f, 0f, 0f), current);
                current += 0.12f;
                if (current > 1f) {
                    current = 1f;
                }
            }
            else {
                colors[i] = new Color(1f, 1f, 1f, 1f);
            }
        }
        // This writes to sharedMesh, so every object using this mesh shows the colors.
        mesh.colors = colors;
    }
}
