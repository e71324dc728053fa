using UnityEngine;
using UnityEngine.UI;

public class Loading : MonoBehaviour 
{
	
	/// <summary>
	/// This is rebuilt every frame and cycles through 0 to 3 dots once per second. For example,
	/// Time.time 6.3 gives 6 % 4 = 2, so the text is "Loading..".
	/// </summary>
	private string dots = string.Empty;
	
	void Update () 
	{

		//If this object is active then make the "Loading." lag with a "time passage" feel.
		if (this.GetComponent<Text>().enabled)
		{
			//Make the dots empty.
			dots = string.Empty;

			//For the whole seconds passed since the start of the scene modulo 4, because we only want
			//to concatenate up to 3 times, add a dot to the string. This should make an animation of dots.
			for (int i = 0; i < Mathf.FloorToInt(Time.time) % 4; i++)
				dots += ".";
			
			//Apply the new string to the text component.
			this.GetComponent<Text>().text = "Loading" + dots;
		}
	}
	
	void OnLevelWasLoaded(int level)
	{
		//Display the debug statement and destroy the loading text as on the level screen there's no point.
		Debug.Log("Loaded:  " + Application.loadedLevel);
		// This object was kept across the load by Splash_fade, so it is removed once the next
		// scene arrives.
		Destroy(this.gameObject);
	}
}
