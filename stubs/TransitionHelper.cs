// Stand-in for the Beautiful Transitions asset's TransitionHelper, which no registry serves:
// here a transition in shows the object and a transition out hides it, with no animation.
using UnityEngine;

namespace FlipWebApps.BeautifulTransitions.Scripts.Transitions
{
    public static class TransitionHelper
    {
        public static void TransitionIn(GameObject transitionGameObject) { transitionGameObject.SetActive(true); }
        public static void TransitionOut(GameObject transitionGameObject) { transitionGameObject.SetActive(false); }
    }
}
