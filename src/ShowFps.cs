using UnityEngine.UI;
using UnityEngine;


/// <summary>
/// Shows the average frame rate over roughly one-second windows. Real time is used, so the readout
/// keeps updating while timeScale is 0.
/// </summary>
public class ShowFps : MonoBehaviour
{
    public Text FPSText;
    private float lastInterval;     // Last interval end time
    private int frames;             // Frames over current interval
    private float updateInterval = 1;	// The interval (in seconds) at which to output

    // Start is called just before any of the Update methods is called the first time.
    void Start()
    {
        lastInterval = Time.realtimeSinceStartup;
        frames = 0;
    }
    // Update is called every frame, if the MonoBehaviour is enabled.
    void Update()
    {
        ++frames; float timeNow = Time.realtimeSinceStartup;
        if (timeNow > lastInterval + updateInterval)
        {
            // For example, 58 frames over 1.02 seconds displays "FPS: 57".
            float fps = frames / (timeNow - lastInterval); FPSText.text = "FPS: " + fps.ToString("f0");
            frames = 0; lastInterval = timeNow;
        }
    } // Update
} // ShowFps
