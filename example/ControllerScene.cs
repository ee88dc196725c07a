// The Controller scene as its scene file would build it: one InputManager with every field it
// reads set, F-1 … F-8, LF, CF and RF, both pads, the gauges, cautions and the remap panel.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Make sets sizeDelta through the same RectTransform cast, so this cast succeeds for every
    /// object Make returns.
    /// </summary>
    static RectTransform Rect(string name, Transform parent, float x, float y, float width, float height) =>
        (RectTransform)Make(name, parent, x, y, width, height).transform;

    /// <summary>
    /// Expects an object built by Button: an Image on the object and a Text on its first child.
    /// Every caller in this scene passes such an object.
    /// </summary>
    static Caution AddCaution(GameObject go)
    {
        Caution caution = go.AddComponent<Caution>();
        caution.image = go.GetComponent<Image>();
        // Button parents its label before anything else, so child 0 is always that label.
        caution.label = go.transform.GetChild(0).GetComponent<Text>();
        caution.animationSpeed = 0.5f;
        return caution;
    }

    static void ControllerScene()
    {
        Transform canvas = Canvas();
        // The InputManager and the CanvasScaler live on the canvas object. Every field the manager
        // reads is assigned below before the Awake/Start pass that follows loading.
        InputManager im = canvas.gameObject.AddComponent<InputManager>();
        im.canvas = canvas.GetComponent<Canvas>();
        im.scaler = canvas.gameObject.AddComponent<CanvasScaler>();
        // Panel centres are given in canvas coordinates. The canvas is 1280×720 and centred at
        // (640, 360), so x 160 and x 1120 place the panels near the left and right edges.
        im.panels = new[] { Rect("LeftPanel", canvas, 160, 360, 320, 200), Rect("RightPanel", canvas, 1120, 360, 320, 200) };
        im.topNotice = Label("TopNotice", canvas, "");
        im.hw_info = Label("HwInfo", canvas, "");

        // Gauges: engine arcs with their % labels, the speed arrow, tyre and brake heat.
        im.e1Arrow = Rect("E1Arrow", canvas, 560, 600, 10, 80);
        im.e1Label = Label("E1Label", canvas, "");
        im.e2Arrow = Rect("E2Arrow", canvas, 720, 600, 10, 80);
        im.e2Label = Label("E2Label", canvas, "");
        im.speedArrow = Rect("SpeedArrow", canvas, 640, 620, 10, 100);
        // Builds an Image object that carries a text label as a child, and hands back both: the
        // label as the return value and the Image through `image`. The Image gets the tag "NOT
        // PAINT".
        Text Heat(string name, float x, float y, out Image image)
        {
            image = Make(name, canvas, x, y).AddComponent<Image>();
            image.gameObject.tag = "NOT PAINT";
            return Label(name + "Label", image.transform, "");
        }
        // Tyres sit in the outer columns (x 560 and 720) and brakes in the inner ones (x 600 and
        // 680). Front gauges are on row y 420 and rear gauges on row y 300.
        im.frontLeftTireLabel = Heat("TireFL", 560, 420, out im.frontLeftTireBackgroundImage);
        im.frontRightTireLabel = Heat("TireFR", 720, 420, out im.frontRightTireBackgroundImage);
        im.rearLeftTireLabel = Heat("TireRL", 560, 300, out im.rearLeftTireBackgroundImage);
        im.rearRightTireLabel = Heat("TireRR", 720, 300, out im.rearRightTireBackgroundImage);
        im.frontLeftBrakeLabel = Heat("BrakeFL", 600, 420, out im.frontLeftBrakeBackgroundImage);
        im.frontRightBrakeLabel = Heat("BrakeFR", 680, 420, out im.frontRightBrakeBackgroundImage);
        im.rearLeftBrakeLabel = Heat("BrakeRL", 600, 300, out im.rearLeftBrakeBackgroundImage);
        im.rearRightBrakeLabel = Heat("BrakeRR", 680, 300, out im.rearRightBrakeBackgroundImage);
        im.horizont = Rect("Horizon", canvas, 640, 360, 400, 4);
        im.horzValue = Label("HorizonValue", canvas, "");

        // Pads: the TouchPad sits on the container, which holds the scroll area, bar and handle.
        TouchPad Pad(string name, float x, out Transform container, out RectTransform scroll, out Scrollbar bar, out RectTransform handle)
        {
            // Each pad nests four objects: container, scroll area, scrollbar and handle, all
            // centred on the same x at y 304. The TouchPad goes on the outermost object, which is
            // also what `container` returns.
            GameObject pad = Make(name, canvas, x, 304, 120, 320);
            container = pad.transform;
            scroll = Rect(name + "Scroll", container, x, 304, 80, 300);
            bar = Make(name + "Scrollbar", scroll, x, 304).AddComponent<Scrollbar>();
            handle = Rect(name + "Handle", bar.transform, x, 304, 80, 40);
            return pad.AddComponent<TouchPad>();
        }
        // The pads sit at x 128 and x 1152, mirrored about the canvas centre at 640.
        im.leftTouchPad = Pad("LeftPad", 128, out im.leftPadContainer, out im.leftPadScrollTransform, out im.leftPadScrollbar, out im.leftPadHandle);
        im.rightTouchPad = Pad("RightPad", 1152, out im.rightPadContainer, out im.rightPadScrollTransform, out im.rightPadScrollbar, out im.rightPadHandle);

        // F-1 … F-4 on the right (RF switches them), F-5 … F-8 on the left (LF switches them).
        int[] primary = { 0, 2, 3, 4, 5, 6, 7, 15 }, alternate = { 1, 12, 13, 14, 8, 9, 10, 11 };
        // Slot 0 stays empty so that buttons[n] is F-n. Aux's Skip(1) and Skip(5) count on this.
        im.buttons = new Transform[9];
        for (int n = 1; n <= 8; n++)
        {
            // Buttons 1–4 go to x 1008 and buttons 5–8 to x 272. Rows step down by 80: for
            // example, n=1 gives y 640−80·1 = 560, and n=4 gives 640−80·4 = 320. n=5 starts again
            // at 560. The caption is the name of the button's primary function; F-5 shows
            // fNames[5].
            Wire button = Button("F-" + n, canvas, InputManager.fNames[primary[n - 1]], null, n < 5 ? 1008 : 272, 640 - 80 * ((n - 1) % 4 + 1));
            // Wire passes no argument, so all eight buttons call the same two methods, and nothing
            // in the call names which button was pressed.
            button.down = im.L_Press;
            button.up = im.L_Release;
            DragHandler handler = button.gameObject.AddComponent<DragHandler>();
            // The primary and alternate numbers come from the same index of the two arrays. For
            // example, F-2 gets 2 and 12, and F-8 gets 15 and 11.
            handler.funcNumber = primary[n - 1];
            handler.altFuncNumber = alternate[n - 1];
            im.buttons[n] = button.transform;
        }
        // Takes four consecutive buttons starting at `first` and collects each one's label (child
        // 0) and its DragHandler, in F order. The tab button has no click action and is left at
        // (0, 0).
        AuxFunction Aux(string name, int first)
        {
            AuxFunction aux = Make(name, canvas).AddComponent<AuxFunction>();
            aux.Button4 = Button(name + "Tab", canvas, "ALT").transform;
            aux.labels = im.buttons.Skip(first).Take(4).Select(b => b.GetChild(0).GetComponent<Text>()).ToArray();
            aux.btnHandlers = im.buttons.Skip(first).Take(4).Select(b => b.GetComponent<DragHandler>()).ToArray();
            aux.animationSpeed = 0.5f;
            return aux;
        }
        // Must follow the loop because Aux reads im.buttons. auxRight covers F-1 to F-4 and
        // auxLeft covers F-5 to F-8.
        AuxFunction auxRight = Aux("AuxRight", 1), auxLeft = Aux("AuxLeft", 5);

        // LF, CF and RF line up under the left column (272), the centre (640) and the right column
        // (1008).
        Wire lf = Button("LF", canvas, "LF", null, 272, 96), cf = Button("CF", canvas, "CF", null, 640, 96), rf = Button("RF", canvas, "RF", null, 1008, 96);
        // Holding LF notifies the manager first and then shows the left group's alternates.
        // Releasing it reverses both steps. RF does the same for the right group.
        lf.down = () => { im.LF_Press(); auxLeft.Show(); };
        lf.up = () => { im.LF_Release(); auxLeft.Hide(); };
        cf.down = im.CF_Press;
        cf.up = im.CF_Release;
        rf.down = () => { im.RF_Press(); auxRight.Show(); };
        rf.up = () => { im.RF_Release(); auxRight.Hide(); };
        // The cautions are added to the same objects that already carry the LF, RF and CF Wires,
        // so one object both takes touches and shows caution.
        im.FButton1 = AddCaution(lf.gameObject);
        im.FButton2 = AddCaution(rf.gameObject);
        im.CButton = AddCaution(cf.gameObject);
        // The three warning buttons have no click action. They exist only to give AddCaution an
        // Image and a label.
        im.masterCaution = AddCaution(Button("MasterCaution", canvas, "MASTER\nCAUTION", null, 400, 680).gameObject);
        im.tireBrakesOverheatCaution = AddCaution(Button("TireBrakeCaution", canvas, "TIRE\nBRAKE", null, 640, 680).gameObject);
        im.engineOverheatCaution = AddCaution(Button("EngineCaution", canvas, "ENGINE", null, 880, 680).gameObject);
        Button("Menu", canvas, "MENU", im.MenuButtonPressed, 80, 680);
        Button("Aux", canvas, "AUX", im.AuxButtonPressed, 1200, 680);
        Button("Color", canvas, "COLOR", im.RandomizeColorButton, 1200, 40);

        // The remap panel, hidden until a button is picked for remapping.
        GameObject remap = Make("RemapPanel", canvas, 640, 360, 600, 200);
        // The panel starts inactive. Engine.Find skips inactive objects, so the host cannot reach
        // the dropdowns or Save by name until the panel is shown.
        remap.SetActive(false);
        im.remapControls = remap.transform;
        // Adds the dropdown under the remap panel and reports the chosen option index to
        // `changed`.
        MyDropdown FunctionDropdown(string name, System.Action<int> changed)
        {
            MyDropdown dropdown = Make(name, remap.transform).AddComponent<MyDropdown>();
            // Options follow fNames in order, so option i is function i. This is the same
            // numbering that funcNumber and altFuncNumber use.
            dropdown.options.AddRange(InputManager.fNames.Select(f => new Dropdown.OptionData(f)));
            dropdown.onValueChanged.AddListener(changed);
            return dropdown;
        }
        im.priDropdown = FunctionDropdown("PriDropdown", im.ChoosePriFunction);
        im.altDropdown = FunctionDropdown("AltDropdown", im.ChooseAltFunction);
        Button("Save", remap.transform, "SAVE", im.SaveButtonRemap);
    }
}
