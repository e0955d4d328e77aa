/*
 * Camera transform and zoom per orientation for one submenu, plus its raycaster.
 */
using UnityEngine;
using UnityEngine.UI;

//for submenu cameras
[System.Serializable]
public class SubMenu
{
    public Transform trans, portraitTrans;
    public float zoom, portraitZoom;
    public GraphicRaycaster subMenuRaycaster;
}
