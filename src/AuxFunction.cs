/*
 * Shows and hides Button4 and, while it is shown, replaces each label's text with the alternate
 * function name of the DragHandler at the same index and blinks the labels' alpha with a
 * coroutine. Start allocates oldText before anything can fill it. StopAnimation puts the saved
 * texts back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class AuxFunction : MonoBehaviour {

	public Transform Button4;
	// Labels to animate & show
	public Text[] labels;
	public DragHandler[] btnHandlers;

	// Animation stuff
	private bool isAnimating;
	private string[] oldText;
	private IEnumerator blink;

	public float alphaHidden = 0.1f;
	public float alphaStart = 1.0f;
	public float animationSpeed = 10.0f;

	public void Show()
	{
		Button4.gameObject.SetActive(true);
		if(!isAnimating) {StartAnimation();}
	}
	public void Hide()
	{
		if(!InputManager.isDragging)
		{
			Button4.gameObject.SetActive(false);
		}
		else
		{
			// While a drag is under way the button stays active, and AfterHide checks again after
			// 0.5 s. If the drag is still going then, the button is left active.
			Invoke("AfterHide",0.5f);
		}
		if(isAnimating) {StopAnimation();}
	}

	private void AfterHide()
	{
		if(!InputManager.isDragging)
		{
			Button4.gameObject.SetActive(false);
		}
	}

	private void StartAnimation()
	{
		isAnimating = true;
		SetAlpha(alphaStart);
		blink = Animate();
		StartCoroutine(blink);
	}

	private void StopAnimation()
	{
		isAnimating = false;
		// Stopping the coroutine skips its restore code after the loop, which is why alpha and
		// texts are restored here.
		StopCoroutine(blink);
		SetAlpha(alphaStart);
		for(int i = 0; i < oldText.Length; i++)
		{
			labels[i].text = oldText[i];
		}
	}

	private void SetAlpha(float a)
	{
		Color c = labels[0].color;
		c.a = a;
		for(int i = 0; i < labels.Length; i++)
		{
			labels[i].color = c;
		}
	}

	// Use this for initialization
	void Start ()
	{
		oldText = new string[labels.Length];
		Hide();
	}

	IEnumerator Animate()
	{
		// Save texts
		for(int i = 0; i < oldText.Length; i++)
		{
			oldText[i] = labels[i].text;
			// labels and btnHandlers are paired by index, so btnHandlers needs at least as many
			// entries as labels.
			int altNum = btnHandlers[i].altFuncNumber;
			labels[i].text = InputManager.fNames[altNum];
		}

		while(isAnimating)
		{
			yield return new WaitForSeconds(animationSpeed);
			// Hide
			SetAlpha(alphaHidden);
			yield return new WaitForSeconds(animationSpeed);
			// Show
			SetAlpha(alphaStart);
		}

		// Restore
		SetAlpha(alphaStart);
		for(int i = 0; i < oldText.Length; i++)
		{
			labels[i].text = oldText[i];
		}
	}
}
