using UnityEngine.UI;
using UnityEngine;
using FlipWebApps.BeautifulTransitions.Scripts.Transitions;

namespace FlipWebApps.BeautifulTransitions._Demo.Transitions.Scripts {
	
	/// <summary>
	///     Copies the score texts when enabled and transitions the buttons object out.
	/// </summary>
	public class UITransactionScores : MonoBehaviour {

		/// <summary>
		///     The object to transition in and out.
		/// </summary>
		public GameObject TransitionFromButtons;

        public Text[] originalScore;
        public Text[] copyScore;

        void OnEnable()
        {
            // Copying needs at least two originals, and copyScore must be at least as long. The
            // copy happens before index 1 is cleared, so the copy keeps that text.
            if (originalScore.Length > 1)
            {
                for (int i = 0; i < originalScore.Length; i++)
                {
                    copyScore[i].text = originalScore[i].text;
                } 
                originalScore[1].text = string.Empty;
            }
            // The buttons transition out on every enable.
            TransitionOut();
        }
		/// <summary>
		/// Handles click to transition the widher in.
		/// </summary>
        public void TransitionIn() {
            TransitionHelper.TransitionIn(this.TransitionFromButtons);
		}

		/// <summary>
		/// Handles clicks to transition the widher out.
		/// </summary>
		public void TransitionOut() {
            TransitionHelper.TransitionOut(this.TransitionFromButtons);
        }
	}
}
