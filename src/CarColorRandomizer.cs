/*
 * Shifts every V texture coordinate of the car mesh by a random k/8, with k from 0 to 8, so cars
 * that share a material show different parts of the texture.
 */
using UnityEngine;

public class CarColorRandomizer : MonoBehaviour
{
    public Renderer carMesh;
    public Material[] materials;

    public int materialSlot;

    void Start()
    {
        float randomV = Random.Range(0, 9) / 8.0f;

        MeshFilter meshFilter = carMesh.gameObject.GetComponent<MeshFilter>();
        Vector2[] uvs = meshFilter.mesh.uv;

        for (int i = 0; i < uvs.Length; i++)
        {
            uvs[i].y += randomV;
        }

        meshFilter.mesh.uv = uvs;
    }
}
