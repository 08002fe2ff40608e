using UnityEngine;

public class Line
{
    public Vector3 Start;
    public Vector3 End;
    // LineDrawer fades ray lines from full by 0.02 a frame and drops them at 0.
    public float Opacity = 1;
}
