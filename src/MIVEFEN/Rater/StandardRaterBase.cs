/*
 * A per-subclass singleton that decides when a rating prompt may appear. The subclass's Init must
 * pass in the counters, the extra check and the show action before Show is called, because Show
 * calls them directly. HighAction and LowAction open URLs read from the project parameters.
 */
using System;
using MIVEFEN.ProjectPluginParameters;
using UnityEngine;

namespace MIVEFEN.Rater.Standard
{
    /// <summary>
    /// The self-referencing constraint gives each subclass T its own static instance.
    /// </summary>
    public abstract class StandardRaterBase<T> where T : StandardRaterBase<T>, new()
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    // The parameterless constructor does not call Init; the caller must call it.
                    instance = new T();
                }
                return instance;
            }
        }

        private Func<int> sessionNumber;
        private Func<int> wins;
        private Func<int> winsSinceShown;
        private Func<int> winsRequired;
        private Func<bool> canShow;
        private Action show;

        public abstract void Init();

        protected void Init(Func<int> sessionNumber, Func<int> wins, Func<int> winsSinceShown, Func<int> winsRequired, Func<bool> canShow, Action show)
        {
            this.sessionNumber = sessionNumber;
            this.wins = wins;
            this.winsSinceShown = winsSinceShown;
            this.winsRequired = winsRequired;
            this.canShow = canShow;
            this.show = show;
        }

        // The parameter named by place holds the first session in which the rater may show there.
        public void Show(string place)
        {
            // The parameter must exist and hold an integer, or int.Parse throws.
            int firstSession = int.Parse(ParameterManager.Instance.Get(place));
            // All four conditions must hold, and canShow is only called if the first three pass.
            // Example: session 4, firstSession 3, winsRequired 3, wins 5 and winsSinceShown 2 give
            // no prompt, because winsSinceShown is short.
            if (sessionNumber() >= firstSession && wins() >= winsRequired() && winsSinceShown() >= winsRequired() && canShow())
            {
                show();
            }
        }

        public void HighAction()
        {
            Application.OpenURL(ParameterManager.Instance.Get("rater_store_url"));
        }

        public void LowAction()
        {
            Application.OpenURL(ParameterManager.Instance.Get("rater_feedback_url"));
        }

        // Not now: the window may come again once the conditions of Show hold.
        public void NoAction()
        {
        }
    }
}
