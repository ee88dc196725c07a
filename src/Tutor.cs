/*
 * Steps through tutorial pages one stage at a time. Leaving the last page stores the pass flag
 * that the main menu checks and returns to the menu. Pages advance when two buttons are held
 * together, either at once or after a long hold watched by a coroutine; a separate short-then-long
 * tap also turns a page. The two press flags and the watcher counter are shared between the
 * handlers and the coroutines.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Tutor : MonoBehaviour {
	public RectTransform canvas;
	public Transform[] stages;
	public Text pageText;
	public Text stage8text;

	int page;
	bool pr1 = false, pr2 = false;
	
	int stage8 = 0;
	// Each watcher started takes a new number; an older one stops watching, so one hold turns one page.
	int watcher = 0;

	// Use this for initialization
	void Start () {
		page = 0;
        stages[page].gameObject.SetActive(true);
		pageText.text = "Page " + (page+1);
		// A canvas under 192 units tall is scaled down, so 144 gives 0.75; otherwise every stage
		// is widened to its parent's width.
		if(canvas.rect.height/192.0f < 1.0f)
		{
			Debug.Log ("Rescale canvas, size: " + canvas.rect.height + " ratio: " + (canvas.rect.height/192.0f));
			canvas.localScale *= canvas.rect.height/192.0f;
		} else {
			float w = stages [0].parent.GetComponent<RectTransform> ().rect.width;
			for (int i = 0; i < stages.Length; i++) {
				stages [i].GetComponent<RectTransform> ().SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, w);
			}
		}
	}
	
	public void nextPage()
	{
		// The flags are cleared so that a hold still in place after the page change needs fresh
		// presses to count.
		pr1 = false; pr2 = false;
		if(page < stages.Length-1)
		{
			stages[page].gameObject.SetActive(false);
			page += 1;
			stages[page].gameObject.SetActive(true);
			pageText.text = "Page " + (page+1);
		} else
		{
			PlayerPrefs.SetInt("TutorialPassed", 1);
			SceneManager.LoadScene("MainMenu");
		}
	}
	
	public void press1(bool state)
	{
		pr1 = state;
		if (pr1 && pr2)
			nextPage ();
	}
	public void press2(bool state)
	{
		pr2 = state;
		if (pr1 && pr2)
			nextPage ();
	}
	
	public void press1long(bool state)
	{
		pr1 = state;
		// A new coroutine starts each time both flags become true; it ends the one before.
		if(pr1 && pr2)
			StartCoroutine(WatchLongPresse());
	}
	public void press2long(bool state)
	{
		pr2 = state;
		if(pr1 && pr2)
			StartCoroutine(WatchLongPresse());
	}
	
	IEnumerator WatchLongPresse()
	{
		int count = 0;
		int id = ++watcher;
		while(pr1 && pr2)
		{
			yield return new WaitForSeconds(0.5f);
			if(id != watcher) yield break;
			count += 1;
			// Eleven half-second waits, about 5.5 seconds with both buttons held, turn the page.
			if( count > 10)
			{
				Handheld.Vibrate ();
				nextPage();
				yield break;
			}
		}
	}

	public void Stage8ShortPressed(bool state)
	{
		stage8 = 1;
		stage8text.text = "OK.\nLong tap now";
		StartCoroutine(WatchLongPresse2());
	}
	
	public void Stage8ShortReleased(bool state)
	{
		stage8 = 0;
	}
	
	IEnumerator WatchLongPresse2()
	{
		int count = 0;
		int id = ++watcher;
		while(stage8 > 0)
		{
			yield return new WaitForSeconds(0.5f);
			if(id != watcher) yield break;
			count += 1;
			if( count > 10)
			{
				nextPage();
				yield break;
			}
		}
	}
}
