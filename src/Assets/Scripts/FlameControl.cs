/*
 * Fades the flame sprite from opaque to clear over burnOut seconds while it is shown, then hides
 * it. The timer resets while the sprite is hidden, and the player's death hides it at once.
 */
using UnityEngine;

public class FlameControl : MonoBehaviour
{
	public float burnOut;
	private float time;
	private Color opaque = new Color(1, 1, 1, 1);
	private Color invis = new Color(1, 1, 1, 0);

	void Update() {
		if (GetComponent<SpriteRenderer>().enabled) {
			time += Time.deltaTime;
			GetComponent<SpriteRenderer>().color = Color.Lerp(opaque, invis, time / burnOut);
		} else time = 0;

		if (time >= burnOut || GameObject.Find("Player").GetComponent<PlayerControl>().dead) {
			GetComponent<SpriteRenderer>().enabled = false;
		}
	}
}
