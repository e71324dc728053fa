using UnityEngine;
using UnityEngine.UI;

public class Splash_fade : MonoBehaviour 
{
	
	public bool fade;				//Specifies whether or not to fade the splash screen in.
    public float waitTime;			//How long the screen will stay black for.
    public float fadeTime;			//How long the screen will take to change from 100% opaque to 0% opaque - and vice versa.

	void Start ()
    {
		//Make the cursor invisible.
		Cursor.visible = false;	
	}
	
	/// <summary>
	/// Times come from Time.time since the game started. For example, with fadeTime 1 and waitTime
	/// 2, alpha goes 1 to 0 over 0–1 s and holds until 3 s. It then rises to 1 by 4 s, and Menu
	/// loads after 4 s.
	/// </summary>
	void Update ()
    {
		//If the screen fades.
		if (fade)
		{
			//If it has elapsed the fade amount of time plus the amount of time the screen stays black (0 opacity) then
			//make the opacity represented by the time elapsed from the end of the wait and also minus the fade variable (since we don't want
			//to make the image go pure white - which it did if you forgot this!).
            if (Time.time >= fadeTime + waitTime)
				GetComponent<Image>().color = new Color (0f, 0f, 0f, (Time.time - fadeTime - waitTime) / fadeTime);
			//If the game hasn't finished fading out then continue to do so.
            else if (Time.time < fadeTime)
				GetComponent<Image>().color = new Color (0f, 0f, 0f, (fadeTime - Time.time) / fadeTime);
		}

		//Fail safes and skips. If the time of the game goes over the value it takes for the whole fade process then
		//load it. _OR_ If the user presses ESC, space, return or enter, or touches the screen, then load it.
        if (Time.time > 2 * fadeTime + waitTime|| Input.GetButton("Cancel") || Input.GetButton("Submit") || Input.touchCount > 0)
		{
			//Display the loading text to show the player the scene is loading.
			GameObject.Find("Canvas/Loading").GetComponent<Text>().enabled = true;
			// This keeps the loading text alive into Menu, where Loading destroys it.
			DontDestroyOnLoad(GameObject.Find("Canvas/Loading"));
			
			//Load the menu.
			Application.LoadLevel("Menu");
	    }		
	}
}
