/*
 * Placeholder composition of scene "gui" (build index 0): only the main camera, so that the host runs.
 */
using UnityEngine;

public static class GuiScene
{
    public static void Register()
    {
        Host.RegisterScene("gui", 0, Build);
    }

    static void Build()
    {
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        Camera c = cam.AddComponent<Camera>();
        c.orthographic = true;
        cam.transform.position = new Vector3(0f, 0f, -10f);
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        FleetPanels.Build(canvas);
        ExpeditionPanels.Build(canvas);
    }
}
