// Stand-in for the Facebook SDK: initialization and app activation, logged.
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// This stub calls onInitComplete before Init returns and never calls onHideUnity; the
        /// Facebook SDK initializes asynchronously.
        /// </summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            Debug.Log("Facebook initialized");
            onInitComplete();
        }

        public static void ActivateApp() { Debug.Log("Facebook app activated"); }
    }
}
