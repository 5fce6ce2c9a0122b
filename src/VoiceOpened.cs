/*
 * Button shown while sound is on: it hides itself when sound is saved as off, and a click swaps to
 * the other button and turns sound off without playing a click.
 */
using UnityEngine;

public class VoiceOpened : MonoBehaviour {

    public GameObject voiceClosed;
    public SoundManager sound;

    void Awake()
    {
        if(!Data.getVoice())
        {
            gameObject.SetActive(false);
        }
    }

    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void onClick()
    {
        gameObject.SetActive(false);
        voiceClosed.SetActive(true);
        sound.setVoice(false);
        Umeng.Analytics.Event("mute");
    }
}
