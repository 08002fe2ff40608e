/*
 * Holds lines queued by other scripts and draws them with immediate-mode GL after the camera
 * renders. Ray lines lose 0.02 alpha per render and are removed in Update once at or below zero,
 * so each lasts about 50 rendered frames.
 */
using System.Collections.Generic;
using UnityEngine;

public class LineDrawer : MonoBehaviour
{
    public Material mat;
    public List<Line> Lines = new List<Line>();
    public List<Line> RayLines = new List<Line>();
    public List<Line> ToRemove = new List<Line>();

    // Update is called once per frame
    void Update()
    {
        foreach(Line line in RayLines)
        {
            if(line.Opacity <= 0)
            {
                ToRemove.Add(line);
            }
        }

        // Removal is a second pass because removing from RayLines while iterating it would throw.
        foreach(Line line in ToRemove)
        {
            RayLines.Remove(line);
        }

        ToRemove.Clear();
    }

    /// <summary>
    /// Runs only with this component on a camera; OtherSenseWave looks it up on the main camera.
    /// </summary>
    void OnPostRender()
    {
        foreach(Line line in RayLines)
        {
            DrawLine(line.Start, line.End, new Color(1, 1, 1, line.Opacity));
            line.Opacity -= 0.02f;
        }

        // Outline lines are queued again every frame, so each is drawn once and cleared.
        foreach(Line line in Lines)
        {
            DrawLine(line.Start, line.End, Color.white);
        }

        Lines.Clear();
    }

    //For drawing temporary lines.
    void DrawLine(Vector3 start, Vector3 end, Color color)
    {
        // The material pass must be set before GL.Begin so the line uses its shader.
        mat.SetPass(0);
        GL.Begin(GL.LINES);
        GL.Color(color);
        GL.Vertex3(start.x, start.y, start.z);
        GL.Vertex3(end.x, end.y, end.z);
        GL.End();
    }
}
