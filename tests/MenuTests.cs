/*
 * Walks the main menu, the tutorial and the settings scene through taps, holds and slider moves,
 * checking the active scene, the labels and the saved prefs.
 */
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void StartOpensTheTutorialUntilItIsPassed()
    {
        Load("MainMenu");
        Run("tap Start");
        // Start goes to the tutorial until TutorialPassed is 1, then straight to the controller.
        Assert.Equal("Tutorial", Scene);

        Load("MainMenu");
        Run("tap Settings");
        Assert.Equal("Settings", Scene);

        PlayerPrefs.SetInt("TutorialPassed", 1);
        Load("MainMenu");
        Run("tap Start");
        Assert.Equal("Controller", Scene);
    }

    [Fact]
    public void BothButtonsTurnAPageAndTheLastPageRecordsThePass()
    {
        Load("Tutorial");
        Assert.Equal("Page 1", TextOf("Page"));
        Run("down Left", "up Left", "down Right");
        // A page turns only when both buttons are down together; pressing one after the other does
        // not.
        Assert.Equal("Page 1", TextOf("Page"));
        Run("up Right", "down Left", "down Right", "up Left", "up Right");
        Assert.Equal("Page 2", TextOf("Page"));
        Run("down Left", "down Right", "up Left", "up Right", "down Left", "down Right", "up Left", "up Right");
        Assert.Equal("Page 4", TextOf("Page"));

        // Long-press pages: letting go of one button before about 5.5 s keeps the page.
        Run("down Left", "down Right", "wait 4", "up Right", "wait 1", "down Right", "wait 5");
        Assert.Equal("Page 4", TextOf("Page"));
        Run("wait 0.6");
        Assert.Equal("Page 5", TextOf("Page"));
        Run("up Left", "up Right");
        for (int page = 5; page < 8; page++) Run("down Left", "down Right", "wait 5.6", "up Left", "up Right");
        Assert.Equal("Page 8", TextOf("Page"));

        // Stage 8: a short tap, then a long one.
        Run("tap Tap");
        Assert.Equal("OK.\nLong tap now", TextOf("Stage8Text"));
        Run("wait 0.6", "down Tap", "wait 5.6");
        Assert.Equal("Page 9", TextOf("Page"));

        Assert.Equal(0, PlayerPrefs.GetInt("TutorialPassed", 0));
        Run("down Left", "down Right");
        // The pass is recorded only on the last page's press, which also returns to the main menu.
        Assert.Equal(1, PlayerPrefs.GetInt("TutorialPassed", 0));
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void SettingsSlidersLoadAndSaveTheirPrefsWithLabels()
    {
        PlayerPrefs.SetFloat("IRS_holdThrottle", 12);
        PlayerPrefs.SetFloat("IRS_holdAirbrake", 15);
        Load("Settings");
        Assert.Equal("1.0", TextOf("SensitivityValue"));
        Assert.Equal("1.0 deg", TextOf("DeadzoneValue"));
        // Both holds show tenths of a second (15 → 1.5 sec, 4 → 0.4 sec), but they turn to inf at
        // different values: 12 for throttle, 21 for airbrake.
        Assert.Equal("inf", TextOf("HoldThrottleValue"));
        Assert.Equal("1.5 sec", TextOf("HoldAirbrakeValue"));
        Assert.Equal(0.8f, Engine.Find("Sliders").transform.localScale.x, 3);

        Run("slide Deadzone 7", "slide HoldThrottle 4", "slide HoldAirbrake 21");
        // The dead zone label is the slider value over 5, so 7 shows as 1.4 deg; the raw 7 is what
        // gets saved.
        Assert.Equal("1.4 deg", TextOf("DeadzoneValue"));
        Assert.Equal("0.4 sec", TextOf("HoldThrottleValue"));
        Assert.Equal("inf", TextOf("HoldAirbrakeValue"));
        Assert.Equal(7f, PlayerPrefs.GetFloat("IRS_deadzone", 0));

        Load("Settings");
        // Reloading reads the saved dead zone back into the slider and label.
        Assert.Equal("1.4 deg", TextOf("DeadzoneValue"));
        Run("tap Exit");
        Assert.Equal("MainMenu", Scene);
    }
}
