/*
 * On Start, scatters asteroids, nebulae, gas clouds and mines at random inside ±MAX_X by ±MAX_Y,
 * at z = -5. Each kind's count is drawn from its min to max inclusive, and a kind is skipped when
 * it has no prefab. GeneratePos keeps a middle horizontal band mostly clear. correctCollide pushes
 * each new point away from points already placed. A final pass in Start removes objects that are
 * still closer than DIST to another object.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExpeditionMapObjectsSpawner : MonoBehaviour {


    public GameObject[] Asteroids;
    /// <summary>
    /// AsteroidsCountMin and GasCountMin have no initializer, so they default to 0 unless set in
    /// the inspector.
    /// </summary>
    public int AsteroidsCountMin, AsteroidsCountMax = 19;

    public GameObject Nebula;
    public int NebulaCountMin = 0, NebulaCountMax = 2;

    public GameObject Gas;
    public int GasCountMin, GasCountMax = 3;

    public GameObject Mine;
    public int MineCountMin = 20, MineCountMax = 40;

    public float MAX_X = 180, MAX_Y = 120;
    public float DIST = 15f;

    private List<Vector2> spawned_pos;
    List<Vector2> sublist;
    private float distSqr;

    private int count;
    private int xChoice, y_range;

    float lower, upper, x, y;
    Vector2 correctedPos;

    List<GameObject> spawned_objects;

    void Start () {
        // Distances are compared as squared lengths, so no square root is needed; DIST 15 gives
        // 225.
        distSqr = Mathf.Pow(DIST, 2f);
        spawned_pos = new List<Vector2>();
        spawned_objects = new List<GameObject>();
        sublist = new List<Vector2>();

        if (Asteroids.Length > 0) {
            SpawnObjs(AsteroidsCountMin, AsteroidsCountMax, Asteroids);
        }

        if (Nebula != null) {
            SpawnObjs(NebulaCountMin, NebulaCountMax, Nebula);
        }

        if (Gas != null)
        {
            SpawnObjs(GasCountMin, GasCountMax, Gas);
        }

        if (Mine != null)
        {
            SpawnObjs(MineCountMin, MineCountMax, Mine);
        }

        // spawned_pos and spawned_objects are parallel lists, so both must be trimmed at the same
        // index. When a removed index j lies below i, i is decremented so it keeps pointing at the
        // same object.
        for (int i = 0; i < spawned_objects.Count; i++)
        {
            for (int j = 0; j < spawned_objects.Count; j++)
            {
                if (i != j)
                {
                    if ((spawned_pos[i] - spawned_pos[j]).sqrMagnitude < distSqr)
                    {
                        Destroy(spawned_objects[j]);
                        spawned_pos.RemoveAt(j);
                        spawned_objects.RemoveAt(j);
                        if (j < i)
                            i--;
                    }
                }
            }
        }
    }

    private bool GeneratePos()
    {
        y = UnityEngine.Random.Range(-MAX_Y, MAX_Y);
        // Inside the band -65 ≤ y ≤ 65, x is taken only from -MAX_X to -55, from 113 to MAX_X, or
        // from 15 to 43. This leaves -55 to 15 and 43 to 113 empty in that band; for example, y =
        // 30 with choice 2 gives an x between 15 and 43. Outside the band, x can be anywhere
        // across the map.
        if ((y <= 65f) && (y >= -65f))
        {
            sublist.Clear();
            // The integer Range excludes its upper bound, so choices are 0, 1 or 2.
            xChoice = UnityEngine.Random.Range(0, 3);
            switch (xChoice)
            {
                case 0: x = UnityEngine.Random.Range(-MAX_X, -55f); break;
                case 1: x = UnityEngine.Random.Range(113f, MAX_X); break;
                case 2: x = UnityEngine.Random.Range(15f, 43f); break;
            }
        } 
        else
        {
            x = UnityEngine.Random.Range(-MAX_X, MAX_X);
        }

        // Every path returns true, so every iteration in SpawnObjs places an object.
        return true;
    }

    /// <summary>
    /// Each earlier point closer than DIST pushes the candidate out along the line between them to
    /// exactly DIST away. For example, (3, 4) near (0, 0) becomes (9, 12). A later push can bring
    /// the candidate back near an earlier point, and nothing clamps it to the map rectangle. A
    /// candidate exactly on an earlier point has a zero direction and stays where it is.
    /// </summary>
    private void correctCollide()
    {
        for (int i = 0; i < spawned_pos.Count; i++)
        {
            if ((new Vector2(x,y) - spawned_pos[i]).sqrMagnitude < distSqr)
            {
                correctedPos = (new Vector2(x, y) - spawned_pos[i]).normalized * DIST + spawned_pos[i];
                x = correctedPos.x;
                y = correctedPos.y;
            }
        }
    }

    private void SpawnObjs(int c_min, int c_max, GameObject prefabs)
    {
        SpawnObjs(c_min, c_max, new GameObject[]{prefabs});
    }

    private void SpawnObjs(int c_min, int c_max, GameObject[] prefabs)
    {
        // The integer Range excludes its maximum, so the +1 makes c_max itself possible; for
        // example, 20 to 40 gives 20 through 40.
        count = UnityEngine.Random.Range(c_min, c_max + 1);
        for (int i = 0; i < count; i++)
        {
            if (GeneratePos())
            {
                correctCollide();
                // Each object takes a random prefab from the array. The instance and its position
                // are appended at the same index so the two lists stay aligned.
                spawned_objects.Add(Instantiate(prefabs[UnityEngine.Random.Range(0, prefabs.Length)], new Vector3(x, y, -5f), Quaternion.identity));
                spawned_pos.Add(new Vector2(x, y));
            }
        }
    }
}
