/*
 * Drives the Controller scene with typed commands and checks the control frames reaching the
 * test's socket and what the screen shows. NextFrame steps 0.5 s itself, so frame checks in a row
 * are at least half a second apart. With PlayerPrefs empty, every setting is its default unless a
 * test sets it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ControllerTests : ControllerTest
{
    [Fact]
    public void TiltSteersThroughDeadZoneAndSensitivityUntilGyroRefZeroesIt()
    {
        Run("tilt 0.258819 -0.965926 0");
        // The tilt is 15 degrees from straight down (sin and cos of 15); less the default 1 degree
        // dead zone that is 14, and 14 / 85 ≈ 0.165.
        Assert.Equal((15f - 1f) / 85f, NextFrame().steering, 3);
        Assert.Equal("14.0", TextOf("HorizonValue"));

        Run("tilt -0.0087 -0.99996 0");
        // About half a degree, inside the dead zone, so exactly 0.
        Assert.Equal(0f, NextFrame().steering);

        // F-8's alternate function, while LF is held, is GYRO REF.
        Run("tilt 0.258819 -0.965926 0", "wait 0.2", "down LF", "down F-8", "up F-8", "up LF");
        // The reference taken at 15 degrees makes that tilt the new zero.
        Assert.Equal(0f, NextFrame().steering);
    }

    [Fact]
    public void RightPadSetsThrottleAndBrakeAndLeftPadTheAirbrake()
    {
        Run("down RightPad", "drag RightPad 0 50");
        var frame = NextFrame();
        // 50 × 0.0074 × 0.75 = 0.2775 above 0.379, so the frame carries 0.2775 / 0.621 ≈ 0.447.
        Assert.Equal((0.379f + 50 * 0.0074f * 0.75f - 0.379f) / (1 - 0.379f), frame.throttleStick, 3);
        Assert.Equal(0f, frame.brakeInput);

        // A release holds the throttle for 2 s (the default), then it eases back to idle.
        Run("up RightPad");
        Assert.Equal(frame.throttleStick, NextFrame().throttleStick, 3);
        // With NextFrame's own 0.5 s, these checks fall about 2 s and 5.5 s after the release.
        Step(1);
        Assert.True(NextFrame().throttleStick > 0.3f);
        Step(3);
        Assert.True(NextFrame().throttleStick < 0.01f);

        Run("down RightPad", "drag RightPad 0 -50");
        // Dragging down brakes instead: 0.2775 / 0.379 ≈ 0.732, dropping to 0 at once on release.
        Assert.Equal(50 * 0.0074f * 0.75f / 0.379f, NextFrame().brakeInput, 3);
        Run("up RightPad");
        Assert.Equal(0f, NextFrame().brakeInput);

        Run("down LeftPad", "drag LeftPad 0 -40", "wait 0.1", "up LeftPad");
        // The 0.222 airbrake stays after release and has eased below 0.01 about 5 s later.
        Assert.Equal(40 * 0.0074f * 0.75f, NextFrame().airbrakeInput, 3);
        Step(4);
        Assert.True(NextFrame().airbrakeInput < 0.01f);
    }

    [Fact]
    public void ThrottleHoldAboveTenNeverEasesBack()
    {
        PlayerPrefs.SetFloat("IRS_holdThrottle", 11);
        Load("Controller");
        Run("down RightPad", "drag RightPad 0 50", "wait 0.1", "up RightPad", "wait 8");
        // A hold of 11 keeps the ≈0.447 throttle past 8 s, well beyond the default 2 s.
        Assert.True(NextFrame().throttleStick > 0.4f);
    }

    [Fact]
    public void FunctionButtonsSetTheirFunctionAndTheAlternateOneWhileItsSideIsHeld()
    {
        Run("down F-1");
        Assert.Equal(1f, NextFrame().boosterInput);
        Run("up F-1");
        Assert.Equal(0f, NextFrame().boosterInput);

        Run("down RF");
        // While RF is held the labels show alternate functions, which replace the primaries: F-1
        // gives uber without booster, and F-5 gives cam1.
        Assert.Equal("UBER\nAB", TextOf("F-1Label"));
        Run("down F-1");
        var frame = NextFrame();
        Assert.True(frame.uber);
        Assert.Equal(0f, frame.boosterInput);
        Run("up F-1");
        Assert.False(NextFrame().uber);
        Run("down F-5");
        Assert.True(NextFrame().cam1);
        Run("up F-5", "up RF");
        Assert.Equal("BST", TextOf("F-1Label"));
        // RF let go and held again soon: one blink, which hides the labels 0.5 s after the press.
        Run("down RF", "up RF", "wait 0.2", "down RF", "wait 0.8");
        Assert.Equal(0.1f, Engine.Find("F-1Label").GetComponent<Text>().color.a);
        Run("up RF");

        Run("down LF", "down F-5");
        Assert.Equal(1f, NextFrame().disarmCPU);
    }

    [Fact]
    public void LayoutModeKeepsDraggedButtonsAndPadsUntilFlushed()
    {
        Run("down LF", "down RF", "wait 5");
        // 5 s of holding is not enough yet; after 0.6 s more and the release, layout mode is on.
        Assert.False(InputManager.isDragging);
        Run("wait 0.6", "up LF", "up RF");
        Assert.True(InputManager.isDragging);
        Assert.Equal("Drag & drop controls", TextOf("TopNotice"));

        // The grid is 0.05 in: 16 px at 320 dpi for buttons, 4.8 px at the scripts' 96 dpi for pads.
        Run("drag F-1 100 40", "down RightPad", "drag RightPad -100 0", "up RightPad");
        // 1104 and 592 are 69 and 37 × 16; RightPad's 1051.2 and 302.4 are 219 and 63 × 4.8, and
        // both positions survive the reload.
        Assert.Equal(new Vector3(1104, 592, 0), Engine.Find("F-1").transform.position);
        Load("Controller");
        Step(0.1f);
        Assert.Equal(new Vector3(1104, 592, 0), Engine.Find("F-1").transform.position);
        Assert.Equal("(1051.2, 302.4, 0.0)", Engine.Find("RightPad").transform.position.ToString());

        Run("down LF", "down RF", "wait 5.6", "up LF", "up RF");
        Assert.True(InputManager.isDragging);
        Run("down LF", "down RF", "wait 5.6", "up LF", "up RF");
        Assert.False(InputManager.isDragging);
        // Entering and leaving layout mode again with nothing dragged moves both away from the
        // saved spots to these positions.
        Assert.Equal(new Vector3(1008, 560, 0), Engine.Find("F-1").transform.position);
        Assert.Equal(new Vector3(1152, 304, 0), Engine.Find("RightPad").transform.position);

        // One finger lifted and put back within 0.5 s: the hold enters layout mode, and only that.
        Run("down LF", "down RF", "wait 0.2", "up RF", "wait 0.1", "down RF", "wait 6", "up LF", "up RF");
        Assert.True(InputManager.isDragging);
    }

    [Fact]
    public void RemapSavesBothFunctionsOfAButton()
    {
        Run("down LF", "down RF", "wait 5.6", "up LF", "up RF", "tap CF", "tap F-2");
        Assert.Equal("F-2, choose functions below", TextOf("TopNotice"));
        Assert.Null(Engine.Find("F-1"));

        Run("choose PriDropdown 9", "choose AltDropdown 3");
        // Each choice is saved at once under PRI- or ALT- plus the button's number, before Save.
        Assert.Equal(9, PlayerPrefs.GetInt("PRI-2", -1));
        Assert.Equal(3, PlayerPrefs.GetInt("ALT-2", -1));
        Assert.Equal("CPU\nTOG", TextOf("F-2Label"));
        // A remote's submit key opens a dropdown's list and its cancel key closes it.
        var dropdown = Engine.Find("PriDropdown").GetComponent<MyDropdown>();
        ((ISubmitHandler)dropdown).OnSubmit(new BaseEventData(EventSystem.current));
        // Items are named Item plus their index, so Item 9 exists only while the list is open.
        Assert.NotNull(Engine.Find("Item 9"));
        ((ICancelHandler)dropdown).OnCancel(new BaseEventData(EventSystem.current));
        Assert.Null(Engine.Find("Item 9"));
        Run("tap Save");
        Assert.Null(Engine.Find("RemapPanel"));
        Assert.NotNull(Engine.Find("F-1"));

        Run("down CF", "wait 5.6", "up CF");
        Assert.False(InputManager.isDragging);
        Run("down F-2");
        Assert.True(NextFrame().cpu);
        Load("Controller");
        Assert.Equal("CPU\nTOG", TextOf("F-2Label"));
    }

    [Fact]
    public void ShortcutsHintsCautionsAndColours()
    {
        Run("down LF");
        // Each side's hold shows the hint for its CF shortcut, checked at the end: LF with CF
        // opens Settings, and RF with CF exits.
        Assert.Equal("Settings", TextOf("HorizonValue"));
        Run("up LF", "down RF");
        Assert.Equal("Exit", TextOf("HorizonValue"));
        Run("up RF");

        Run("tap Menu");
        Assert.Equal(1f, Alpha("EngineCaution"));
        Step(0.5f);
        Assert.Equal(0.1f, Alpha("EngineCaution"));
        Run("tap Aux", "wait 2");
        Assert.Equal(0.1f, Alpha("MasterCaution"));
        Step(1);
        Assert.Equal(0.1f, Alpha("MasterCaution"));
        // Shown again before the hidden loop's wait ends: only the new loop blinks.
        Run("tap Menu", "tap Aux", "wait 0.2", "tap Menu", "wait 0.8");
        Assert.Equal(0.1f, Alpha("EngineCaution"));

        Run("tap Color");
        // Color recolours every label alike and every button image alike; the tire image keeps a
        // red of 1.
        Color label = Engine.Find("E1Label").GetComponent<Text>().color, image = Engine.Find("F-1").GetComponent<Image>().color;
        Assert.NotEqual(Color.white, label);
        Assert.Equal(label, Engine.Find("F-8Label").GetComponent<Text>().color);
        Assert.Equal(image, Engine.Find("Menu").GetComponent<Image>().color);
        Assert.Equal(1f, Engine.Find("TireFL").GetComponent<Image>().color.r);

        Run("down LF", "down CF");
        Assert.Equal("Settings", Scene);
        Load("Controller");
        Run("down RF", "down CF");
        Assert.False(Engine.Running);
    }
}
