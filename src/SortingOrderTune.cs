/*
 * Sets the MeshRenderer's sorting order to Sorting every frame, so changes made in the inspector
 * apply while the game runs.
 */
using UnityEngine;

public class SortingOrderTune : MonoBehaviour
{
    public int Sorting;
    MeshRenderer ren;

    void Start()
    {
        ren = GetComponent<MeshRenderer>();
    }

    void Update()
    {
        if (ren != null)
            ren.sortingOrder = Sorting;
    }
}
