// Stand-in for the engine's scene loading: a plain replacement, not the engine. The host registers
// a builder for each scene index, which creates that scene's objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<int, Action> Builders = new Dictionary<int, Action>();
        internal static int PendingScene = -1;

        /// <summary>The index of the scene last loaded, or -1 before the first.</summary>
        public static int CurrentScene { get; private set; } = -1;

        public static void RegisterScene(int sceneBuildIndex, Action build) => Builders[sceneBuildIndex] = build;

        /// <summary>The load happens at the end of the frame and replaces the current scene's objects.</summary>
        public static void LoadScene(int sceneBuildIndex) => PendingScene = sceneBuildIndex;

        internal static void Reset() => PendingScene = CurrentScene = -1;

        internal static void LoadPending()
        {
            if (PendingScene < 0) return;
            int index = PendingScene;
            PendingScene = -1;
            EngineLoop.ClearScene();
            CurrentScene = index;
            Console.WriteLine("[scene] " + index);
            Builders[index]();
        }
    }
}
