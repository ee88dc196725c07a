/*
 * Loads four saved slider values into a settings screen, shows each one scaled as readable text,
 * and writes every change straight back to PlayerPrefs under the keys Start reads. Start and the
 * four change handlers repeat the same scale factors and label rules, so a change in one must be
 * matched in the other.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Settings : MonoBehaviour {

	public RectTransform sliders;
	public Slider sensitivity, deadzone, holdThrottle, holdAirbrake;
	public Text sensitivityValue, deadzoneValue, holdThrottleValue, holdAirbrakeValue;

	// Use this for initialization
	void Start () {
		sensitivity.value = PlayerPrefs.GetFloat ("IRS_sensitivity", 10.0f);
		deadzone.value = PlayerPrefs.GetFloat ("IRS_deadzone", 5.0f);
		holdThrottle.value = PlayerPrefs.GetFloat ("IRS_holdThrottle", 10.0f);
		holdAirbrake.value = PlayerPrefs.GetFloat ("IRS_holdAirbrake", 10.0f);
		sensitivityValue.text = (sensitivity.value * 0.1f).ToString("F1");
		// Deadzone is scaled by 0.2, so the default 5 shows as 1.0 deg.
		deadzoneValue.text = (deadzone.value * 0.2f).ToString ("F1") + " deg";
		holdThrottleValue.text = (holdThrottle.value * 0.1f).ToString("F1") + " sec";
		// Throttle reads inf above 10, but airbrake only above 20, so 15 shows 1.5 sec for
		// airbrake and inf for throttle.
		if (holdThrottle.value > 10) {
			holdThrottleValue.text = "inf";
		}
		holdAirbrakeValue.text = (holdAirbrake.value * 0.1f).ToString("F1") + " sec";
		if (holdAirbrake.value > 20) {
			holdAirbrakeValue.text = "inf";
		}
		Debug.Log("Rect size: " + sliders.rect.height);
		// Shrinks the slider block when it is under 180 units tall; for example, height 90 gives
		// scale 0.5.
		if(sliders.rect.height/180.0f < 1.0f)
		{
			sliders.localScale *= sliders.rect.height/180.0f;
		}
	}
	
	public void OnSensitivityChanged(float value)
	{
		PlayerPrefs.SetFloat ("IRS_sensitivity", value);
		sensitivityValue.text = (value * 0.1f).ToString("F1");
	}
	public void OnDeadzoneChanged(float value)
	{
		PlayerPrefs.SetFloat ("IRS_deadzone", value);
		deadzoneValue.text = (value * 0.2f).ToString ("F1") + " deg";
	}
	public void OnHoldThrottleChanged(float value)
	{
		PlayerPrefs.SetFloat ("IRS_holdThrottle", value);
		holdThrottleValue.text = (value * 0.1f).ToString("F1") + " sec";
		if (value > 10) {
			holdThrottleValue.text = "inf";
		}
	}
	public void OnHoldAirbrakeChanged(float value)
	{
		PlayerPrefs.SetFloat ("IRS_holdAirbrake", value);
		holdAirbrakeValue.text = (value * 0.1f).ToString("F1") + " sec";
		if (value > 20) {
			holdAirbrakeValue.text = "inf";
		}
	}
	public void ExitToMenu()
	{
		SceneManager.LoadScene("MainMenu");
	}
}
