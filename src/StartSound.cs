using UnityEngine;

/// <summary>
/// Plays the start sound once when the object starts.
/// </summary>
public class StartSound : MonoBehaviour {
	public SoundManager sound;
	// Use this for initialization
	void Start () {
		sound.playStart ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
