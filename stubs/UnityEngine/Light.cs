// Stands in for the engine's Light: holds its colour and intensity.
namespace UnityEngine
{
    public sealed class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1;
    }
}
