/*
 * Counts seconds toward a set duration each frame once startTiming is called. Each frame it
 * reports elapsed divided by duration to onProgress, and it calls onComplete when the end is
 * reached. After that it starts again from zero if repeat is set; otherwise it stops and, if
 * asked, destroys its own GameObject. createTimer gives each timer a new GameObject of its own.
 */
using UnityEngine;

/// <summary>
/// Counts time on its own GameObject and reports progress from 0 to 1 each frame; TimeCountDown
/// drives the timed-mode clock with it. Paused time does not count.
/// </summary>
public class Timer : MonoBehaviour {

    private float duration;
    private float elapsed;
    private CompleteEvent onComplete;
    private UpdateEvent onProgress;
    private bool ignoreTimeScale;
    private bool repeat;
    private bool destroyWhenDone;
    private bool running = false;
    private bool paused = false;

    public static Timer createTimer(string name)
    {
        GameObject obj = new GameObject(name);
        return obj.AddComponent<Timer>();
    }

    public void startTiming(float seconds, CompleteEvent onComplete, UpdateEvent onProgress, bool ignoreTimeScale, bool repeat, bool destroyWhenDone)
    {
        duration = seconds;
        this.onComplete = onComplete;
        this.onProgress = onProgress;
        this.ignoreTimeScale = ignoreTimeScale;
        this.repeat = repeat;
        this.destroyWhenDone = destroyWhenDone;
        elapsed = 0;
        paused = false;
        running = true;
    }

    public void pauseTimer()
    {
        paused = true;
    }

    public void connitueTimer()
    {
        paused = false;
    }

    void Update()
    {
        if (!running || paused)
        {
            return;
        }

        // Clamped to duration so progress never passes 1: with duration 2, elapsed 1.95 and a
        // frame of 0.1, elapsed becomes 2, progress is 1, and the end is reached that same frame.
        elapsed = Mathf.Min(elapsed + (ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime), duration);
        if (onProgress != null)
        {
            onProgress(elapsed / duration);
        }

        if (elapsed >= duration)
        {
            if (onComplete != null)
            {
                onComplete();
            }

            if (repeat)
            {
                elapsed = 0;
            }
            else
            {
                running = false;
                if (destroyWhenDone)
                {
                    Destroy(gameObject);
                }
            }
        }
    }
}
