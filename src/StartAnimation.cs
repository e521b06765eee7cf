/*
 * Runs a looping light chase over six left/right sprite pairs, from row 5 down to row 0. Each step
 * is a coroutine that waits 0.12 seconds, blacks out the pair lit by the previous step, tints the
 * next pair with the level controller's current color, and then starts the following step. One
 * full pass therefore takes about 0.72 seconds. After row 0 the chain starts over at row 5 as long
 * as playAnother stays true.
 */
using System.Collections;
using UnityEngine;

public class StartAnimation : MonoBehaviour {

	/// <summary>
	/// Found by tag in Start; each step asks it for the color used to light the next row.
	/// </summary>
	LevelController levelController;

	public GameObject Left0;
	public GameObject Right0;
	public GameObject Left1;
	public GameObject Right1;
	public GameObject Left2;
	public GameObject Right2;
	public GameObject Left3;
	public GameObject Right3;
	public GameObject Left4;
	public GameObject Right4;
	public GameObject Left5;
	public GameObject Right5;
	/// <summary>
	/// Start sets playAnother back to true, so an inspector value of false has no effect.
	/// </summary>
	public bool playAnother = true, inventory;

	void Start () {
		playAnother = true;
		levelController = GameObject.FindGameObjectWithTag("LevelController").GetComponent<LevelController>();
		StartCoroutine(LightRow5());
	}

	/// <summary>
	/// Clearing the flag lets the row-0 step end the loop instead of restarting at row 5.
	/// </summary>
	private void OnDisable () {
		playAnother = false;
	}

	/// <summary>
	/// Row 0 is blacked out here because it is the row lit at the end of the previous pass; on the
	/// first pass it is simply darkened.
	/// </summary>
	IEnumerator LightRow5 () {
        yield return new WaitForSeconds(0.12f);
        Left0.GetComponent<SpriteRenderer>().color = Color.black;
        Right0.GetComponent<SpriteRenderer>().color = Color.black;
        Left5.GetComponent<SpriteRenderer>().color = levelController.GetCurrentLevelColor();
        Right5.GetComponent<SpriteRenderer>().color = levelController.GetCurrentLevelColor();
		StartCoroutine(LightRow4());
	}

	IEnumerator LightRow4 () {
        yield return new WaitForSeconds(0.12f);
        Left5.GetComponent<SpriteRenderer>().color = Color.black;
        Right5.GetComponent<SpriteRenderer>().color = Color.black;
        Left4.GetComponent<SpriteRenderer>().color = levelController.GetCurrentLevelColor();
        Right4.GetComponent<SpriteRenderer>().color = levelController.GetCurrentLevelColor();
		StartCoroutine(LightRow3());
	}

	IEnumerator LightRow3 () {
        yield return new WaitForSeconds(0.12f);
        Left4.GetComponent<SpriteRenderer>().color = Color.black;
        Right4.GetComponent<SpriteRenderer>().color = Color.black;
        Left3.GetComponent<SpriteRenderer>().color = levelController.GetCurrentLevelColor();
        Right3.GetComponent<SpriteRenderer>().color = levelController.GetCurrentLevelColor();
		StartCoroutine(LightRow2());
	}

	IEnumerator LightRow2 () {
        yield return new WaitForSeconds(0.12f);
        Left3.GetComponent<SpriteRenderer>().color = Color.black;
        Right3.GetComponent<SpriteRenderer>().color = Color.black;
        Left2.GetComponent<SpriteRenderer>().color = levelController.GetCurrentLevelColor();
        Right2.GetComponent<SpriteRenderer>().color = levelController.GetCurrentLevelColor();
		StartCoroutine(LightRow1());
	}

	IEnumerator LightRow1 () {
        yield return new WaitForSeconds(0.12f);
        Left2.GetComponent<SpriteRenderer>().color = Color.black;
        Right2.GetComponent<SpriteRenderer>().color = Color.black;
        Left1.GetComponent<SpriteRenderer>().color = levelController.GetCurrentLevelColor();
        Right1.GetComponent<SpriteRenderer>().color = levelController.GetCurrentLevelColor();
		StartCoroutine(LightRow0());
	}

	IEnumerator LightRow0 () {
        yield return new WaitForSeconds(0.12f);
        Left1.GetComponent<SpriteRenderer>().color = Color.black;
        Right1.GetComponent<SpriteRenderer>().color = Color.black;
        Left0.GetComponent<SpriteRenderer>().color = levelController.GetCurrentLevelColor();
        Right0.GetComponent<SpriteRenderer>().color = levelController.GetCurrentLevelColor();
		// This is the only exit from the chain, since every other step starts its successor
		// unconditionally.
		if (playAnother) StartCoroutine(LightRow5());
	}
}
