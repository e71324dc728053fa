/*
 * Places one level marker on the menu disk and colours it if that level is unlocked. A press
 * followed by a release with no drag in between either starts the level through MenuControl or
 * plays the disk's locked sound. onDown sets click, a drag clears it, and onUp acts on it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LevelControl : MonoBehaviour, IBeginDragHandler
{
	public int levelNum;
	private bool click;
	private float maxLevels;
	
	void Start() {
		maxLevels = GameObject.Find("Menu Disk").GetComponent<MenuControl>().maxLevels;
		// Seeding with the level number gives each marker the same rotation and colour on every
		// menu load. The seed is set from the clock again at the end of Start.
		Random.seed = levelNum * 5;
		transform.rotation = Quaternion.Euler(0, 0, Random.Range(0, 360));
		transform.SetParent(GameObject.Find("Menu Disk/Levels").transform);
		name = levelNum.ToString();
		if (levelNum <= PlayerPrefs.GetInt("unlocked")) {
			// This picks a point on a sphere of radius .5 centred at (.5,.5,.5), so each RGB
			// channel is in 0..1. When the channel average is above 2/3, every channel drops by
			// 1/3, which darkens pale colours.
			Vector3 color = Random.onUnitSphere * .5f + Vector3.one / 2;
			if ((color.x + color.y + color.z) / 3 > 2f / 3)
				color -= Vector3.one / 3;
			GetComponent<SpriteRenderer>().color = new Color(color.x, color.y, color.z, 1f);
		}
		// Markers sit on a circle of radius 22 with level 1 at the top. For example, with 40
		// levels, level 11 is at (11-1)*2π/40 = π/2, which gives (22, 0).
		transform.localPosition = new Vector3(
			22 * Mathf.Sin((levelNum - 1) * 2 * Mathf.PI / maxLevels), 
			22 * Mathf.Cos((levelNum - 1) * 2 * Mathf.PI / maxLevels), 
		0);
		Random.seed = Mathf.RoundToInt((1000 * Time.time));
    }

	public void onUp() {
		if (click) {
			if (levelNum > PlayerPrefs.GetInt("unlocked")) GameObject.Find("Menu Disk").GetComponent<AudioSource>().Play();
			else GameObject.Find("Menu Disk").GetComponent<MenuControl>().playLevel(levelNum);
		}
	}

	public void onDown() {
		click = true;
	}

	public void OnBeginDrag(PointerEventData eventData) {
		click = false;
	}

	public void onHover() {
		GetComponent<SpriteRenderer>().color += new Color(.2f, .2f, .2f, 0);
	}

	public void offHover() {
		GetComponent<SpriteRenderer>().color -= new Color(.2f, .2f, .2f, 0);
	}
}
