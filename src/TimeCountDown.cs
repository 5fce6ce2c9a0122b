/*
 * Shows the time left in timed mode as mm:ss:ff, driven by a Timer's progress callback. It tells
 * the Controller once to show the last-ten-seconds countdown, and to end the game when timing
 * completes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeCountDown : MonoBehaviour {
    public Controller controller;

    private Timer timer;

    private Text time;

    private bool countDownSended = false;

	void Start () {
        timer = Timer.createTimer("Timer");
        time = GetComponent<Text>();
        setTime(Constants.Value.TIME_LIMIT);
    }
	
	// Update is called once per frame
	void Update () {
	
	}


    public void begin()
    {
        timer.startTiming(Constants.Value.TIME_LIMIT,complete,onProgress, true, false, true);
    }

    private void complete()
    {
        controller.timesUp();
    }

    private void onProgress(float p)
    {
        // p is the fraction elapsed; TIME_LIMIT 60 and p 0.9 leave 6 s, which also triggers the
        // countdown.
        float s = Constants.Value.TIME_LIMIT * (1-p);
        setTime(s);
        if(!countDownSended && s <= 10)
        {
            controller.showCountDown();
            countDownSended = true;
        }
    }

    public void pause()
    {
        if(timer != null)
        {
            timer.pauseTimer();
        }
    }

    public void resume()
    {
        if(timer != null)
        {
            timer.connitueTimer();
        }
    }

    private void setTime(float seconds)
    {
        // Adding the seconds to a fixed date and formatting minutes, seconds and hundredths turns
        // 75.5 s into 01:15:50.
        System.DateTime dateTime = new System.DateTime(1970,1,1);
        dateTime = dateTime.AddMilliseconds(seconds*1000);

        time.text = dateTime.ToString("mm:ss:ff");
    }
}
