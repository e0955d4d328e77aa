// Stands in for the image effects and the scratch-card script that scenes carry: components that
// hold their settings (Amplify Color's blend and textures; the edge-detection and scratch-card
// components have no settings the code reaches).
using UnityEngine;

public class AmplifyColorEffect : MonoBehaviour
{
	public float BlendAmount;
	public Texture LutTexture;
	public Texture LutBlendTexture;
	public Texture MaskTexture;
}

public class ScratchIt : MonoBehaviour { }

namespace UnitySampleAssets.ImageEffects
{
	public class EdgeDetectEffect : MonoBehaviour { }
}
