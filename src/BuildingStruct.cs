/*
 * Groups a building's intact mesh, broken mesh, effects object and HP trigger value.
 */
using UnityEngine;

[System.Serializable]
public struct BuildingStruct
{
    public GameObject buildingMesh;
    public GameObject brokenMesh;
    public GameObject buildingFX;
    public float hpTrigger;
}
