/*
 * Once at start, enlarges the orthographic size so the visible width (2 × size × aspect) is at
 * least 10.8 units.
 */
using UnityEngine;

public class CameraSizeControl : MonoBehaviour {
	private float devWidth = 10.8f;
	// Use this for initialization
	void Start () {
		float devHeight = Screen.height;

		Camera cameraSelf = GetComponent<Camera>();
		float cameraSize = cameraSelf.orthographicSize;		
		
		float screenRatio = Screen.width * 1.0f / Screen.height;
       	float currentWidth = cameraSize * 2 * screenRatio;

		if(currentWidth < devWidth){
			// Example: aspect 0.5625 with size 5 gives width 5.625, so the size becomes 10.8 /
			// 1.125 = 9.6.
			cameraSize = devWidth / (2 * screenRatio);
			Debug.Log("new orthographicSize = " + cameraSize);
			cameraSelf.orthographicSize = cameraSize;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}	
}
