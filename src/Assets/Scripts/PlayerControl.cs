/*
 * Controls the player ship and the in-game UI around it. onLaunch switches between three actions:
 * undock from a station, launch from the start with the level's boost force, or reset to the start
 * position. The Submit key, screen taps, replay and replayButton all go through it. Update fades
 * out the ship and slides in the death menu on death, or shrinks the wormhole on a win. It also
 * aims the ship and toggles pause with Cancel. The time scale is kept in PlayerPrefs and set from
 * a log-scaled slider.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PlayerControl : MonoBehaviour
{
	private LevelManager levels;
	private float time;
	private float lerpTime;
	private GameObject playButton;
	private GameObject timeSlider;
	public float accel;
	[HideInInspector]
	public bool won;
	[HideInInspector]
	public bool dead;
	[HideInInspector]
	public bool launched = true;
	[HideInInspector]
	public string deathMessage = string.Empty;
	public GameObject pausedMenu;
	public GameObject deadMenu;
	public GameObject gameUI;
	public Sprite play;
	public Sprite restart;
	public Sprite gold;
	public List<string> tips = new List<string>();
	[HideInInspector]
	public bool docked;
	[HideInInspector]
	public bool paused;
	[HideInInspector]
	public GameObject lastDragged;
	[HideInInspector]
	public Vector2 lastVel = Vector2.zero;
	
	void Start() {
		levels = GameObject.Find("Levels").GetComponent<LevelManager>();
		unPause();

		// Once the last level is unlocked, the ship uses the gold sprite.
		if (PlayerPrefs.GetInt("unlocked") >= GameObject.Find("Levels").GetComponent<LevelManager>().maxLevels)
			GetComponent<SpriteRenderer>().sprite = gold;

		if (!GameObject.Find("iAds")) {
			GameObject ads = new GameObject();
			ads.name = "iAds";
			ads.AddComponent<AdControl>();
		}

		// The play button and the time slider are found by child index 0 and 2 of gameUI, so that
		// child order must be kept.
		playButton = gameUI.transform.GetChild(0).gameObject;
		timeSlider = gameUI.transform.GetChild(2).gameObject;

		// The slider value is 5*log2(timeScale), the inverse of onSlide. For example, a timeScale
		// of 2 gives a slider value of 5.
		timeSlider.GetComponent<Slider>().value = 5 * Mathf.Log(PlayerPrefs.GetFloat("timeScale"), 2);
	}

    void Update() {
		// Submit launches only when the first child of Levels is at x == 100. unPause uses the
		// same test to decide whether to show the game UI.
		if (Input.GetButtonDown("Submit") && GameObject.Find("/Levels").transform.GetChild(0).position.x == 100) onLaunch();

		if (dead || won) {
			// time counts unscaled seconds since death or the win, and it stops advancing once it
			// passes 24.
			if (time <= 24) {
				if (dead) {
					Image fadeScreen = GameObject.Find("Canvas/Panel").GetComponent<Image>();

					GetComponent<SpriteRenderer>().color = 
						Color.Lerp(Color.white, new Color(1, 1, 1, 0), time * 12); //Player Fade
					// The death menu is set up once, when the ship is nearly transparent and the
					// menu is not yet active. lerpTime restarts at that point.
					if (!deadMenu.activeSelf && GetComponent<SpriteRenderer>().color.a < .05f) {
						Cursor.visible = true;

						deadMenu.SetActive(true);
						pausedMenu.SetActive(false);

						fadeScreen.enabled = true;

						GameObject.Find("iAds").GetComponent<AdControl>().showAd();
						// Each death counts as one launch in PlayerPrefs, and the running total is
						// reported to the Leaderboards component.
						PlayerPrefs.SetInt("launches", PlayerPrefs.GetInt("launches") + 1);

						GetComponent<Leaderboards>().report(PlayerPrefs.GetInt("launches"));

						GameObject.Find("Canvas/Dead/Message").GetComponent<Text>().text = deathMessage;
						GameObject.Find("Canvas/Dead/Tip").GetComponent<Text>().text = "Tip: " + tips[Random.Range(0, tips.Count)];

						gameUI.SetActive(false);

						lerpTime = Time.unscaledDeltaTime;
					}

					// The menu slides up from one screen height below over 1 s with a sine
					// ease-out, while the panel darkens linearly to 50% alpha. For example, at 0.5
					// s the ratio is sin(π/4) ≈ 0.71 and the alpha is .25.
					float lerpWeight = 1f;
					lerpTime += Time.unscaledDeltaTime;
					if (lerpTime > lerpWeight) lerpTime = lerpWeight;
					float ratio = lerpTime / lerpWeight;

					Vector2 stop = Vector2.zero;
					Vector2 start = new Vector2(0, Screen.height *  -1);

					ratio = Mathf.Sin(ratio * Mathf.PI / 2);
					Vector2 pos = Vector2.Lerp(start, stop, ratio);
					deadMenu.GetComponent<RectTransform>().offsetMin = pos;
					deadMenu.GetComponent<RectTransform>().offsetMax = pos;

					fadeScreen.color=new Color(0,0,0,.5f*lerpTime/lerpWeight); //Panel Fade
				} else if (won) {
					// On a win, the ship fades faster the faster it moves. The wormhole shrinks to
					// zero over 2 s while its particles fade over 1 s.
					GetComponent<SpriteRenderer>().color = 
						Color.Lerp(Color.white, new Color(1, 1, 1, 0), time * 2 * GetComponent<Rigidbody2D>().velocity.magnitude);
					GameObject.Find("Wormhole").transform.localScale = 
						Vector3.Lerp(new Vector3(.4f, .4f, 1), new Vector3(0, 0, 0), time / 2);
					GameObject.Find("Wormhole").GetComponent<ParticleSystem>().startColor = Color.Lerp(Color.white, new Color(1, 1, 1, 0), time);
				}
			time += Time.unscaledDeltaTime;
			}
		}

		if (!docked) {
	        // Once the ship is moving it faces its velocity; otherwise it faces the level's boost
	        // direction. The -90° offset turns the sprite's up axis onto that direction.
	        if (launched && GetComponent<Rigidbody2D>().velocity.magnitude != 0)
	            transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(GetComponent<Rigidbody2D>().velocity.y, GetComponent<Rigidbody2D>().velocity.x) * Mathf.Rad2Deg - 90);
			else transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(levels.boost.y, levels.boost.x) * Mathf.Rad2Deg - 90);
		}
    
		if (Input.GetButtonDown("Cancel") && !paused) Pause();
		else if (Input.GetButtonDown("Cancel") && paused) unPause();
    }

	public void unPause() {
		// Unpausing restores the saved time scale, not 1.
		Time.timeScale = PlayerPrefs.GetFloat("timeScale");
		paused = false;

		pausedMenu.SetActive(false);
		gameUI.SetActive(GameObject.Find("/Levels").transform.GetChild(0).position.x == 100);
	}

	public void Pause() {
		// Pausing is refused after a win or while the death menu is active.
		if (!paused && !won && !deadMenu.activeSelf) {
			Time.timeScale = 0;
			paused = true;
			pausedMenu.SetActive(true);
		
			GameObject.Find("Canvas/Paused/Level")
				.GetComponent<Text>().text = "Level " + GameObject.Find("Levels").GetComponent<LevelManager>().currentLevel;

			gameUI.SetActive(false);
		}
	}

	public void replay() {
		GameObject.Find("Canvas/Panel").GetComponent<Image>().color = Color.clear;
		GameObject.Find("Canvas/Panel").GetComponent<Image>().enabled=false;
		
		GameObject.Find("iAds").GetComponent<AdControl>().hideAd();
		deadMenu.SetActive(false);

		gameUI.SetActive(true);
		onLaunch();
	}

	public void onLaunch() {
		// Undocking turns lastVel, saved in the ship's local frame at docking, back into world
		// velocity. This happens only if some Planet-tagged station still reports docked.
		if (docked) {
			GetComponent<Rigidbody2D>().isKinematic = false;
			foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Planet"))
				if (obj.GetComponent<StationControl>()) if (obj.GetComponent<StationControl>().docked) {
					GetComponent<Rigidbody2D>().velocity = transform.TransformVector(lastVel);
				}
			GetComponent<AudioSource>().Play();
			docked = false;
		} else if (!launched && !won && !GameObject.Find("Canvas/Dead")) {
			playButton.transform.GetChild(0).GetComponent<Image>().sprite = restart;
			launched = true;
			GetComponent<Rigidbody2D>().isKinematic = false;
			GetComponent<Rigidbody2D>().AddForce(levels.boost);
			GetComponent<AudioSource>().Play();
			GameObject.Find("Flame").GetComponent<SpriteRenderer>().enabled = true;
		} else if (!won) {
			playButton.transform.GetChild(0).GetComponent<Image>().sprite = play;
			GameObject.Find("Canvas/Panel").GetComponent<Image>().color = Color.clear;
			GameObject.Find("Canvas/Panel").GetComponent<Image>().enabled=false;
			
			GameObject.Find("iAds").GetComponent<AdControl>().hideAd();
			deadMenu.SetActive(false);

			gameUI.SetActive(true);

			transform.position = levels.ss;
			GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			GetComponent<Rigidbody2D>().isKinematic = true;
			GetComponent<SpriteRenderer>().enabled = true;
			Destroy(GameObject.Find("Explosion(Clone)"));
			GameObject.Find("Flame").GetComponent<SpriteRenderer>().enabled = false;

			GetComponent<SpriteRenderer>().color = Color.white;
			launched = false;
			GameObject.Find("Wormhole").transform.localScale = new Vector3(.4f,.4f,1f);
			GameObject.Find("Wormhole").GetComponent<ParticleSystem>().startColor = Color.white;
			if (dead) dead = false;
			time = 0;
		}
	}

	public void replayButton() {
		// Clearing docked first makes onLaunch reset the level instead of undocking.
		docked = false;
		onLaunch();
	}

    void OnTriggerEnter2D (Collider2D other) {
        // Touching a Finish trigger counts as a win unless the ship is already dead.
        if (other.tag=="Finish"&&!dead) won = true;
    }

	public void onClick() {
		bool buttonPress = false;
		foreach (Touch touch in Input.touches)
			if (touch.position.y < Screen.height * .9f) buttonPress = true;
		if (buttonPress) onLaunch();
	}

	public void onSlide() {
		// For example, a slider value of 5 gives 2x speed and -5 gives 0.5x.
		float value = Mathf.Pow(2, timeSlider.GetComponent<Slider>().value / 5);
		PlayerPrefs.SetFloat("timeScale", value);
		Time.timeScale = PlayerPrefs.GetFloat("timeScale");
	}
}
