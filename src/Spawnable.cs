/*
 * Holds the spawn settings for one object type and turns its edge flags into a list of allowed
 * edges. A random edge is drawn from that list, and a static helper picks a random point on that
 * edge of the camera view. Init must run after the flags are set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Spawnable
{
    public GameObject[] prefab;
    public int spawnProbability;
    public bool spawnsFromTop;
    public bool spawnsFromBottom;
    public bool spawnsFromSides;
    public bool goesStraight;
    public bool isPlaneRocket;
    public bool isCloud;
    public float zPos;
    public float sourceMod;
    public float targetMod;

    public enum Edge
    {
        top,
        right,
        bottom,
        left
    }

    List<Edge> possibleEdges;

    /// <summary>
    /// The flags are still false here, so the list stays empty until Init runs again.
    /// </summary>
    public Spawnable()
    {
        Init();
    }

    public void Init()
    {
        possibleEdges = new List<Edge>();
        if (spawnsFromTop)
        {
            possibleEdges.Add(Edge.top);
        }

        if (spawnsFromBottom)
        {
            possibleEdges.Add(Edge.bottom);
        }

        if (spawnsFromSides)
        {
            // Sides add two entries, so with top and sides each edge gets a one-in-three chance.
            possibleEdges.Add(Edge.left);
            possibleEdges.Add(Edge.right);
        }
    }

    public Edge GetRandom()
    {
        // If the list is empty, Range returns 0 and the index throws.
        return possibleEdges[UnityEngine.Random.Range(0, possibleEdges.Count)];
    }

    public static Vector3 GetRandomOnEdge(Edge edge)
    {
        switch (edge)
        {
            case Edge.top:
                // Each case lerps from the edge's far corner to a camera corner by a random
                // fraction in [0, 1].
                return Vector3.Lerp(new Vector3(CameraController.BottomLeft.x, CameraController.TopRight.y, CameraController.TopRight.z), CameraController.TopRight, UnityEngine.Random.value);

            case Edge.right:
                return Vector3.Lerp(new Vector3(CameraController.TopRight.x, CameraController.BottomLeft.y, CameraController.TopRight.z), CameraController.TopRight, UnityEngine.Random.value);

            case Edge.bottom:
                return Vector3.Lerp(new Vector3(CameraController.TopRight.x, CameraController.BottomLeft.y, CameraController.BottomLeft.z), CameraController.BottomLeft, UnityEngine.Random.value);

            case Edge.left:
                return Vector3.Lerp(new Vector3(CameraController.BottomLeft.x, CameraController.TopRight.y, CameraController.BottomLeft.z), CameraController.BottomLeft, UnityEngine.Random.value);
        }

        return Vector3.zero;
    }
}
