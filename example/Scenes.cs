// The four scenes as their Unity scene files would build them: every field a script reads is set,
// and buttons, sliders and dropdowns call the public handlers as the inspector wires them.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>The inspector's wiring of a button: pointer down, up and click call these.</summary>
public class Wire : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    /// <summary>
    /// An action left null is skipped by the ?.Invoke calls below.
    /// </summary>
    public Action down, up, click;
    public void OnPointerDown(PointerEventData eventData) => down?.Invoke();
    public void OnPointerUp(PointerEventData eventData) => up?.Invoke();
    public void OnPointerClick(PointerEventData eventData) => click?.Invoke();
}

public static partial class Scenes
{
    /// <summary>
    /// These are the names that Engine.Start and SceneManager.LoadScene look up. Register must run
    /// before Engine.Start, or the load logs that the scene is missing.
    /// </summary>
    public static void Register()
    {
        Engine.Scenes["MainMenu"] = MainMenuScene;
        Engine.Scenes["Tutorial"] = TutorialScene;
        Engine.Scenes["Settings"] = SettingsScene;
        Engine.Scenes["Controller"] = ControllerScene;
    }

    /// <summary>
    /// The position is set in world coordinates. Defaults give a 100×40 object at the origin, which
    /// is where most buttons built without x and y end up.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x = 0, float y = 0, float width = 100, float height = 40)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y, 0);
        ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
        return go;
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>An image with a label as its first child, wired to click.</summary>
    static Wire Button(string name, Transform parent, string caption, Action click = null, float x = 0, float y = 0)
    {
        // The label is the first object parented under the button, which makes it child 0.
        // AddCaution and the ControllerScene's Aux both read it there.
        GameObject go = Make(name, parent, x, y);
        go.AddComponent<Image>();
        Label(name + "Label", go.transform, caption);
        Wire wire = go.AddComponent<Wire>();
        wire.click = click;
        return wire;
    }

    /// <summary>A button that reports press (true) on down and release (false) on up.</summary>
    static void Hold(string name, Transform parent, string caption, Action<bool> down, Action<bool> up)
    {
        Wire wire = Button(name, parent, caption);
        // Down always reports true and up always reports false. In the tutorial the same handler
        // is passed for both, so that handler sees the press and the release as one flag.
        wire.down = () => down(true);
        wire.up = () => up(false);
    }

    static Transform Canvas()
    {
        // The canvas is 1280×720 and centred at (640, 360), the same size Screen reports. Object
        // positions in the scenes are given against this area.
        GameObject canvas = Make("Canvas", null, 640, 360, 1280, 720);
        canvas.AddComponent<Canvas>();
        return canvas.transform;
    }

    static void MainMenuScene()
    {
        Transform canvas = Canvas();
        // The menu buttons are all left at (0, 0). The host reaches them by name, not by position.
        MainMenu menu = canvas.gameObject.AddComponent<MainMenu>();
        Button("Start", canvas, "START", menu.StartController);
        Button("Settings", canvas, "SETTINGS", menu.StartSettings);
        Button("Tutorial", canvas, "TUTORIAL", menu.StartTutorial);
        Button("Exit", canvas, "EXIT", menu.ExitApp);
    }

    static void TutorialScene()
    {
        Transform canvas = Canvas();
        Tutor tutor = canvas.gameObject.AddComponent<Tutor>();
        tutor.canvas = (RectTransform)canvas;
        tutor.pageText = Label("Page", canvas, "");
        Transform stages = Make("Stages", canvas, 640, 360, 1280, 600).transform;
        // Nine stages: stages 1–3 and 9 take two presses, stages 4–7 take two holds, and stage 8
        // takes a tap and then a hold.
        string[] kinds = { "both", "both", "both", "long", "long", "long", "long", "stage8", "both" };
        tutor.stages = new Transform[kinds.Length];
        for (int i = 0; i < kinds.Length; i++)
        {
            GameObject stage = Make("Stage" + (i + 1), stages);
            // Every stage starts inactive. Since Find skips inactive objects, "Left", "Right" and
            // "Tap" (repeated across stages) resolve to the first active stage that has them.
            stage.SetActive(false);
            tutor.stages[i] = stage.transform;
            if (kinds[i] == "stage8")
            {
                tutor.stage8text = Label("Stage8Text", stage.transform, "Tap once, then hold");
                Hold("Tap", stage.transform, "TAP", tutor.Stage8ShortPressed, tutor.Stage8ShortReleased);
            }
            else if (kinds[i] == "long")
            {
                Label("Hint", stage.transform, "Hold both buttons");
                // Each side uses one method for both down (true) and up (false), so the method
                // learns both when the hold starts and when it ends.
                Hold("Left", stage.transform, "L", tutor.press1long, tutor.press1long);
                Hold("Right", stage.transform, "R", tutor.press2long, tutor.press2long);
            }
            else
            {
                Label("Hint", stage.transform, "Press both buttons");
                Hold("Left", stage.transform, "L", tutor.press1, tutor.press1);
                Hold("Right", stage.transform, "R", tutor.press2, tutor.press2);
            }
        }
    }

    static Slider Slider(string name, Transform parent, Action<float> changed)
    {
        Slider slider = Make(name, parent).AddComponent<Slider>();
        // Each slider reports every value change to its Settings handler.
        slider.onValueChanged.AddListener(changed);
        return slider;
    }

    static void SettingsScene()
    {
        Transform canvas = Canvas();
        Settings settings = canvas.gameObject.AddComponent<Settings>();
        // The four sliders and their value labels are all children of this 600×144 container,
        // which Settings holds as `sliders`.
        settings.sliders = (RectTransform)Make("Sliders", canvas, 640, 360, 600, 144).transform;
        Transform sliders = settings.sliders;
        settings.sensitivity = Slider("Sensitivity", sliders, settings.OnSensitivityChanged);
        settings.sensitivityValue = Label("SensitivityValue", sliders, "");
        settings.deadzone = Slider("Deadzone", sliders, settings.OnDeadzoneChanged);
        settings.deadzoneValue = Label("DeadzoneValue", sliders, "");
        settings.holdThrottle = Slider("HoldThrottle", sliders, settings.OnHoldThrottleChanged);
        settings.holdThrottleValue = Label("HoldThrottleValue", sliders, "");
        settings.holdAirbrake = Slider("HoldAirbrake", sliders, settings.OnHoldAirbrakeChanged);
        settings.holdAirbrakeValue = Label("HoldAirbrakeValue", sliders, "");
        // Exit calls Settings.ExitToMenu on click.
        Button("Exit", canvas, "EXIT", settings.ExitToMenu);
    }
}
