/*
 * Plays a legacy Animation clip from a coroutine, and can step it by real time so it keeps moving
 * while Time.timeScale is 0, which GameController.Pause sets. In that mode the loop sets the clip
 * time each frame from elapsed realtimeSinceStartup, handles Loop and PingPong wrapping itself,
 * and then calls onComplete. Otherwise it calls the normal Play and ends at once.
 */
using UnityEngine;
using System.Collections;

//利用协程，自己绘制播放动画的功能
public static class AnimationExt
{
    /// <summary>
    /// Must be run through StartCoroutine; calling it alone only creates the iterator and plays
    /// nothing.
    /// </summary>
    public static IEnumerator Play(this Animation animation, string clipName, bool ignoreTimeScale, System.Action onComplete = null)
    {
        if (ignoreTimeScale == true)
        {
            AnimationState _currState = animation[clipName];
            bool isPlaying = true;
            float _progressTime = 0F;
            float _timeAtLastFrame = 0F;
            float _timeAtCurrentFrame = 0F;
            bool _inReversePlaying = false;
            float _deltaTime = 0f;

            animation.Play(clipName);
            _timeAtLastFrame = Time.realtimeSinceStartup;

            while (isPlaying)
            {
                _timeAtCurrentFrame = Time.realtimeSinceStartup;
                // Real-time delta between frames; scaled Time.deltaTime would be 0 while the game
                // is paused.
                _deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
                _timeAtLastFrame = _timeAtCurrentFrame;

                _progressTime += _deltaTime;
                // Example: with a clip length of 2 s and progress of 0.5 s, normalizedTime is 0.25
                // going forward, or 0.75 while running backwards in ping-pong.
                _currState.normalizedTime = _inReversePlaying ? (1 - _progressTime / _currState.length) : (_progressTime / _currState.length);
                // Sample applies the manually set time to the object right away.
                animation.Sample();
                if (_progressTime >= _currState.length)
                {
                    if (_currState.wrapMode != WrapMode.Loop)
                    {
                        switch (_currState.wrapMode)
                        {
                            case WrapMode.Default:
                                Debug.LogWarning("A Default Anim Finished. Animation should be played with wrap mode specified.");
                                isPlaying = false;
                                break;
                            case WrapMode.Once:
                                isPlaying = false;
                                break;
                            case WrapMode.PingPong:
                                // Restarting progress while flipping direction makes the next pass
                                // run from the end back to the start.
                                _progressTime = 0.0f;
                                _inReversePlaying = !_inReversePlaying;
                                break;
                        }
                    }
                    else
                    {
                        _progressTime = 0.0f;
                    }



                }
                yield return new WaitForEndOfFrame();
            }

            // we have 1 empty frame here because WaitForSeconds(0.0) would never return to coroutine if Time.timeScale = 0
            yield return null; // at least 1 empty frame

            if (onComplete != null)
            {
                onComplete();
            }
        }
        else
        {
            if (onComplete != null)
            {
                Debug.LogWarning("onComplete will not be called when you set \"ignoreTimeScale\" to true. Use Unity's animation handler instead!)");
            }

            animation.Play(clipName);
        }
    }
}
