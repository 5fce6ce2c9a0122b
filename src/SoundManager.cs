/*
 * Plays the game's sound effects as one-shot clips on two AudioSources added to this object, and
 * plays nothing while the voice setting is off. Clips load from Resources in Awake, and the
 * setting is read from and saved through Data, so other scripts should call these methods only
 * after Awake has run.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    AudioSource audioSource;

    /// <summary>
    /// Only the purchase sounds use this second source, so pause and resume, which act on the first
    /// source alone, leave them untouched.
    /// </summary>
    AudioSource audioSource2;
    AudioClip start;
    AudioClip btnClick;
    AudioClip fail;
    AudioClip success;
    AudioClip fly;

    AudioClip countdown;

    AudioClip buysuccess;

    AudioClip buyfail;

    bool playVoice;

    void Awake( ) {
        audioSource = gameObject.AddComponent< AudioSource>( );
        audioSource2 = gameObject.AddComponent< AudioSource>( );

        // Resources.Load returns null for a missing path, and the as cast gives null for an asset
        // that is not an AudioClip.
        start = Resources.Load( "Musics/start" ) as AudioClip;
        btnClick = Resources.Load( "Musics/button" ) as AudioClip;
        fail = Resources.Load( "Musics/fail" ) as AudioClip;
        success = Resources.Load( "Musics/success" ) as AudioClip;
        fly = Resources.Load( "Musics/fly" ) as AudioClip;

        countdown = Resources.Load( "Musics/countdown" ) as AudioClip;

        buysuccess = Resources.Load( "Musics/buys" ) as AudioClip;

        buyfail = Resources.Load( "Musics/buyf" ) as AudioClip;

        // This flag is cached here, and every play method checks it before playing.
        playVoice = Data.getVoice( );
    }

    public void pause() {

        audioSource.Pause( );
    }
    
    public void resume() {
        audioSource.UnPause( );
    }

    public void playCountDown() {
        if ( playVoice ) {
            audioSource.PlayOneShot( countdown );
        }
    }
    public void playStart( ) {
        if ( playVoice ) {
            audioSource.PlayOneShot( start );
        }
    }

    public void playClick() {
        if ( playVoice ) {
            audioSource.PlayOneShot( btnClick );
        }
    }

    public void playFail() {
        if ( playVoice ) {
            audioSource.PlayOneShot( fail );
        }
    }

    public void playSuccess() {
        if ( playVoice ) {
            audioSource.PlayOneShot( success );
        }
    }

    public void playFly() {
        if ( playVoice ) {
            audioSource.PlayOneShot( fly );
        }
    }

    public void playBuySuccess( ) {
        if ( playVoice ) {
            audioSource2.PlayOneShot( buysuccess );
        }
    }

    public void playBuyFail( ) {
        if ( playVoice ) {
            audioSource2.PlayOneShot( buyfail );
        }
    }



    /// <summary>
    /// Saves the choice and updates the cached flag, so later play calls follow it at once; sounds
    /// already playing are not stopped.
    /// </summary>
    public void setVoice( bool play ) {
        Data.saveVoice( play );
        playVoice = play;
    }
}
