/*
 * Drops evenly spaced trail and smoke effects along a transform's path by stepping two separate
 * markers toward it each frame, requesting an effect from PatManager.singleTon at every step.
 */
using UnityEngine;

public class Trail : MonoBehaviour
{

    public Transform myTf;
    public Vector3 lastPos;
    public Vector3 lastSmokePos;
    public float trailOffset = .1f;
    public float trailSize = 1;

    public float smokeOffset = .4f;
    public float smokeSize = 2.5f;

    private void Start()
    {
        // Starting both markers here keeps the first frame from filling the gap from the origin.
        lastPos = myTf.position;
        lastSmokePos = myTf.position;
    }

    void Update()
    {
        // Loops so fast movement still gets one effect per trailOffset: moving 0.35 with offset
        // 0.1 places three, leaving 0.05.
        while (Vector3.Distance(lastPos, myTf.position) > trailOffset)
        {
            lastPos = Vector3.MoveTowards(lastPos, myTf.position, trailOffset);
            PatManager.singleTon.CallTrailPat(lastPos, myTf.eulerAngles.y, trailSize);
        }
        while (Vector3.Distance(lastSmokePos, myTf.position) > smokeOffset)
        {
            lastSmokePos = Vector3.MoveTowards(lastSmokePos, myTf.position, smokeOffset);
            PatManager.singleTon.CallTrailSmokePat(lastSmokePos, myTf.eulerAngles.y, smokeSize);
        }
    }
}
