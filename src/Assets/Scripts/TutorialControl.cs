/*
 * Shows tutorial messages on the highest unlocked level, and reads LevelManager from the same
 * object. When the current level changes to the unlocked one, setInfo loads messages, each paired
 * with a world point where the filter object is placed. Each key press or touch end advances to
 * the next pair, and gameUI stays hidden until all of them are read. The message goes to the text
 * on the half opposite its point, and both texts and the filter hide while paused, dead or won.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TutorialControl : MonoBehaviour
{
	public Text top;
	public Text bottom;
	public GameObject filter;
	public GameObject gameUI;
	private int number;
	private int currentLevel;
	private List<string> messages = new List<string>();
	private List<Vector3> hole = new List<Vector3>();
	private string message=string.Empty;
	private PlayerControl player;

	void Start() {
		player = GameObject.Find("Player").GetComponent<PlayerControl>();
	}

    void Update() {
		// A text object is shown only when it holds text. The paused, dead or won branch can hide
		// it again in the same frame.
		if (top.text == string.Empty) top.gameObject.SetActive(false);
		else top.gameObject.SetActive(true);
		if (bottom.text == string.Empty) bottom.gameObject.SetActive(false);
		else bottom.gameObject.SetActive(true);

		if (player.paused || player.dead || player.won) {
			top.gameObject.SetActive(false);
			bottom.gameObject.SetActive(false);
			filter.SetActive(false);
		} else {
			filter.SetActive(true);
			// A point in the upper half of the viewport puts the message in the bottom text;
			// otherwise it goes in the top text.
			if (hole.Count > 0 && number < hole.Count) {
				if ((Camera.main.WorldToViewportPoint(hole[number]).y) > .5f) {
					top.text = string.Empty;
					bottom.text = message;
				} else {
					bottom.text = string.Empty;
					top.text = message;
				}
			} else {
				// Once every step is passed, message has been set to empty, so the top text
				// clears.
				if (hole.Count <= 0) {
					top.text = string.Empty;
					bottom.text = string.Empty;
				} else {
					bottom.text = string.Empty;
					top.text = message;
				}
			}
		}

		// setInfo runs once per level change and only on the highest unlocked level, so replaying
		// an earlier level shows no tutorial.
		if (currentLevel != GetComponent<LevelManager>().currentLevel &&
			GetComponent<LevelManager>().currentLevel == PlayerPrefs.GetInt("unlocked")) {
			currentLevel = GetComponent<LevelManager>().currentLevel;
			setInfo(currentLevel);
			gameUI.SetActive(number >= hole.Count);
		}

		if (GetComponent<LevelManager>().currentLevel == PlayerPrefs.GetInt("unlocked")) {
			if (interaction()) {
				// number is incremented before the comparison, so gameUI returns as the last
				// message is dismissed.
				gameUI.SetActive(++number >= hole.Count);
			}
			
			if (number < messages.Count) {
				message = messages[number];
				// messages and hole are filled in pairs, so indexing hole by number stays in
				// range.
				filter.transform.position = hole[number];
			} else {
				message = string.Empty;
				// With no message left, the filter is moved to (100, 0, 0).
				filter.transform.position = 100 * Vector3.right;
			}
		}
    }

	private void setInfo(int level) {
		messages.Clear();
		hole.Clear();
		number = 0;
		message = string.Empty;

		// Only levels 1, 11, 21, 31 and 41 have entries. Every other level leaves both lists
		// empty, so no tutorial shows.
		switch (level) {
		case  1:	//LEVEL ONE
			messages.Insert(messages.Count, "This is the wormhole. It's where you're trying to go.");
			hole.Insert(hole.Count, GameObject.Find("Wormhole").transform.position);

			messages.Insert(messages.Count, "This is a planet. You can drag it before launching to change the trajectory of the ship.");
			hole.Insert(hole.Count, 2 * Vector3.up);

			messages.Insert(messages.Count, "This is your ship. " + tapClick() + " the ship, background, or play button to launch or reset.");
			hole.Insert(hole.Count, GameObject.Find("Player").transform.position);
			break;
		
		case 11:	//ASTEROID
			messages.Insert(messages.Count, "This is an Asteroid. You can't move it, and it has no gravity.");
			hole.Insert(hole.Count, Vector3.zero);
			break;
		
		case 21:	//BLACK HOLE
			messages.Insert(messages.Count, "This is a Black Hole. You can't move it, and it has a lot of gravity.");
			hole.Insert(hole.Count, Vector3.zero);
			break;

		case 31:	//NEBULA
			messages.Insert(messages.Count, "This is a Nebula. You can move it, and it will slow you down when inside.");
			hole.Insert(hole.Count, 5 * Vector3.left + 4 * Vector3.up / 4);
			break;
		
		case 41:	//SPACESTATION
			messages.Insert(messages.Count, "This is a Space Station. You can't move it, and will dock on impact. " + tapClick() + " anywhere to undock.");
			hole.Insert(hole.Count, 4 * Vector3.right -16 * Vector3.up / 4);
			break;
		}
	}

	private bool interaction() {
		if (player.paused || player.dead || player.won) return false;
		// Cancel is excluded so that pausing does not advance the tutorial. On mobile, only a
		// touch that ends counts.
		if (Input.anyKeyDown && !Input.GetButtonDown("Cancel") && !Application.isMobilePlatform) return true;
		if (Application.isMobilePlatform)
			foreach (Touch touch in Input.touches)
				if (touch.phase == TouchPhase.Ended)
					return true;

		return false;
	}

	private string tapClick() {
		// The wording depends on input: "Click" without touch support, "Tap or click" with touch
		// on a non-mobile platform, and "Tap" on mobile.
		if (!Input.touchSupported) return "Click";
		else if (Input.touchSupported && !Application.isMobilePlatform) return "Tap or click";
		else return "Tap";
	}
}
