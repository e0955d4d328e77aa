/*
 * Draws a rope through a set of node transforms with a LineRenderer, and shows or hides those
 * nodes on menu events. Anchor ropes appear on the main menu and hide on the sub menu, while other
 * ropes do the opposite.
 */
using UnityEngine;

public class RenderLine : MonoBehaviour
{
    #region TypeProperty

    public LineRenderer ropeRenderer;
    public int noOfRopePoints;
    public Material ropeMaterial;
    public Transform[] ropeNodes;
    public float nudgeAmount;
    public float nudgeSpeed;
    #endregion

    #region member
    bool renderLine;
    public bool isAnchor;
    #endregion

    void Awake()
    {
        if (!isAnchor)
        {
            NewGUI.e_MainMenu += RopeDisabled;
            NewGUI.e_SubMenu += RopeEnabled;
        }
        else
        {
            NewGUI.e_MainMenu += RopeEnabled;
            NewGUI.e_SubMenu += RopeDisabled;
        }

    }

    void Start()
    {
        // Replaces any renderer assigned in the inspector with this object's own LineRenderer.
        ropeRenderer = gameObject.GetComponent<LineRenderer>();
        ropeRenderer.material = ropeMaterial;
    }

    void RopeEnabled()
    {
        for (int i = 0; i < ropeNodes.Length; i++)
        {
            ropeNodes[i].gameObject.SetActive(true);
        }
        // Update draws the rope only while this flag is set.
        renderLine = true;
    }

    void RopeDisabled()
    {
        for (int i = 0; i < ropeNodes.Length; i++)
        {
            ropeNodes[i].gameObject.SetActive(false);
        }
        renderLine = false;
    }

    void Update()
    {
        if (renderLine)
            RenderRope();
    }

    void RenderRope()
    {
        if (ropeRenderer.enabled)
        {
            // The first noOfRopePoints nodes are read, so ropeNodes needs at least that many
            // entries; each point is placed 1 unit further along z than its node.
            for (int i = 0; i < noOfRopePoints; i++)
            {
                ropeRenderer.SetVertexCount(noOfRopePoints);
                ropeRenderer.SetPosition(i, new Vector3(ropeNodes[i].transform.position.x, ropeNodes[i].transform.position.y, ropeNodes[i].transform.position.z + 1));
            }
        }
    }
}
