/*
 * Holds an active flag and links to other points; Scenes.Cave connects three of them.
 */
using UnityEngine;

public class Point : MonoBehaviour
{
    public bool IsActive;
    public Point[] Connected;
}
