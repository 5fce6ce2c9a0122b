/*
 * Button shown while sound is off: it hides itself when sound is saved as on, and a click swaps to
 * the other button, turns sound on and plays a click that can now be heard.
 */
using UnityEngine;

public class VoiceClosed : MonoBehaviour {

    public GameObject voiceOpened;
    public SoundManager sound;

    void Awake()
    {
        if(Data.getVoice())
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
        voiceOpened.SetActive(true);
        sound.setVoice(true);
        sound.playClick();
        Umeng.Analytics.Event("unmute");
    }
}
