/*
 * Shows the welcome scene for three seconds, then loads Scene01.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Welcome : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Invoke finds loadHome by its name, so renaming that method breaks the delayed load.
        Invoke("loadHome", 3);
	}

    private void loadHome( ) {
        SceneManager.LoadScene( "Scene01" );
    }
}
