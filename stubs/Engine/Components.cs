// Stand-in for the Unity engine: Camera, LineRenderer, ParticleSystem, CanvasGroup (no drawing: state only).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
    }

    public class LineRenderer : Component { }

    // The selectables under a group that is not interactable take no input.
    public class CanvasGroup : Component
    {
        public bool interactable { get; set; } = true;
    }

    public class ParticleSystem : Component
    {
        public class MainModule
        {
            public bool loop = true;
            public float duration = 5f;
            public float startDelayMultiplier;
            public float startLifetimeMultiplier = 5f;
        }

        public class EmissionModule
        {
            public bool enabled = true;
            public float rateOverDistanceMultiplier;
        }

        public MainModule main = new MainModule();
        public EmissionModule emission = new EmissionModule();

        public void Play() { }

        public void Clear() { }
    }
}
