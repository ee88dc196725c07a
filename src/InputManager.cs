/*
 * Turns a phone into a remote controller. Device tilt, read through a complementary filter over
 * the gyroscope and accelerometer, becomes steering. The right touch pad becomes throttle or brake
 * around a rest value, the left pad becomes airbrake, and eight on-screen buttons trigger numbered
 * functions. FixedUpdate packs these into a control frame sent by UDP, while a background thread
 * receives gauge frames whose values Update draws as arrows, labels and tinted images. Sending
 * happens every 0.5 s until a gauge frame sets isReady, then every fixed step, addressed to that
 * frame's sender. Holding LF and RF together enters a layout mode for dragging pads and remapping
 * buttons, and PlayerPrefs keeps those settings.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.IO;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class InputManager : MonoBehaviour {

    public Canvas canvas;
    public RectTransform[] panels;
    public Text topNotice;
    public Transform remapControls;
    public Dropdown priDropdown, altDropdown;
    private DragHandler buttonHnd;
    /// <summary>
    /// True while the LF or RF key is held. Besides their own combos they act as shift keys: RF
    /// switches buttons with index below 5 to their alternate function, and LF does the same for
    /// those above 4.
    /// </summary>
    private bool lf_press, rf_press;
    public Transform[] buttons;
    /// <summary>
    /// Static config-mode flag. While it is true, ExecuteFunction ignores every function, the pad
    /// handlers move the pads instead of changing values, and DrawHorizont leaves the horizon text
    /// alone.
    /// </summary>
    public static bool isDragging = false;
    /// <summary>
    /// Short labels indexed by function number. Positions 0 to 15 match the case numbers in
    /// ExecuteFunction (0 is the booster, 15 is pause), and "\n" splits a label over two lines.
    /// Index 16 has no case there, so a button mapped to it does nothing.
    /// </summary>
    public static string[] fNames = { "BST", "UBER\nAB", "FIRE", "HAND\nBRK", "CHU", "CAM\n1", "FLY\nBY", "LOOK\nBACK", "CPU\nOFF", "CPU\nTOG", "MFD\nTOG", "GYRO\nREF", "EJT", "RESP\nWP", "RST\nLVL", "PAU" ,"-F-"    };

    /// <summary>
    /// Set by a CF tap in config mode and cleared by the next button tap. That tap then opens the
    /// function dropdowns for its button instead of running the button's function.
    /// </summary>
    private bool isRemapping = false;
    public bool boostIsPressed = false, handbrakeIsPressed = false;

    // engine and speed gauges
    public RectTransform e1Arrow;
    public Text e1Label;
    public float e1CurValue;
    public RectTransform e2Arrow;
    public Text e2Label;
    public float e2CurValue;
    public RectTransform speedArrow;
    public float speedCurValue;
    /// <summary>
    /// With a 238° sweep shifted by -119°, a gauge value of 0 gives angle -119, 0.5 gives 0 and 1
    /// gives 119. DrawArcInfo negates the angle, so the arrow turns clockwise as the value rises.
    /// </summary>
    public float eDeltaAngle = 238f;
    public float eAngleShift = -119f;
    /// <summary>
    /// The speed arrow spans -90° to 90° in the same way; for example, 0.25 gives an angle of -45.
    /// </summary>
    public float speedDeltaAngle = 180f;
    public float speedAngleShift = -90f;

    // tires and brakes
    public Text frontRightTireLabel;
    public Text frontRightBrakeLabel;
    public Image frontRightTireBackgroundImage;
    public Image frontRightBrakeBackgroundImage;
    public float frontRightTireTemp;
    public float frontRightBrakeTemp;
    public Text rearRightTireLabel;
    public Text rearRightBrakeLabel;
    public Image rearRightTireBackgroundImage;
    public Image rearRightBrakeBackgroundImage;
    public float rearRightTireTemp;
    public float rearRightBrakeTemp;
    public Text frontLeftTireLabel;
    public Text frontLeftBrakeLabel;
    public Image frontLeftTireBackgroundImage;
    public Image frontLeftBrakeBackgroundImage;
    public float frontLeftTireTemp;
    public float frontLeftBrakeTemp;
    public Text rearLeftTireLabel;
    public Text rearLeftBrakeLabel;
    public Image rearLeftTireBackgroundImage;
    public Image rearLeftBrakeBackgroundImage;
    public float rearLeftTireTemp;
    public float rearLeftBrakeTemp;

    // horizont
    public RectTransform horizont;
    public Text horzValue;
    public float horizontCurValue;
    /// <summary>
    /// DrawHorizont turns the horizon by at most this many degrees either side. Update feeds it
    /// gyro_pos / 18, so a steering angle of 9° tilts it 9°, and anything past ±18° saturates.
    /// </summary>
    public float horizontAngleDelta = 18f;
    /// <summary>
    /// When set, Update recomputes the per-pixel drag factors every frame from screenDPI and the
    /// 320H fields, so changes to those fields apply at once.
    /// </summary>
    public bool recalculatePixelDragMult;

    // left pad
    public Transform leftPadContainer;
    public float leftPadXOffset = 20f;
    public float leftPadMinXMult;
    public float leftPadMaxXMult = 0.5f;
    public RectTransform leftPadScrollTransform;
    public Scrollbar leftPadScrollbar;
    private Vector2 leftPadDefaultPosition;
    public RectTransform leftPadHandle;
    private Vector2 leftPadStartDragPosition;
    private Vector2 leftPadCurPosition;
    public TouchPad leftTouchPad;
    public float leftPadDefaultValue;
    private bool leftPadIsDragging;
    private float leftTouchPadPixelDragMult;
    /// <summary>
    /// Value change per unit of drag before sensitivity. Start and RecalculatePixelDragMultiplier
    /// scale it by 72 / screenDPI; with screenDPI at 96 that factor is 0.75, giving about 0.00555
    /// per pixel.
    /// </summary>
    public float leftTouchPadPixelDragMult320H = 0.0074f;
    public float leftTouchPadSensivity = 1f;
    public float leftPadCurValue;

    // right pad
    public Transform rightPadContainer;
    public float rightPadMinXMult = 0.5f;
    public float rightPadXOffset = 20f;
    public float rightPadMaxXMult = 1f;
    public RectTransform rightPadScrollTransform;
    public Scrollbar rightPadScrollbar;
    public Vector2 rightPadDefaultPosition;
    public RectTransform rightPadHandle;
    private Vector2 rightPadStartDragPosition;
    private Vector2 rightPadCurPosition;
    public TouchPad rightTouchPad;
    /// <summary>
    /// Rest value of the right pad. Above it the pad gives throttle, below it brake, and at exactly
    /// 0.379 both are zero (see CalculateThrottleAndBrake).
    /// </summary>
    public float rightPadDefaultValue = 0.379f;
    private bool rightPadIsDragging;
    private float rightTouchPadPixelDragMult;
    public float rightTouchPadPixelDragMult320H = 0.0074f;
    public float rightTouchPadSensivity = 1f;
    public float rightPadCurValue;

    public float throttleCurValue;
    public float brakeCurValue;

    public Caution masterCaution;
    public Caution tireBrakesOverheatCaution;
    public Caution engineOverheatCaution;
    public Caution FButton1;
    public Caution FButton2;
    public Caution CButton;
    public CanvasScaler scaler;
    public Text hw_info;

    // settings
    private float sensitivity;
    private float deadzone;
    /// <summary>
    /// Number of fixed steps a released pad waits before drifting back to rest. Start reads these
    /// from PlayerPrefs as setting × 10, so the default of 10 gives 100. A throttle value over 100
    /// (airbrake over 200) becomes int.MaxValue, which in practice leaves the pad where it was let
    /// go.
    /// </summary>
    private int throttleHold;
    private int airbrakeHold;

    // network
    private string IP;
    public int send_port;
    public int recv_port;
    private IPEndPoint remoteEndPoint;
    private IPEndPoint anyIP;
    private UdpClient client;
    /// <summary>
    /// Written by the function handlers and by FixedUpdate, then serialized by sendControlFrame.
    /// frGauges is filled on the receive thread.
    /// </summary>
    private UDPIntercon.FrameControl frControl;
    private UDPIntercon.FrameGauges frGauges;
    private MemoryStream ms;
    private Thread receiveThread;
    /// <summary>
    /// Loop condition of ReceiveData; OnDestroy clears it.
    /// </summary>
    private bool threadEnabled;
    /// <summary>
    /// The receive thread sets this when a gauge frame arrives and clears it when that frame's
    /// speed is -50. It decides between the 0.5 s sender (false) and sending every fixed step
    /// (true).
    /// </summary>
    private bool isReady;

    /// <summary>
    /// Stays -1 until a button is picked for remapping. Its value forms the PlayerPrefs keys
    /// "PRI-n" and "ALT-n".
    /// </summary>
    private int remapButtonNumber = -1;
    /// <summary>
    /// baseDPI only feeds the point count shown in hw_info, and Start lowers it to 160 on Android.
    /// screenDPI stays 96 here and sets both the drag factors and the layout grid.
    /// </summary>
    private float baseDPI = 163.0f;
    private float screenDPI = 96.0f;
    public void RandomizeColorButton()
    {
        Color imgcolor = new Color(UnityEngine.Random.Range(0.0f, 1.0f), UnityEngine.Random.Range(0.0f, 1.0f), UnityEngine.Random.Range(0.0f, 1.0f));
        Color labelcolor = new Color(UnityEngine.Random.Range(0.0f, 1.0f), UnityEngine.Random.Range(0.0f, 1.0f), UnityEngine.Random.Range(0.0f, 1.0f));
        ChangeUIColor(imgcolor, labelcolor);
    }

    /// <summary>
    /// Paints every Image and Text returned by FindObjectsOfType (active objects only), skipping
    /// those tagged "NOT PAINT".
    /// </summary>
    void ChangeUIColor(Color imageColor, Color labelColor)
    {

        Image[] images = FindObjectsOfType<Image>();
        foreach (Image img in images)
        {
            if (img.CompareTag("NOT PAINT") == true)
                continue;
            img.color = imageColor;
        }

        Text[] texts = FindObjectsOfType<Text>();
        foreach (Text txt in texts)
        {
            if (txt.CompareTag("NOT PAINT") == true)
                continue;
            txt.color = labelColor;
        }
    }

    /// <summary>
    /// Shows the three caution indicators; AuxButtonPressed hides them. Both do nothing in config
    /// mode.
    /// </summary>
    public void MenuButtonPressed()
    {
        if (isDragging) return;
        Debug.Log("Menu");
        masterCaution.ShowCaution();
        tireBrakesOverheatCaution.ShowCaution();
        engineOverheatCaution.ShowCaution();
    }

    public void AuxButtonPressed()
    {
        if (isDragging) return;
        Debug.Log("AUX");
        masterCaution.HideCaution();
        tireBrakesOverheatCaution.HideCaution();
        engineOverheatCaution.HideCaution();
    }

    /// <summary>
    /// The pressed button's index is the number after the first '-' in its object name; for
    /// example, a name ending in "-6" gives 6. In remap mode the tap selects that button for
    /// remapping. Otherwise it runs the primary or alternate function with state true, following
    /// the LF/RF shift rule.
    /// </summary>
    public void L_Press()
    {
        int index = int.Parse(EventSystem.current.currentSelectedGameObject.name.Split('-')[1]);
        buttonHnd = EventSystem.current.currentSelectedGameObject.GetComponent<DragHandler>();
        int func1 = buttonHnd.funcNumber;
        int func2 = buttonHnd.altFuncNumber;
        if (isRemapping)
        {
            // Hides buttons 1–8 and then shows only the chosen one, so it alone stays visible
            // while remapControls is open.
            for (int i = 1; i < 9; i++)
            {
               buttons[i].gameObject.SetActive(false);
            }

            buttons[index].gameObject.SetActive(true);
            remapButtonNumber = index;
            topNotice.text = EventSystem.current.currentSelectedGameObject.name + ", choose functions below";
            remapControls.gameObject.SetActive(true);
            isRemapping = false;
            // The dropdowns start at the button's current primary and alternate function numbers.
            priDropdown.value = func1;
            altDropdown.value = func2;
        }
        else
        {
            buttonHnd = null;
            // Shift rule: with RF held, an index below 5 runs altFuncNumber; with LF held, an
            // index above 4 does. For example, button 6 with LF held runs its alternate function.
            if (index < 5 && rf_press == true)
            {
                ExecuteFunction(func2, true);
                return;
            }
            if (index > 4 && lf_press == true)
            {
                ExecuteFunction(func2, true);
                return;
            }
             ExecuteFunction(func1, true);
        }
    }

    /// <summary>
    /// Sends the release (state false) for whichever function the current LF/RF state selects,
    /// using the same rule as L_Press. It matches the press only if neither key changed while the
    /// button was down. Nothing is sent while remapping is armed.
    /// </summary>
    public void L_Release()
    {
        if (!isRemapping)
        {
            int index = int.Parse(EventSystem.current.currentSelectedGameObject.name.Split('-')[1]);
            buttonHnd = EventSystem.current.currentSelectedGameObject.GetComponent<DragHandler>();
            int func1 = buttonHnd.funcNumber;
            int func2 = buttonHnd.altFuncNumber;
            if (index < 5 && rf_press == true)
            {
                ExecuteFunction(func2, false);
                return;
            }
            if (index > 4 && lf_press == true)
            {
                ExecuteFunction(func2, false);
                return;
            }
            ExecuteFunction(func1, false);
        }
    }

    /// <summary>
    /// Restores the notice, hides the dropdowns and shows buttons 1–8 again. The chosen functions
    /// were already stored by ChoosePriFunction and ChooseAltFunction.
    /// </summary>
    public void SaveButtonRemap()
    {
        topNotice.text = "Drag & drop controls";
        remapControls.gameObject.SetActive(false);
        for (int i = 1; i < 9; i++)
        {
            buttons[i].gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Stores the primary function for remapButtonNumber at once, then calls ReadNames on the
    /// DragHandler kept from the last L_Press. ChooseAltFunction does the same for the alternate
    /// function.
    /// </summary>
    public void ChoosePriFunction(int func)
    {
        Debug.Log("Button: " + remapButtonNumber + " remaped to PRI func " + func);
        PlayerPrefs.SetInt("PRI-" + remapButtonNumber, func);
        if (buttonHnd != null) buttonHnd.ReadNames();
    }
    public void ChooseAltFunction(int func)
    {
        Debug.Log("Button: " + remapButtonNumber + " remaped to ALT func " + func);
        PlayerPrefs.SetInt("ALT-" + remapButtonNumber, func);
        if (buttonHnd != null) buttonHnd.ReadNames();
    }

    // Each press of LF and RF together starts a watcher with a new number; an older one stops
    // watching, so a hold that is let go and taken up again counts once.
    int configWatcher;
    /// <summary>
    /// Polls every 0.5 s while both LF and RF stay held and acts on the 11th poll, about 5.5 s in.
    /// Outside config mode it enters config mode. Inside, it resets the pad layout, reloads the
    /// scene and leaves config mode. Letting go of either key ends the loop with no effect.
    /// </summary>
    IEnumerator WatchConfigMode()
    {
        int count = 0;
        int id = ++configWatcher;
        while (lf_press == true && rf_press == true)
        {
            yield return new WaitForSeconds(0.5f);
            if (id != configWatcher) yield break;
            count++;

            if (count > 10)
            {
                if (isDragging == false)
                {
                    EnterConfigMode();
                    yield break;
                }
                else
                {
                    FlushLayout();
                    LeaveConfigMode();
                    yield break;
                }
            }
        }

    }

    /// <summary>
    /// Same 0.5 s polling, for CF alone. After 11 polls of continuous hold it leaves config mode if
    /// still in it. Unlike WatchConfigMode, it keeps no watcher id.
    /// </summary>
    IEnumerator WatchExitConfigMode()
    {
        int count = 0;
        while (cf_press == true)
        {
            yield return new WaitForSeconds(0.5f);
            count++;

            if (count > 10)
            {
                if (isDragging == true)
                {
                    LeaveConfigMode();
                }

            }
         }
    }

    void EnterConfigMode()
    {
        isDragging = true;
        Debug.Log("Config mode entered");
        topNotice.text = "Drag & drop controls";
        topNotice.enabled = true;
        FButton1.ShowCaution();
        FButton2.ShowCaution();
        CButton.ShowCaution();
        Handheld.Vibrate();
        horzValue.text = "TAP FOR REMAP BUTTON\n\nLONG TAP FOR EXIT";
    }

    /// <summary>
    /// Also reloads the pad defaults from PlayerPrefs, so positions saved by the pad drag-end
    /// handlers become the new resting places.
    /// </summary>
    void LeaveConfigMode()
    {
        isDragging = false;
        isRemapping = false;
        Debug.Log("Config mode closed");
        FButton1.HideCaution();
        FButton2.HideCaution();
        SaveButtonRemap();
        topNotice.enabled = false;
        LoadPadPositions();
        CButton.HideCaution();
        Handheld.Vibrate();
    }
    /// <summary>
    /// The flag survives the reload. Awake in the new scene sees it and zeroes the saved pad
    /// positions, so Start falls back to the containers' scene positions. The ZeroControls call
    /// invoked 1.5 s after Start then clears the flag.
    /// </summary>
    void FlushLayout()
    {
        PlayerPrefs.SetInt("FlushLayout", 1);
        Handheld.Vibrate();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    bool cf_press;
    public void LF_Press()
    {
        lf_press = true;
        if (isDragging == false) horzValue.text = "Settings";

        // At the moment both keys are down, ZeroControls recenters steering and a new watcher
        // starts. Any earlier watcher sees the changed id and stops.
        if (lf_press == true && rf_press == true) { ZeroControls(); StartCoroutine(WatchConfigMode()); }
    }

    public void LF_Release()
    {
        lf_press = false;
    }

    /// <summary>
    /// In config mode a CF tap arms remapping and starts watching for a long hold to exit. Outside
    /// it, CF is a combo key: with RF held the app quits, and with LF held the Settings scene
    /// loads.
    /// </summary>
    public void CF_Press()
    {
        cf_press = true;
        if (isDragging)
        {
            topNotice.text = "Choose button to remap";
            topNotice.enabled = true;
            isRemapping = true;
            StartCoroutine(WatchExitConfigMode());
        }
        else
        {
            if (rf_press == true) { exitApp(); }
            if (lf_press == true) { SceneManager.LoadScene("Settings"); }
        }
    }
    public void CF_Release()
    {
        cf_press = false;
    }

    public void RF_Press()
    {
        rf_press = true;
        if (isDragging == false) horzValue.text = "Exit";

        if (lf_press == true && rf_press == true) { ZeroControls(); StartCoroutine(WatchConfigMode()); }
    }

    public void RF_Release()
    {
        rf_press = false;

    }




    /// <summary>
    /// Maps a function number to its handler, with state true on press and false on release.
    /// Numbers outside 0–15 are ignored, and so is everything while config mode is on.
    /// </summary>
    private void ExecuteFunction(int num, bool state)
    {
        if (isDragging == true)
            return;
        switch (num)
        {
            case 0:
                f0_EnableBooster(state); // BST
                break;
            case 1:
                f1_EnableUberAB(state); // uber AB
                break;
            case 2:
                f2_EnableCannon(state); // WPN
                break;
            case 3: // hand brake
                f3_EnableHandbrake(state);
                break;
            case 4:
                f4_EnableChute(state); // chute
                break;
            case 5:
                f5_ToggleCam1(state); // cam 1
                break;
            case 6:
                f6_ToggleCam2(state); // fly by
                break;
            case 7:
                f7_LookBackward(state); // lookbehind
                break;
            case 8:
                f8_DisarmCPU(state); // CPU off
                break;
            case 9:
                f9_SwitchCPU(state); // M/MFD/CPU
                break;
            case 10:
                f10_SwitchMFD(state); // mfd
                break;
            case 11:
                f11_FlushGyro(state);  // gyro ref
                break;
            case 12:
                f12_Eject(state); // ext/ eject
                break;
            case 13:
                f13_Respawn(state); // resp
                break;
            case 14:
                f14_Restart(state); // r/rst
                break;
            case 15:
                f15_Pause(state);      // pau
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Sets the frame's booster input to 1 or 0 and mirrors it in the public boostIsPressed flag.
    /// The handbrake handler follows the same pattern.
    /// </summary>
    private void f0_EnableBooster(bool state)
    {
        if (state)
        {
            boostIsPressed = true;
            frControl.boosterInput = 1.0f;
        }
        else
        {
            boostIsPressed = false;
            frControl.boosterInput = 0.0f;
        }
    }
    private void f1_EnableUberAB(bool state) // uber AB
    {
        frControl.uber = state;
    }

    private void f2_EnableCannon(bool state) // WPN
    {
        frControl.fire = state;
    }

    private void f3_EnableHandbrake(bool state)
    {
        if (state)
        {
            handbrakeIsPressed = true;
            frControl.handbrakeInput = 1.0f;
        }
        else
        {
            handbrakeIsPressed = false;
            frControl.handbrakeInput = 0.0f;
        }
    }

    private void f4_EnableChute(bool state) // CHUT
    {
        frControl.chute = state;
    }

    private void f5_ToggleCam1(bool state) // CAM1/VIEW
    {
        frControl.cam1 = state;
    }

    private void f6_ToggleCam2(bool state) // FL/BY
    {
        frControl.cam2 = state;
    }

    private void f7_LookBackward(bool state) // lookback
    {
        frControl.lookback = state;
    }

    /// <summary>
    /// The frame carries this flag as a float, 1 or 0.
    /// </summary>
    private void f8_DisarmCPU(bool state)
    {
        if (state)
        {
            frControl.disarmCPU = 1f;
        }
        else
        {
            frControl.disarmCPU = 0f;
        }
    }
    private void f9_SwitchCPU(bool state) // M/CPU/MFD
    {
        frControl.cpu = state;
    }

    private void f10_SwitchMFD(bool state) // MFD
    {
        frControl.mfd = state;
    }

    /// <summary>
    /// Recenters steering on both press and release; state is not used.
    /// </summary>
    private void f11_FlushGyro(bool state) // center gyro
    {
        ZeroControls();
    }

    private void f12_Eject(bool state) // eject
    {
        frControl.eject = state;
    }
    private void f13_Respawn(bool state) // respon wpn
    {
        frControl.respawn = state;
    }
    private void f14_Restart(bool state) // rst
    {
        frControl.restart = state;
    }
    private void f15_Pause(bool state) // pause
    {
        frControl.pause = state;
    }
    void exitApp()
    {
        Application.Quit();
    }
    /// <summary>
    /// Clamps val in place through ref, so the stored field itself is limited to 0–1, then sets the
    /// arrow angle to delta × val + shift. The label shows a percentage with one decimal; for
    /// example, 0.456 gives "45.6%".
    /// </summary>
    void DrawArcInfo(RectTransform arrow, ref float val, float delta, float shift, Text label = null)
    {
        val = Mathf.Clamp01(val);
        float angle = delta * val + shift;
        arrow.rotation = Quaternion.Euler(0, 0, -angle);
        if (label != null)
            label.text = (val * 100.0f).ToString("n1") + "%";
    }
    void DrawE1()
    {
        DrawArcInfo(e1Arrow, ref e1CurValue, eDeltaAngle, eAngleShift, e1Label);
    }
    void DrawE2()
    {
        DrawArcInfo(e2Arrow, ref e2CurValue, eDeltaAngle, eAngleShift, e2Label);
    }
    void DrawSpeed()
    {
        DrawArcInfo(speedArrow, ref speedCurValue, speedDeltaAngle, speedAngleShift, null);
    }

    /// <summary>
    /// Clamps the value into 0–1 in place and prints it as a percentage without the sign (0.75
    /// gives "75.0"). The value also becomes the background alpha, so 0 is transparent and 1 is
    /// opaque, and the image keeps its RGB.
    /// </summary>
    void DrawTireOrBrake(Text label, Image img, ref float val)
    {
        val = Mathf.Clamp01(val);
        label.text = (val * 100.0f).ToString("n1");
        Color col = img.color;
        col.a = val;
        img.color = col;
    }
    void DrawTiresAndBrakes()
    {
        DrawTireOrBrake(frontRightTireLabel, frontRightTireBackgroundImage, ref frontRightTireTemp);
        DrawTireOrBrake(frontRightBrakeLabel, frontRightBrakeBackgroundImage, ref frontRightBrakeTemp);
        DrawTireOrBrake(rearRightTireLabel, rearRightTireBackgroundImage, ref rearRightTireTemp);
        DrawTireOrBrake(rearRightBrakeLabel, rearRightBrakeBackgroundImage, ref rearRightBrakeTemp);
        DrawTireOrBrake(frontLeftTireLabel, frontLeftTireBackgroundImage, ref frontLeftTireTemp);
        DrawTireOrBrake(frontLeftBrakeLabel, frontLeftBrakeBackgroundImage, ref frontLeftBrakeTemp);
        DrawTireOrBrake(rearLeftTireLabel, rearLeftTireBackgroundImage, ref rearLeftTireTemp);
        DrawTireOrBrake(rearLeftBrakeLabel, rearLeftBrakeBackgroundImage, ref rearLeftBrakeTemp);
    }

    void DrawHorizont()
    {
        horizontCurValue = Mathf.Clamp(horizontCurValue, -1, 1);
        float angle = horizontAngleDelta * horizontCurValue;
        horizont.rotation = Quaternion.Euler(0, 0, angle);
        // The angle is shown only when no other message is using that label, so config hints and
        // the "Settings"/"Exit" hints stay visible.
        if (isDragging == false && lf_press == false && rf_press == false) horzValue.text = angle.ToString("F1");
    }

    void RecalculatePixelDragMultiplier()
    {
        if (recalculatePixelDragMult)
        {
            float ppp = 72.0f / screenDPI;
            leftTouchPadPixelDragMult = ppp * leftTouchPadPixelDragMult320H;
            rightTouchPadPixelDragMult = ppp * rightTouchPadPixelDragMult320H;
        }
    }
    /// <summary>
    /// Awake runs before Start, so zeroing the saved positions here makes Start's loads read (0,0)
    /// and use the containers' scene positions.
    /// </summary>
    void Awake()
    {
        if(PlayerPrefs.GetInt("FlushLayout", 0) > 0)
        {
            PlayerPrefs.SetFloat("leftPad_x", 0.0f);
            PlayerPrefs.SetFloat("leftPad_y", 0.0f);
            PlayerPrefs.SetFloat("rightPad_x", 0.0f);
            PlayerPrefs.SetFloat("rightPad_y", 0.0f);
        }
    }
    /// <summary>
    /// A saved (0,0) means nothing was saved, so a pad whose stored position is exactly the origin
    /// also falls back to its container's current position.
    /// </summary>
    void LoadPadPositions()
    {
        leftPadDefaultPosition.x = PlayerPrefs.GetFloat("leftPad_x", 0.0f);
        leftPadDefaultPosition.y = PlayerPrefs.GetFloat("leftPad_y", 0.0f);

        if (leftPadDefaultPosition.x == 0.0f && leftPadDefaultPosition.y == 0.0f)
        {
            leftPadDefaultPosition = leftPadContainer.position;
        }

        rightPadDefaultPosition.x = PlayerPrefs.GetFloat("rightPad_x", 0.0f);
        rightPadDefaultPosition.y = PlayerPrefs.GetFloat("rightPad_y", 0.0f);

        if (rightPadDefaultPosition.x == 0.0f && rightPadDefaultPosition.y == 0.0f)
        {
            rightPadDefaultPosition = rightPadContainer.position;
        }
    }
	void Start () {

        // Panels are laid out for a height of 180. Shorter panels shrink by the ratio (144 gives
        // 0.8), and taller ones keep their scale.
        float scale_coeff = panels[0].rect.height / 180.0f;
        Debug.Log("Panels size: " + panels[0].rect.height);
        if (scale_coeff < 1.0f)
        {
            foreach (RectTransform panel in panels)
            {
                panel.localScale = panel.localScale * scale_coeff;
            }
        }

        isDragging = false;
        isRemapping = false;
        topNotice.enabled = false;

        // Default DPI for ios differ from android, need adjust differences
        if (Application.platform == RuntimePlatform.Android)
            baseDPI = 160.0f;
 
		// target 60 fps and no sleep
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // calc metrics for touch pads compensation
        float height_pixels = Screen.height;
        // Used only in the hw_info text; for example, 1080 px with Android's 160 gives 1080 × 160
        // / 96 = 1800 points.
        float height_points = height_pixels * baseDPI / screenDPI;
        float ppp = 72.0f / screenDPI;
        hw_info.text = Screen.width + "x" + Screen.height + "\n" + height_points.ToString("F0") + " pts, " + screenDPI.ToString("F0")+ " DPI";
        Debug.Log(hw_info.text);
        // read settings from PlayerPrefs
        sensitivity = PlayerPrefs.GetFloat("IRS_sensitivity", 10) *  0.1f;
        deadzone = PlayerPrefs.GetFloat("IRS_deadzone", 5) * 0.2f;
        throttleHold = (int)(PlayerPrefs.GetFloat("IRS_holdThrottle", 10) * 10);
        if (throttleHold > 100) throttleHold = int.MaxValue;
        airbrakeHold = (int)(PlayerPrefs.GetFloat("IRS_holdAirbrake", 10) * 10);
        if (airbrakeHold > 200) airbrakeHold = int.MaxValue;
        // initial values for touchpad dragging multiplier
        leftTouchPadPixelDragMult = ppp * leftTouchPadPixelDragMult320H;
		// add delegates for left touchpad
		leftTouchPad.dragStart += LeftPadPressedDown;
		leftTouchPad.dragging += LeftPadDragged;
		leftTouchPad.dragEnd += LeftPadPressedUp;

        // load default positions for left pad
        leftPadDefaultPosition.x = PlayerPrefs.GetFloat("leftPad_x", 0.0f);
        leftPadDefaultPosition.y = PlayerPrefs.GetFloat("leftPad_y", 0.0f);

        if (leftPadDefaultPosition.x == 0.0f && leftPadDefaultPosition.y == 0.0f) {
            leftPadDefaultPosition = leftPadContainer.position;
        }
        leftPadCurPosition = leftPadDefaultPosition;

        // --------------------------------------------------------------------------------
        // initial values for touchpad dragging multiplier
        rightTouchPadPixelDragMult = ppp * rightTouchPadPixelDragMult320H;
        // add delegates for right touchpad
        rightTouchPad.dragStart += RightPadPressedDown;
		rightTouchPad.dragging += RightPadDragged;
		rightTouchPad.dragEnd += RightPadPressedUp;

        // load default positions for right pad
        rightPadDefaultPosition.x = PlayerPrefs.GetFloat("rightPad_x", 0.0f);
        rightPadDefaultPosition.y = PlayerPrefs.GetFloat("rightPad_y", 0.0f);

        if (rightPadDefaultPosition.x == 0.0f && rightPadDefaultPosition.y == 0.0f) {
            rightPadDefaultPosition = rightPadContainer.position;
        }
        rightPadCurPosition = rightPadDefaultPosition;
        // The right pad starts at rest, so throttle and brake both begin at zero.
        rightPadCurValue = rightPadDefaultValue;
        udpInit();
        isGyroPresent = false;
        // Without a gyroscope, ComplementaryFilter switches to a moving average of the
        // accelerometer angle.
        if (SystemInfo.supportsGyroscope) { isGyroPresent = true; }
        Input.gyro.enabled = true;
        Input.gyro.updateInterval = 0.01f;
        // The filter runs in FixedUpdate and integrates rate × time, so it uses the fixed step as
        // its time delta.
        timeDelta = Time.fixedDeltaTime;

        // The delayed ZeroControls takes the roll bias once the filter has run for 1.5 s, and
        // clears the FlushLayout flag.
        Invoke("ZeroControls", 1.5f);
        StartCoroutine(RightPadThrottleProcessing());
        StartCoroutine(LeftPadThrottleProcessing());
	}

    void OnDestroy()
    {
        client.Close();
        threadEnabled = false;
        receiveThread.Abort();
    }

    IEnumerator DebugOutput()
    {
        while(true)
        {
            yield return new WaitForSeconds(0.1f);
            Debug.Log("Acc: " + roll + " GyroPos: " + gyro_pos);
        }

    }

    /// <summary>
    /// One UdpClient, bound to port 8052, both receives gauges and sends control frames to port
    /// 8051 at the IRS_ip preference, which defaults to broadcast 255.255.255.255. The receive
    /// thread is a background thread, so it does not keep the process alive. isReady starts false,
    /// so SendLowRate sends a frame every 0.5 s until the other side answers.
    /// </summary>
    void udpInit()
    {
        ms = new MemoryStream();
        frControl = new UDPIntercon.FrameControl();
        frGauges = new UDPIntercon.FrameGauges();

        IP = PlayerPrefs.GetString("IRS_ip", "255.255.255.255");
        send_port = 8051;
        recv_port = 8052;

        client = new UdpClient(recv_port);
    
        threadEnabled = true;
        receiveThread = new Thread(new ThreadStart(ReceiveData));
        receiveThread.IsBackground = true;
        receiveThread.Start();
        
        remoteEndPoint = new IPEndPoint(IPAddress.Parse(IP), send_port);
        anyIP = new IPEndPoint(IPAddress.Any, 0);
        isReady = false;
     
        StartCoroutine(SendLowRate());

    }

    /// <summary>
    /// Serializes frControl into the shared stream and sends ms.Length bytes. Any exception is
    /// logged and not rethrown, so callers in FixedUpdate and SendLowRate carry on.
    /// </summary>
    public void sendControlFrame()
    {
        try
        {
            UDPIntercon.SerializeControlFrame(ref frControl, ref ms);
            client.Send(ms.ToArray(), (int)ms.Length, remoteEndPoint);
        }
        catch (Exception er)
        {
            Debug.Log(er.ToString());
        }
    }
    /// <summary>
    /// Runs on its own thread and blocks in Receive. Each frame overwrites the gauge fields that
    /// Update draws on the main thread, points later control frames at the frame's sender, and sets
    /// isReady. A speed of -50 marks the sender offline and drops back to sending every 0.5 s.
    /// Errors are logged and the loop continues while threadEnabled is set.
    /// </summary>
    void ReceiveData()
    {

        while (threadEnabled)
        {
            try
            {
                byte[] brcv = client.Receive(ref anyIP);
                UDPIntercon.DeserializeGaugesFrame(ref brcv, ref frGauges, 0);
                // variant with 'continuous' values
                speedCurValue = frGauges.speed;
                e1CurValue = frGauges.thrust1;
                e2CurValue = frGauges.thrust2;
                frontLeftTireTemp = frGauges.tireFL;
                frontRightTireTemp = frGauges.tireFR;
                rearLeftTireTemp = frGauges.tireRL;
                rearRightTireTemp = frGauges.tireRR;
                frontLeftBrakeTemp = frGauges.brakeFL;
                frontRightBrakeTemp = frGauges.brakeFR;
                rearLeftBrakeTemp = frGauges.brakeRL;
                rearRightBrakeTemp = frGauges.brakeRR;

                remoteEndPoint.Address = anyIP.Address; // reply to the sender of the gauges frame
                isReady = true;
                if (frGauges.speed == -50.0f)
                {
                    isReady = false;
                    Debug.Log("Offline");
                }
            }
            catch (Exception)
            {
                Debug.Log("Error!");
            }

        }
    }
	
	/// <summary>
	/// The Draw calls clamp the pad values before CalculateThrottleAndBrake reads the right pad.
	/// The horizon value set last is drawn on the next frame.
	/// </summary>
	void Update () {

        DrawE1();
        DrawE2();
        DrawSpeed();
        DrawTiresAndBrakes();
        DrawHorizont();

        RecalculatePixelDragMultiplier();
        DrawLeftPad();
        DrawRightPad();
        CalculateThrottleAndBrake();
        horizontCurValue = gyro_pos / horizontAngleDelta;
    }

    IEnumerator SendLowRate()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            if (isReady == false) sendControlFrame();
        }
    }

    /// <summary>
    /// On touch the value jumps by the touch's vertical distance from the handle. mult is 0.75 /
    /// scroll-rect height, so touching 100 px above the handle of a 300-unit rect lowers the value
    /// by 0.25; the right pad raises it instead. The scroll rect shifts 20 units right while held,
    /// and LeftPadPressedUp shifts it back.
    /// </summary>
    public void LeftPadPressedDown(Vector2 startPos)
    {
        if (isDragging == true) return;
        leftPadCurPosition.x = startPos.x;
        float mult = 72.0f / screenDPI * (1.0f / leftPadScrollTransform.sizeDelta.y);
        float deltaY = mult * (startPos.y - leftPadHandle.position.y);
        leftPadCurValue -= deltaY;
        Vector2 newPos = leftPadScrollTransform.anchoredPosition;
        newPos.x += 20.0f;
        leftPadScrollTransform.anchoredPosition = newPos;
        leftPadIsDragging = true;
    }

    /// <summary>
    /// In config mode the pad follows the finger on a grid of 0.05 × screenDPI = 4.8 px; for
    /// example, x = 100 gives 20 cells, so x = 96. Otherwise an upward drag (positive delta.y)
    /// lowers the value, scaled by the drag factor and sensitivity, and the container follows the
    /// finger's x.
    /// </summary>
    public void LeftPadDragged(Vector2 delta, Vector2 pos)
    {
        if (isDragging == true)
        {
            int x0 = (int)(pos.x / (0.05f * screenDPI));
            int y0 = (int)(pos.y / (0.05f * screenDPI));
            leftPadCurPosition.x = x0 * (0.05f * screenDPI);
            leftPadCurPosition.y = y0 * (0.05f * screenDPI);
            return;
        }
        float value = -delta.y * leftTouchPadPixelDragMult * leftTouchPadSensivity;
        leftPadCurValue += value;
        leftPadCurPosition.x = pos.x;
    }

    /// <summary>
    /// In config mode this saves the dragged position; LeaveConfigMode later loads it as the
    /// default. Otherwise it undoes the 20-unit shift and returns the pad to its default position.
    /// </summary>
    public void LeftPadPressedUp()
    {
        if (isDragging == true)
        {
            // save position
            PlayerPrefs.SetFloat("leftPad_x", leftPadCurPosition.x);
            PlayerPrefs.SetFloat("leftPad_y", leftPadCurPosition.y);
            return;
        }

        Vector2 newPos = leftPadScrollTransform.anchoredPosition;
        newPos.x -= 20.0f;
        leftPadScrollTransform.anchoredPosition = newPos;
        leftPadCurPosition = leftPadDefaultPosition;
        leftPadIsDragging = false;
    }


    // -------------------------------------------------------------------------
    void DrawLeftPad()
    {
        leftPadCurValue = Mathf.Clamp01(leftPadCurValue);
        leftPadScrollbar.value = leftPadCurValue;
        if (leftPadIsDragging == true || leftPadContainer.position.Equals(leftPadCurPosition) == false)
        {
            leftPadContainer.position = leftPadCurPosition;
        }
    }


    public void RightPadPressedDown(Vector2 startPos)
    {
        if (isDragging == true) return;
        float mult = 72.0f / screenDPI * (1.0f / rightPadScrollTransform.sizeDelta.y);
        float deltaY = mult * (startPos.y - rightPadHandle.position.y);
        rightPadCurValue += deltaY;
        rightPadCurPosition.x = startPos.x;
        Vector2 newPos = rightPadScrollTransform.anchoredPosition;
        newPos.x -= 20.0f;
        rightPadScrollTransform.anchoredPosition = newPos;
        rightPadIsDragging = true;
    }

    public void RightPadDragged(Vector2 delta, Vector2 pos)
    {
        if (isDragging == true)
        {
            int x0 = (int)(pos.x / (0.05f * screenDPI));
            int y0 = (int)(pos.y / (0.05f * screenDPI));
            rightPadCurPosition.x = x0 * (0.05f * screenDPI);
            rightPadCurPosition.y = y0 * (0.05f * screenDPI);
            return;
        }
        float value = delta.y * rightTouchPadPixelDragMult * rightTouchPadSensivity;
        rightPadCurValue += value;
        rightPadCurPosition.x = pos.x;
    }

    /// <summary>
    /// On release, braking snaps straight back to rest. Throttle stays where it is until
    /// RightPadThrottleProcessing drifts it back. Only the x position is restored.
    /// </summary>
    public void RightPadPressedUp()
    {
        if (isDragging == true)
        {
            // save postion
            PlayerPrefs.SetFloat("rightPad_x", rightPadCurPosition.x);
            PlayerPrefs.SetFloat("rightPad_y", rightPadCurPosition.y);
            return;
        }
        if (brakeCurValue > 0)
        {
            rightPadCurValue = rightPadDefaultValue;
        }
        Vector2 newPos = rightPadScrollTransform.anchoredPosition;
        newPos.x = 0.0f;
        rightPadScrollTransform.anchoredPosition = newPos;
        rightPadCurPosition.x = rightPadDefaultPosition.x;
        rightPadIsDragging = false;
    }

    /// <summary>
    /// Counts fixed steps while the right pad is idle and neither uber nor fire is on. Any of these
    /// resets the count to throttleHold; the first wait is always 100. Once the count drops below
    /// 0, the value eases toward rest every fixed step. The lerp factor 0.004 / (0.004 + |diff|)
    /// gives steps of about 0.004 when far from rest: a diff of 0.3 gives t ≈ 0.0132, a step of
    /// 0.00395. Near rest the steps shrink.
    /// </summary>
    IEnumerator RightPadThrottleProcessing()
    {
        int tout_r = 100;
        while (true)
        {
            yield return new WaitForFixedUpdate();
            if (rightPadIsDragging == false && frControl.uber == false && frControl.fire == false)
            {
                tout_r--;
                if (tout_r < 0)
                {
                    while (rightPadIsDragging == false && frControl.uber == false && frControl.fire == false)
                    {
                        rightPadCurValue = Mathf.Lerp(rightPadCurValue, rightPadDefaultValue, 0.004f / (0.004f + Mathf.Abs(rightPadCurValue - rightPadDefaultValue)));
                        yield return new WaitForFixedUpdate();
                    }
                }
            }
            else
            {
                tout_r = throttleHold;
            }
        }
    }

    /// <summary>
    /// Same easing for the left pad, with a 0.005 step constant and airbrakeHold as the reset. Here
    /// only pad activity counts.
    /// </summary>
    IEnumerator LeftPadThrottleProcessing()
    {
        int tout_l = 100;
        while (true)
        {
            yield return new WaitForFixedUpdate();
            if (leftPadIsDragging == false)
            {
                tout_l--;
                if (tout_l < 0)
                {
                    while (leftPadIsDragging == false)
                    {
                        leftPadCurValue = Mathf.Lerp(leftPadCurValue, leftPadDefaultValue, 0.005f / (0.005f + Mathf.Abs(leftPadCurValue - leftPadDefaultValue)));
                        yield return new WaitForFixedUpdate();
                    }
                }
            }
            else
            {
                tout_l = airbrakeHold;
            }
        }
    }


    void DrawRightPad()
    {
        rightPadCurValue = Mathf.Clamp01(rightPadCurValue);
        rightPadScrollbar.value = rightPadCurValue;
        if (rightPadIsDragging == true|| rightPadContainer.position.Equals(rightPadCurPosition) == false)
        {
            rightPadContainer.position = rightPadCurPosition;
        }
    }


    /// <summary>
    /// Splits the right pad around its rest value. 0.6895 gives throttle 0.3105 / 0.621 = 0.5, and
    /// 0.1895 gives brake 0.1895 / 0.379 = 0.5. Clamping means that at most one of the two is
    /// nonzero.
    /// </summary>
    void CalculateThrottleAndBrake()
    {
        throttleCurValue = (rightPadCurValue - rightPadDefaultValue) / (1.0f - rightPadDefaultValue);
        throttleCurValue = Mathf.Clamp01(throttleCurValue);
        brakeCurValue = (rightPadDefaultValue - rightPadCurValue) / rightPadDefaultValue;
        brakeCurValue = Mathf.Clamp01(brakeCurValue);
    }
    /// <summary>
    /// Steering is the roll away from the bias, in degrees, times sensitivity. For example, 0.2 rad
    /// gives 11.46°, minus a 1° deadzone is 10.46°, and 10.46 / 85 gives 0.123. The frame then
    /// takes the pad values and is sent if isReady.
    /// </summary>
    void FixedUpdate()
    {
        // read IMU and compute complementary filter with zero bias component
        ComplementaryFilter(Input.acceleration, Input.gyro.rotationRate);

        // steering processing with deadzone and gain
        gyro_pos = 57.296f * (roll - rollBias) * sensitivity;
        // The deadzone moves the angle toward zero and clamps it at zero, so any tilt within
        // ±deadzone steers straight; the result is limited to ±90°.
        if (gyro_pos < 0)
        {
            gyro_pos = Mathf.Clamp(gyro_pos + deadzone, -90.0f, 0.0f);
        }
        else
        {
            gyro_pos = Mathf.Clamp(gyro_pos - deadzone, 0.0f, 90.0f);
        }
        frControl.steering = Mathf.Clamp(gyro_pos / 85.0f, -1, 1);

        // processing of sticks was moved to update section
        frControl.throttleStick = throttleCurValue;
        frControl.brakeInput = brakeCurValue;
        frControl.airbrakeInput = leftPadCurValue;

        // send IC frame
        if (isReady == true)
        {
            sendControlFrame();
        }
    }
    // IMU and fultering
	float pitch, roll, rollGyr, rollAcc, rollBias;
    Vector3 accVect = Vector3.zero;
	bool isGyroPresent;
    float timeDelta, gyro_pos;

    void ComplementaryFilter(Vector3 accData, Vector3 gyrData)
    {

        // Integrates the gyro's z rate over the fixed step. The accelerometer correction below
        // applies only when its reading looks like gravity alone.
        roll -= gyrData.z * timeDelta;


        rollGyr -= gyrData.z * timeDelta;

        float mag = accData.sqrMagnitude;
        // sqrMagnitude between 0.25 and 2 means a magnitude of about 0.5 to 1.41 in accelerometer
        // units (g); outside that range the accelerometer is ignored for this step.
        if (mag > 0.25f && mag < 2.0f)
        {
            if (isGyroPresent == true)
            {
                // Clamping y to at most -0.001 keeps Atan2 within (-π, 0); for example, x = 0.5
                // and y = -0.866 give about -1.047 rad.
                rollAcc = Mathf.Atan2(Mathf.Clamp(accData.y, -1, -0.001f), accData.x);
                // The gyro estimate carries 99% weight and the accelerometer angle 1%, which
                // slowly pulls drift back toward the accelerometer.
                roll = roll * 0.99f + rollAcc * 0.01f;
            }
            else
            {
                rollAcc = Mathf.Atan2(Mathf.Clamp(accData.y, -1, -0.001f), accData.x);
                roll = ProgressiveFilter3(rollAcc);
            }
           
        }
        pitch = 0.0f;


    }
    // progressive filter
    int[] inBuffer = new int[100];
    int[] valuesMap = new int[315];
    /// <summary>
    /// valuesWindow is the five-slot ring of recent angles and valuesSum its running total, both
    /// used by ProgressiveFilter3.
    /// </summary>
    float[] valuesWindow = new float[5];
    float valuesSum = 0.0f;
    int inBufferLast = 0;

    float ProgressiveFilter(float accData)
    {
        // assume that roll angle less > -40deg, because roll > 40deg implies loss control and accident
        float inVal = accData * -57.29578f - 40.0f;
        int inVal_int = Mathf.Clamp(Mathf.RoundToInt(inVal), 0, 99);
        valuesMap[inVal_int]++;
        valuesMap[inBuffer[inBufferLast]]--;
        inBuffer[inBufferLast] = inVal_int;
        if (inBufferLast < 9)
            inBufferLast++;
        else
            inBufferLast = 0;
        int maxv = 0, maxIndex = 0;
        for (int i = 0; i < 100; i++)
        {
            if (valuesMap[i] > maxv)
            {
                maxv = valuesMap[i];
                maxIndex = i;
            }
        }
        return (maxIndex + 40.0f) * (-0.017453f);
    }

    float ProgressiveFilter2(float accData)
    {
        // assert that -1 < accData < 1
        float inVal = accData * -100.0f;
        int inVal_int = Mathf.Clamp(Mathf.RoundToInt(inVal), 0, 314);
        valuesMap[inVal_int]++;
        valuesMap[inBuffer[inBufferLast]]--;
        inBuffer[inBufferLast] = inVal_int;
        if (inBufferLast < 9)
            inBufferLast++;
        else
            inBufferLast = 0;
        int maxv = 0, maxIndex = 0;
        for (int i = 0; i < 315; i++)
        {
            if (valuesMap[i] > maxv)
            {
                maxv = valuesMap[i];
                maxIndex = i;
            }
        }
        return -maxIndex * 0.01f;
    }

    /// <summary>
    /// Replaces the oldest of five samples and updates the running sum, so the result is their
    /// mean. Until five samples have arrived, the empty zero slots pull the result toward 0; the
    /// first sample a gives a/5.
    /// </summary>
    float ProgressiveFilter3(float accData)
    {
        // assert that -1 < accData < 1
        valuesSum -= valuesWindow[inBufferLast];
        valuesWindow[inBufferLast] = accData;
        if (inBufferLast < 4)
            inBufferLast++;
        else
            inBufferLast = 0;
        valuesSum += accData;

        return valuesSum * 0.2f;
    }

    /// <summary>
    /// Recenters steering by taking the current filtered roll as the bias. It also clears the
    /// FlushLayout flag, which ends the reset that FlushLayout started.
    /// </summary>
    public void ZeroControls()
    {
        gyro_pos = 0.0f;
        rollBias = roll;

        // zeroing acc vector
        accVect = Input.acceleration;

        PlayerPrefs.SetInt("FlushLayout", 0);

    }
}
