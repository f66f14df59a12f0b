/*
 * The parts the scene compositions build their objects from (`using static SceneParts;`): the main camera, and the
 * canvas widgets (a panel with a RectTransform, a label, an image, a button with its "label", toggles, sliders, scroll
 * bars, pointer triggers and the menu's animations).
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class SceneParts
{
    const float CLIP = 0.5f;   // the length of the menu's animation clips

    // "Main Camera": orthographic at z = -10 (5 is the camera's own size), with the scene's image effects in order
    public static GameObject Camera(float size = 5f, params Type[] effects)
    {
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        Camera c = cam.AddComponent<Camera>();
        c.orthographic = true;
        c.orthographicSize = size;
        cam.transform.position = new Vector3(0f, 0f, -10f);
        foreach (Type t in effects) cam.AddComponent(t);
        return cam;
    }

    public static GameObject Panel(string name, GameObject parent, bool active = true)
    {
        GameObject g = new GameObject(name, typeof(RectTransform));
        g.transform.SetParent(parent.transform, false);
        g.SetActive(active);
        return g;
    }

    public static Text Label(string name, GameObject parent, string text = "")
    {
        Text t = Panel(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static GameObject Image(string name, GameObject parent, Sprite sprite = null)
    {
        GameObject g = Panel(name, parent);
        g.AddComponent<Image>().sprite = sprite;
        return g;
    }

    public static Image Img(string name, GameObject parent)
    {
        return Image(name, parent).GetComponent<Image>();
    }

    public static GameObject Btn(string name, GameObject parent, string text, UnityAction click, Sprite sprite = null)
    {
        GameObject g = Image(name, parent, sprite);
        Button b = g.AddComponent<Button>();
        if (click != null) b.onClick.AddListener(click);
        Label("label", g, text);
        return g;
    }

    public static GameObject Anim(GameObject g, string clip)
    {
        g.AddComponent<Animation>().AddClip(clip, CLIP);
        return g;
    }

    public static Toggle Toggle(string name, GameObject parent, UnityAction<bool> changed)
    {
        Toggle t = Image(name, parent).AddComponent<Toggle>();
        if (changed != null) t.onValueChanged.AddListener(changed);
        return t;
    }

    public static void Slider(string name, GameObject parent, UnityAction<float> changed)
    {
        Panel(name, parent).AddComponent<Slider>().onValueChanged.AddListener(changed);
    }

    // the settings panel of the menu and the battle; each control is named after its saved key
    public static GameObject SettingsPanel(GameObject canvas, UnityAction<bool>[] toggles, UnityAction<float>[] sliders, UnityAction prev, UnityAction next)
    {
        GameObject settings = SettingsController.panel = Panel("settingsPanel", canvas, false);
        string[] keys = { "postprocessEnabled", "glitchEnabled", "explosionsFlash", "renderStars", "manualRocketHoming", "manualThorpedeHoming" };
        for (int i = 0; i < keys.Length; i++)
            Toggle(keys[i], settings, toggles[i]);
        keys = new[] { "musicVolume", "soundVolume", "scrollSensitivity", "zoomSensitivity" };
        for (int i = 0; i < keys.Length; i++)
            Slider(keys[i], settings, sliders[i]);
        Btn("resolutionPrev", settings, "<", prev);
        SettingsController.resolutionText = Label("resolution", settings, "");
        Btn("resolutionNext", settings, ">", next);
        return settings;
    }

    public static Scrollbar Bar(string name, GameObject parent)
    {
        return Panel(name, parent).AddComponent<Scrollbar>();
    }

    // an EventTrigger: PointerEnter, PointerExit and PointerClick to their handlers (none where null)
    public static void Trigger(GameObject g, UnityAction enter, UnityAction exit, UnityAction click = null)
    {
        EventTrigger trigger = g.AddComponent<EventTrigger>();
        Add(trigger, EventTriggerType.PointerEnter, enter);
        Add(trigger, EventTriggerType.PointerExit, exit);
        Add(trigger, EventTriggerType.PointerClick, click);
    }

    static void Add(EventTrigger trigger, EventTriggerType id, UnityAction a)
    {
        if (a != null) Templates.AddEntry(trigger, id, d => a());
    }
}
