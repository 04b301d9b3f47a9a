/*
 * Offsets the V texture coordinates of each child mesh by a random k/6, with k from 0 to 6; for
 * example, 3 gives 0.5.
 */
using UnityEngine;

public class ContainerRandomizer : MonoBehaviour
{
    void Awake()
    {
        float randomV = 0;

        MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
        for (int i = 0; i < meshFilters.Length; i++)
        {
            // Mesh index 1 keeps the previous draw, so meshes 0 and 1 share one offset.
            if(i != 1)
                randomV = Random.Range(0, 7) / 6.0f;

            Vector2[] uvs = meshFilters[i].mesh.uv;

            for (int j = 0; j < uvs.Length; j++)
            {
                uvs[j].y += randomV;
            }

            meshFilters[i].mesh.uv = uvs;
        }
    }
}
