/*
 * Shows a frame-rate readout averaged over updateInterval seconds of unscaled time. The text is
 * red below 10, yellow below 30 and green otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPS : MonoBehaviour
{
    public float updateInterval = 0.5f;
    public Text TextField;

    private float accum = 0;
    private int frames = 0;
    private float timeleft;

    void Start()
    {
        timeleft = updateInterval;
    }

    void Update()
    {
        timeleft -= Time.unscaledDeltaTime;
        // Each frame adds its rate scaled by Time.timeScale. At timeScale 1 with 0.02 s frames,
        // each frame adds 50; at timeScale 0 the readout is 0.
        accum += Time.timeScale / Time.unscaledDeltaTime;
        ++frames;

        if (timeleft <= 0.0)
        {
            var fps = (int)(accum / frames);
            TextField.text = string.Format("FPS {0}", fps);
            if (fps < 10)
                TextField.color = Color.red;
            else
                if (fps < 30)
                TextField.color = Color.yellow;
            else
                TextField.color = Color.green;

            timeleft = updateInterval;
            accum = 0;
            frames = 0;
        }
    }
}
