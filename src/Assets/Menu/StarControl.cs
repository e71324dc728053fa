using UnityEngine;

public class StarControl : MonoBehaviour
{

	public int speed;					//The velocity of the star.
	private bool spawned;				//If the next star has been spawned or not.
	private float time;					//The amount of time elapsed since the star was spawned.
	private float angle;				//The angle to launch the star.
	public float spawnRate;				//After this amount of time it will launch the next star.				
	private GameObject star;			//The game object this script is attached to.

	void Start()
	{
		star = gameObject;
		// For example, Time.time 6 with spawnRate 2 gives "Star 3".
		name = "Star " + Mathf.Round(Time.time/spawnRate);
		
		//By parenting the star it makes the hierarchy a lot easier to read and manage.
		transform.SetParent(GameObject.Find("Stars").transform);
		
		//If the random value (0-1) is larger than 0.5 then spawn in the star on the left side of the screen.
		if (Random.value > 0.5)
		{
			// Random.Range on ints excludes the upper bound, so the +1 makes 30 reachable. The
			// launch is -30..30 degrees, heading right; the force is also scaled by a random 0.9
			// to 1.1.
			angle = Random.Range(-30,30+1);
			// The spawn height is -5..5.
			this.transform.position = new Vector3(-10, Random.value * 10 - 5, 0);
		}
		//Else spawn it in on the right side of the screen.
		else
		{
			angle = Random.Range(150,210+1);
			this.transform.position = new Vector3(10, Random.value * 10 - 5, 0);
		}
		
		//Converting the angle from degrees to radians.
		angle /= Mathf.Rad2Deg;
		
		//Using the velocity and angle given, we add a force of that value to the star.
		this.GetComponent<Rigidbody2D>().AddForce(new Vector2(Mathf.Cos(angle),Mathf.Sin(angle)) * speed * (Random.value / 5 + 0.9f));
		
		//This enables the particle effect of the star. The star prefab hasn't been set to "play on awake"
		//because of weird compatibility issues. If the prefab doesn't have "play on awake" then changes made in the editor
		//to the prefab don't actually update in real time, which is really frustrating and took a while to find. Setting it in
		//code every time we instantiate a star seems to have alleviated the problem - on multiple hardwares.
		this.GetComponent<ParticleSystem>().enableEmission = true;
	}
	
	/// <summary>
	/// Each star clones itself once, which forms a chain. If a star passes 50 units before
	/// spawnRate elapses, the chain stops.
	/// </summary>
	void Update()
	{	
		//If the time elasped since the last star was spawned (the very first star is spawned in the editor) is larger than the value
		//we decided we should spawn the star, and it hasn't already been spawned, then spawn it.
		if(time >= spawnRate && !spawned)
		{
			Instantiate(star);
			// Without this flag, a new star would spawn every frame after spawnRate.
			spawned = true;
		}
		//Else keep adding to the time variable.
		else if (!spawned)
			time += Time.deltaTime;
		
		//If the star strays 50 units from the center of the screen then destroy it - it's gone out of eyesight and 
		//is using up resources and will never come back.
		if(transform.position.magnitude > 50)
			Destroy(this.gameObject);
	}
	
}
