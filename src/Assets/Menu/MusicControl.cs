using UnityEngine;
using UnityEngine.UI;

public class MusicControl : MonoBehaviour
{  

	/// <summary>
	/// Seconds of fade-in so far. It is never reset, so the fade runs once per object, and it only
	/// advances while the setting is 0 (playing).
	/// </summary>
	private float time;
	
	void Start ()
	{		
		//This makes the object persistant between scenes
		DontDestroyOnLoad(this.gameObject);
		
		//This ensures, when the scene is reloaded, that the setting is the same as it was previously: 0 - Playing, 1 - Paused.
		if (PlayerPrefs.GetInt("music") == 1)
			this.GetComponent<AudioSource>().Pause();
		
		//if music is off the change the color of the button to match the setting.
		if (PlayerPrefs.GetInt("music") == 1 && GameObject.Find("Canvas/Music") != null)
			GameObject.Find("Canvas/Music").GetComponent<Image>().color = new Color(1f,1f,1f,0.5f);
		
	}

	void Update ()
	{	
		//If the player presses m and the music is off; play the music.
		if (Input.GetKeyDown("m") && PlayerPrefs.GetInt("music") == 1)
		{
			playMusic();
		}
		
		//If the player presses m and the music is on; pause the music.
		else if (Input.GetKeyDown("m") && PlayerPrefs.GetInt("music") == 0)
		{
			pauseMusic();
		}
		
		//As a fail safe if the music is off, but the button is not transparent.
		else if (GameObject.Find("Canvas/Music") != null && GameObject.Find("Canvas/Music").GetComponent<Image>().color != new Color(1f, 1f, 1f, 0.5f) && PlayerPrefs.GetInt("music") == 1)
		{
			GameObject.Find("Canvas/Music").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
		}
		
		//this is the fade/lerp to fade the music in over 5 seconds.
		if (time <= 5 && PlayerPrefs.GetInt("music") == 0)
		{
			time += Time.deltaTime;
			// At 2.5 s the volume is 2.5 / 5 = 0.5.
			this.GetComponent<AudioSource>().volume = time / 5;
		}
		
	}
	
	//This function will play the music and save the new setting.
	void playMusic()
	{
		// This acts on the object named "Music(Clone)", not on this component. If that object is
		// absent, Find returns null and this line throws.
		GameObject.Find("Music(Clone)").GetComponent<AudioSource>().Play();
		PlayerPrefs.SetInt("music", 0);
		
		if (GameObject.Find("Canvas/Music") != null)
			GameObject.Find("Canvas/Music").GetComponent<Image>().color = new Color(1f,1f,1f,1f);
	}
	
	//This function will pause the music and save the new setting.
	void pauseMusic()
	{
		GameObject.Find("Music(Clone)").GetComponent<AudioSource>().Pause();
		PlayerPrefs.SetInt("music", 1);
		
		if (GameObject.Find("Canvas/Music") != null)
			GameObject.Find("Canvas/Music").GetComponent<Image>().color = new Color(1f,1f,1f,0.5f);
	}
	
	//This function is called by the Music button and will either turn the music off or on.
	public void buttonToggle()
	{
		//If the music is on then turn it off.
		if (PlayerPrefs.GetInt("music") == 0)
			pauseMusic();
		//If the music is already off then turn it on.
		else
			playMusic();
	}
	
	//This function is called by the on mouse enter event. It just changes the color of the button.
	public void musicHover()
	{
		// The hover and exit handlers must come in pairs; otherwise the RGB drifts by 0.2 each
		// time. Alpha is left alone, so the paused transparency stays.
		Image b = GameObject.Find("Canvas/Music").GetComponent<Image>();
		b.color -= new Color(0.2f,0.2f,0.2f,0f);
	}
	
	//This function is called by the on mouse exit event. It just changes the color of the button.
	public void offMusic()
	{
		Image b = GameObject.Find("Canvas/Music").GetComponent<Image>();
		b.color += new Color(0.2f,0.2f,0.2f,0f);
	}
}
