// Stand-in for the Standard Assets camera effects (UnityStandardAssets.ImageEffects): nothing is rendered, so each
// effect is a behaviour that is only switched on and off.
namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : UnityEngine.MonoBehaviour { }

    public class NoiseAndGrain : UnityEngine.MonoBehaviour { }
}
