/*
 * Loads a scene for each main menu button; the controller scene opens only once the stored
 * tutorial flag is 1, otherwise the tutorial loads first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	public void StartController()
	{
		if(PlayerPrefs.GetInt("TutorialPassed", 0) == 1) {
		SceneManager.LoadScene ("Controller");
		} else {
		StartTutorial();
		}
	}
	public void StartSettings()
	{
		SceneManager.LoadScene("Settings");
	}
	public void StartTutorial()
	{
		SceneManager.LoadScene("Tutorial");
	}
	public void ExitApp()
	{
		Application.Quit ();
	}
}
