// Stand-in for the standard assets' image-effect base class (a renderer's image effect): nothing is
// rendered, so it is a plain component that can be switched off.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects {
	public class PostEffectsBase : MonoBehaviour { }
}
