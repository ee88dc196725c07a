using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Caution : MonoBehaviour {
	
	public Image image;
	public Text label;
	private bool isAnimating;
	private IEnumerator blink;

	public bool enableOnStart = false;
	// Option a for alpha, fast vs. slow animate
	public float alphaHidden = 0.1f;
	public float alphaStart = 1.0f;
	public float animationSpeed = 10.0f;

	public void ShowCaution()
	{
		if(!isAnimating) {StartAnimation();}
	}

	public void HideCaution()
	{
		// Only the flag is cleared; the coroutine notices it after its current wait and then ends.
		if(isAnimating) {StopAnimation();}
	}

	private void StartAnimation()
	{
		isAnimating = true;
		SetAlpha(alphaStart);
		// A loop still waiting from before a hide is stopped, so only the new one blinks.
		if(blink != null) {StopCoroutine(blink);}
		blink = Animate();
		StartCoroutine(blink);
	}

	private void StopAnimation()
	{
		isAnimating = false;
	}

	private void SetAlpha(float a)
	{
		// The label color is read again below, so this placeholder matters only when no image is
		// assigned.
		Color c = Color.black;
		if(image != null)
		{
			c = image.color;
			c.a = a;
			image.color = c;
		}
		c = label.color;
		c.a = a;
		label.color = c;
	}

	// Use this for initialization
	void Start ()
	{
		if(enableOnStart)
		{
			StartAnimation();
		}
		else
		{
			// isAnimating already starts out false, so this just keeps the caution idle and leaves
			// its alpha unchanged.
			StopAnimation();
		}
	}

	IEnumerator Animate()
	{
		while(isAnimating)
		{
			yield return new WaitForSeconds(animationSpeed);
			// Hide
			SetAlpha(alphaHidden);
			yield return new WaitForSeconds(animationSpeed);
			// Show
			SetAlpha(alphaStart);
		}

		// Leave hidden
		SetAlpha(alphaHidden);
	}
}
