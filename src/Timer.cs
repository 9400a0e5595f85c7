/*
 * Measures real seconds since construction or the last Reset, unaffected by Time.timeScale.
 */
using UnityEngine;

public class Timer {
    float InitTimerValue;

    public Timer() {
        Reset();
    }

    public void Reset() {
        InitTimerValue = Time.realtimeSinceStartup;
    }

    public float GetSeconds() {
        return Time.realtimeSinceStartup - InitTimerValue;
    }
}
