/*
 * Spins a space station and docks the player. Entering its trigger after a launch, while the
 * player is neither dead nor won, saves the ship's velocity in local space on PlayerControl,
 * freezes its physics and flags both sides as docked. FixedUpdate then eases the ship from its
 * entry point to the station centre. Docking ends when PlayerControl clears its own docked flag.
 */
using UnityEngine;

public class StationControl : MonoBehaviour
{	
	private GameObject player;
	private Vector3 entrance = Vector3.zero;
	/// <summary>
	/// outsideStation blocks a second dock until the player has left the trigger.
	/// </summary>
	private bool outsideStation = true;
	public bool docked;
	private float time;
	private AudioSource secondAudio;

	void Start() {
		transform.SetParent(GameObject.Find("Planets").transform);
		player = GameObject.Find("Player");
		// The station needs at least two AudioSources. The second plays on docking, and the first
		// plays on clicks before launch.
		secondAudio = GetComponents<AudioSource>()[1];
		transform.Rotate(0f, 0f, Random.Range(0, 360));
	}
	
	void FixedUpdate() {
		Vector3 spin = 50f * Time.unscaledDeltaTime * Vector3.forward;
		transform.Rotate(spin);

		if (!player.GetComponent<PlayerControl>().docked) docked = false;

		if (docked) {
			if (time < 1) time += Time.deltaTime;

			// This is smootherstep, 6t^5-15t^4+10t^3. For example, t = 0.5 gives 0.125*(−6+10) =
			// 0.5, and past that point the ship also spins with the station.
			float newTime = time * time * time * (time * (6f * time - 15f) + 10f);

			player.transform.position = Vector3.Lerp(entrance, transform.position, newTime);
			if (newTime > .5f) player.transform.Rotate(spin);
		}
	}

	public void onClick() {
		if (docked) GameObject.Find("Player").GetComponent<PlayerControl>().onLaunch();
		else if(!player.GetComponent<PlayerControl>().launched) GetComponent<AudioSource>().Play();
		else player.GetComponent<PlayerControl>().onClick();
	}

    void OnTriggerExit2D(Collider2D other) {
		if (other.tag == "Player") outsideStation = true;
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		if (outsideStation && other.tag == "Player" && !player.GetComponent<PlayerControl>().dead &&
			player.GetComponent<PlayerControl>().launched && !player.GetComponent<PlayerControl>().won) {
			time = 0;
			outsideStation = false;
			docked = true;
			player.GetComponent<PlayerControl>().docked = true;
			if (player.GetComponent<Rigidbody2D>().velocity.magnitude != 0)
				player.GetComponent<PlayerControl>().lastVel = 
					player.transform.InverseTransformVector(player.GetComponent<Rigidbody2D>().velocity);
			entrance = player.transform.position;
			secondAudio.Play();
			player.GetComponent<Rigidbody2D>().isKinematic = true;
		}
	}
}
