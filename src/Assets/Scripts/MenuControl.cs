/*
 * Runs the level-select disk. On start it writes first-run defaults, turns the disk to the highest
 * unlocked level, spawns one LevelControl marker per level, and makes sure a music object and an
 * ad object exist. Each frame it turns the disk by scroll wheel or touch inertia, eases it onto
 * the nearest level slot once scrolling stops, and shows that slot as the selected number.
 * playButton and playLevel store the chosen level on the Playing object's selectedLevel component
 * and load the Game scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuControl : MonoBehaviour
{
	public GameObject levels;
	public GameObject level;
	public GameObject music;
    public GameObject star;
	public Material starMat;
	public float selected;
	public float maxLevels;
	private float dt;
	private float scrollInertia;
	private Quaternion stoppedRot=Quaternion.identity;

	void Start() {
		if (Application.isMobilePlatform || Application.platform == RuntimePlatform.WebGLPlayer || Application.isWebPlayer)
			GameObject.Find("Canvas/Quit").SetActive(false);
		if (Application.platform != RuntimePlatform.IPhonePlayer)
			GameObject.Find("Canvas/Leaderboards").SetActive(false);

		Cursor.visible = true;

		// An unlocked value of 0 means nothing has been saved yet, so the defaults are written
		// only once.
		if (PlayerPrefs.GetInt("unlocked") == 0) {
			PlayerPrefs.SetInt("unlocked", 1);
			PlayerPrefs.SetInt("ads", 1);
			PlayerPrefs.SetFloat("timeScale", 1);
		}

		Time.timeScale = 1f;

		// The disk angle for level n is (n-1)/maxLevels*360. This is the inverse of the selection
		// formula in Update.
		transform.rotation = Quaternion.Euler(0, 0, (PlayerPrefs.GetInt("unlocked") - 1) / maxLevels * 360);
		for(int i=1;i<=maxLevels;i++)
			Instantiate(level).GetComponent<LevelControl>().levelNum=i;

		if (!GameObject.Find("Music(Clone)")) Instantiate(music);

		if (!GameObject.Find("iAds")) {
			GameObject ads = new GameObject();
			ads.name = "iAds";
			ads.AddComponent<AdControl>();
			DontDestroyOnLoad(ads);
		}
    }

    void Update() {
		if (Mathf.Abs(Input.GetAxis("Mouse ScrollWheel")) > .1 || Mathf.Abs(scrollInertia) > 0) { //player scroll
			transform.rotation = Quaternion.Euler(0, 0, transform.eulerAngles.z + 2 * Input.GetAxis("Mouse ScrollWheel"));
			dt = 0f;
		} else {
			// dt is 0 only on the first idle frame after scrolling, and that frame captures the
			// starting rotation. After that dt grows to just over 1 and then stops changing.
			if (dt == 0) {
				stoppedRot = transform.rotation; //update rotation
				dt += Time.deltaTime;
			} else if (dt < 1f) {
				dt += Time.deltaTime;
			}
			// lerp rises from 0 at dt=0 to 2 at dt=1. Quaternion.Lerp clamps its factor to 0..1,
			// so the snap finishes at dt = 2/3, where cos(π/3) = 0.5.
			float lerp = 2 * (1 - Mathf.Cos(dt * (Mathf.PI / 2))); //automatic scroll to item
			transform.rotation = 
				Quaternion.Lerp(stoppedRot, Quaternion.Euler(0, 0, 
					Mathf.Round(stoppedRot.eulerAngles.z / 360 * maxLevels) / maxLevels * 360), lerp);
		}
		// For example, with 40 levels an angle of 90° gives 10+1 = 11. Angles near 360 round to
		// maxLevels+1, which wraps to 1.
		selected = Mathf.Round(transform.eulerAngles.z / 360 * maxLevels + 1);
		if (selected > maxLevels) selected = 1;
		GameObject.Find("Canvas/Selected").GetComponent<Text>().text = selected.ToString();

		if (Input.touchCount > 0) { //inertia scroll after gesture
			for (int i = 0; i < Input.touchCount; i++) { //gesture area
				// A touch outside both the bottom-left and bottom-right corner zones sets inertia
				// from its horizontal swipe speed as a fraction of screen width. A single touch
				// inside a corner zone only decays the inertia.
				if ((Input.GetTouch(i).position.x < Screen.width * .9 - 10 ||
					Input.GetTouch(i).position.y > Screen.height * .1 + 10) &&
					(Input.GetTouch(i).position.x > Screen.width * .1 + 10 ||
					Input.GetTouch(i).position.y > Screen.height * .1 + 10)) {
						scrollInertia = 25 * Input.GetTouch(i).deltaPosition.x / Screen.width;
				} else if (Input.touchCount == 1) {
						scrollInertia -= 5 * Time.deltaTime * scrollInertia; //slow scroll
				}
			}
		} else if (Mathf.Abs(scrollInertia) > .05) { //base inertia
			scrollInertia -= 5 * Time.deltaTime * scrollInertia;
		} else if (Mathf.Abs(scrollInertia) < .05) { //kill inertia below threshold
			scrollInertia = 0;
		}
		// Inertia is applied here every frame. Positive inertia, from a rightward swipe, lowers
		// the z angle.
		transform.rotation = Quaternion.Euler(0, 0, transform.eulerAngles.z - scrollInertia); //store inertia in rotation
	}

	public void playButton() {
		if (PlayerPrefs.GetInt("unlocked") >= selected) playLevel((int) selected);
		else GameObject.Find("Menu Disk").GetComponent<AudioSource>().Play();
	}

	public void playLevel(int theLevel) {
		GameObject.Find("Playing").GetComponent<selectedLevel>().selected=theLevel;
		Application.LoadLevel("Game");
	}

	public void quit() {
		Application.Quit();
		Debug.LogWarning("Quit game at " + Time.time);
	}
}
