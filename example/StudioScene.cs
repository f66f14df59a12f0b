/*
 * Composition of scene "studio" (build index 4): the ship-icon studio. TakeScreenshot shows the ship prefabs one at a
 * time and, on A, has AnimationToPNG (which builds its black and white cameras itself) write ships_icons/<id>.png.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneParts;

public static class StudioScene
{
    public static void Register()
    {
        Host.RegisterScene("studio", 4, Build);
    }

    static void Build()
    {
        Templates.getInstance();
        Camera c = Camera().GetComponent<Camera>();

        GameObject screenshoter = new GameObject("Screenshoter");
        screenshoter.AddComponent<AnimationToPNG>();

        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        GameObject field = new GameObject("ScaleField", typeof(RectTransform));
        field.transform.SetParent(canvas.transform, false);
        GameObject fieldText = new GameObject("Text", typeof(RectTransform));
        fieldText.transform.SetParent(field.transform, false);
        InputField input = field.AddComponent<InputField>();
        input.textComponent = fieldText.AddComponent<Text>();

        TakeScreenshot shot = new GameObject("Studio").AddComponent<TakeScreenshot>();
        shot.virtuCamera = c;
        shot.screenshoter = screenshoter;
        shot.Field = input;
    }
}
