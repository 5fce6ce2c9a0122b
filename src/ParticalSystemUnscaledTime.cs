using UnityEngine;

/// <summary>
/// Steps the particles on unscaled time so they play while the game is paused, and by default
/// removes the object after 0.5 s.
/// </summary>
public class ParticalSystemUnscaledTime : MonoBehaviour {

    public bool autoDestroy = true;

    // Use this for initialization
    void Awake () {
        if(autoDestroy)
        {
            Destroy(gameObject,0.5f);
        }
    }
	
	void Start () {
	
	}
	
	// Update is called once per frame
    void Update()
    {
        GetComponent<ParticleSystem>().Simulate(Time.unscaledDeltaTime, true, false);
    }
}
