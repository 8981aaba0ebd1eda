/*
 * Keeps a music object alive across scene loads: the first instance plays and marks itself
 * DontDestroyOnLoad, and later copies are destroyed. The music pauses when scene 0 loads and
 * resumes on any other scene.
 */
using UnityEngine;

public class LevelMusic : MonoBehaviour {
	private static bool AudioBegin = false;
	private static LevelMusic _instance;
	
	void OnLevelWasLoaded( int level ){
		if (Application.loadedLevel == 0) {
			gameObject.GetComponent<AudioSource>().Pause();
			AudioBegin = false;
		}
		else
			gameObject.GetComponent<AudioSource>().UnPause();
	}

	void Awake () 
	{
		if (!_instance )
			_instance = this;
		else 
		{
			Destroy( this.gameObject );
		}
		
		if( !AudioBegin ) 
		{    
			gameObject.GetComponent<AudioSource>().Play();
			DontDestroyOnLoad( gameObject );
			AudioBegin = true;
		}
	}
}
