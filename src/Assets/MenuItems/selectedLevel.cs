using UnityEngine;

//This script contains only one variable, called selected. It is used to store the current level selected by the player on the menu.
//It never gets changed by any scripts but the level select one.
public class selectedLevel : MonoBehaviour 
{
	/// <summary>
	/// This is set only from script, and it survives scene loads.
	/// </summary>
	[HideInInspector]
	public int selected;

	void Awake()
	{
		//Make sure it's persistant through scenes.
		DontDestroyOnLoad(this.gameObject);
	}
}
