/*
 * Shows one ship prefab at a time at the origin and drives icon capture. Arrow keys step through
 * the prefabs with wraparound, S applies the typed scale, and A passes the ship's template id to
 * AnimationToPNG, which names the PNG after it.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class TakeScreenshot : MonoBehaviour
{
    public Camera virtuCamera;
    public GameObject screenshoter;
    public float Scale;
    public InputField Field;

    GameObject[] prefabs;
    int active_index = 0;
    int current_id = 0;

    GameObject pref, activeMesh;
    FriendlySpaceship friendly_instance;
    EnemySpaceship enemy_instance;

    void Start()
    {
        prefabs = Resources.LoadAll<GameObject>("prefab/ships");
        LoadMesh(active_index);
    }

    void LoadMesh(int index)
    {
        // The mesh is detached from the instance below, so it has to be destroyed separately.
        if (pref != null)
        {
            Destroy(pref);
        }
        if (activeMesh != null)
        {
            Destroy(activeMesh);
        }
        pref = Instantiate(prefabs[index]);
        // The rest of the prefab is parked far from the view, leaving only the detached mesh in
        // shot.
        pref.transform.position = new Vector3(-100, -100, -100);
        friendly_instance = pref.GetComponent<FriendlySpaceship>();
        enemy_instance = pref.GetComponent<EnemySpaceship>();

        if (friendly_instance != null)
        {
            current_id = (int)friendly_instance.planeTemplateId;
            friendly_instance.enabled = false;
            friendly_instance.shipMesh.GetComponent<MeshRenderer>().material = friendly_instance.HDMaterial;
            friendly_instance.shipMesh.transform.parent = null;
            friendly_instance.shipMesh.transform.position = Vector3.zero;
            friendly_instance.shipMesh.transform.eulerAngles = new Vector3(-130, 0, 145);
            activeMesh = friendly_instance.shipMesh;
        }
        // If a prefab has both components, the enemy branch runs last, so its id and mesh win.
        if (enemy_instance != null)
        {
            current_id = (int)enemy_instance.planeTemplateId;
            enemy_instance.enabled = false;
            enemy_instance.shipMesh.GetComponent<MeshRenderer>().material = enemy_instance.HDMaterial;
            enemy_instance.shipMesh.GetComponent<MeshRenderer>().material.shader = Shader.Find("Andromeda/Hologram 2D Textures");
            enemy_instance.shipMesh.transform.parent = null;
            enemy_instance.shipMesh.transform.position = Vector3.zero;
            enemy_instance.shipMesh.transform.eulerAngles = new Vector3(-130, 0, 145);
            activeMesh = enemy_instance.shipMesh;
        }
    }

    void ChangeScale()
    {
        // Invariant culture takes '.' as the decimal point and ',' as a thousands separator, so
        // '1,250.5' parses as 1250.5. Text that does not parse throws.
        Scale = float.Parse(Field.text, NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands, CultureInfo.InvariantCulture);
        activeMesh.transform.localScale = new Vector3(Scale, Scale, Scale);
        Field.text = string.Empty;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            screenshoter.GetComponent<AnimationToPNG>().Capture(current_id);
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            ChangeScale();
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            active_index--;
            // With 5 prefabs, stepping left from 0 gives -1 % 5 = -1, which is corrected to 4.
            active_index = active_index % prefabs.Length;
            if (active_index < 0)
                active_index += prefabs.Length;

            LoadMesh(active_index);
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            active_index++;
            // Stepping right from 4 with 5 prefabs gives 5 % 5 = 0.
            active_index = active_index % prefabs.Length;
            if (active_index < 0)
                active_index += prefabs.Length;

            LoadMesh(active_index);
        }
    }
}
