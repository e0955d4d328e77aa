/*
 * Serializable record pairing a string id with a prefab and the parent transform it belongs under;
 * it carries no behaviour of its own.
 */
using UnityEngine;
using System;

namespace SIS
{
/// <summary>
/// Container. Stores a prefab and specifies a parent. Useful when lots of different types of objects should be instantiated at the same level, like
/// enemies and pickups.
/// </summary>
[Serializable]
public class Container
{
    public string id;
    public GameObject prefab;
    public Transform parent;
}
}
