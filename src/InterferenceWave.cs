/*
 * Moves a wave object downward from +height to -height at a set speed, then waits a fixed or
 * random interval and starts again from the top, giving a repeating effect. Start registers the
 * component in States.interWave, and OnZoomChanged, when called after a zoom change, rescales the
 * wave and its speed.
 */
using UnityEngine;

public class InterferenceWave : MonoBehaviour {
    /// <summary>
    /// Визуальный эффект помех
    /// </summary>
    public GameObject wave;
    public float speed = 1;
    public float height = 200;
    public float appearIntervalMin = 1f;
    public float appearIntervalMax = 2f;
    public bool fixedInterval = false;
    public float fixedIntervalValue = 1f;
    public bool autoscale;
    public bool autoscaleSpeed;

    private float curY;
    private Vector3 scaleVec;
    private bool end;
    private float curspd;
    private Vector3 curPos;
    private float timer;

	// Use this for initialization
	void Start ()
    {
        curspd = speed;
        States.interWave = this;
        curPos.Set(0, height, 10);
        curY = height;
        wave.transform.localPosition = curPos;
	}

    public void OnZoomChanged()
    {
        if (autoscale)
        {
            // The x scale stays at 150 while the y scale follows zoom / 20; for example, zoom 40
            // gives a y scale of 2.
            scaleVec.Set(150,States.currentZoom / 20, 1);
            wave.transform.localScale = scaleVec;
        }
        if (autoscaleSpeed)
        {
            // Speed scales with zoom the same way: zoom 40 with speed 1 gives 2 units per second.
            // The value is only refreshed when OnZoomChanged is called.
            curspd = States.currentZoom / 20 * speed;
        }
        
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (!end)
        {
            curY -= curspd * Time.deltaTime;
            curPos.Set(0, curY, 10);
            // Start sets localPosition, but every Update after it sets the world position.
            wave.transform.position = curPos;
            if (curY <= -height)
            {
                end = true;
                if (fixedInterval)
                    timer = fixedIntervalValue;
                else
                    timer = Random.Range(appearIntervalMin, appearIntervalMax);
            }
            
        }
        else
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                end = false;
                // The wave is moved to the top on the next frame, when the moving branch runs
                // again.
                curY = height;
            }

        }
        
	}
}
