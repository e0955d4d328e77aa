/*
 * Holds two settings, an outline scale limited to 0 to 1 and a normal offset, on an object that
 * must have a MeshFilter.
 */
using UnityEngine;
using System;

#region TypeMono
[RequireComponent (typeof (MeshFilter))]
public class OutlineGenerator : MonoBehaviour 
{
    [Range(0f,1f)]
    public float outlineScale;

    public float normalOffset;
    public void ApplyOutline()
    {

    }
}
#endregion
