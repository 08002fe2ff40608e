/*
 * Registers its serialized points with the shared PlayerVisionV2 instance on start, then each
 * frame queues a line segment onto the main camera's LineDrawer for every connected pair of points
 * that are both active.
 */
using UnityEngine.UI;
using UnityEngine;

public class VisionObject : MonoBehaviour
{
    [SerializeField]
    Point[] Points;

    public Material mat;

	// Use this for initialization
    void Start()
    {
        foreach(Point p in Points)
        {
            PlayerVisionV2.Instance.AddPoint(p);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Both ends must be active. A connection listed on both points yields two identical lines,
        // one from each side.
        foreach(Point p in Points)
        {
            if(p.IsActive)
            {
                foreach(Point conPoint in p.Connected)
                {
                    if(conPoint.IsActive)
                    {
                        Line l = new Line();
                        // Endpoints are world-space transform positions read in the current frame.
                        l.Start = p.transform.position;
                        l.End = conPoint.transform.position;
                        Camera.main.GetComponent<LineDrawer>().Lines.Add(l);
                    }
                }
            }
        }
    }

    private void DrawLine(Vector3 start, Vector3 end, Color color, float duration = .2f)
    {
        Debug.LogError("Drawing Line");
        GL.PushMatrix();
        GL.LoadOrtho();
        GL.Begin(GL.LINES);
        mat.SetPass(0);
        GL.Color(Color.white);
        GL.Vertex(start);
        GL.Vertex(end);
        GL.End();
        GL.PopMatrix();
    }
}
