// Stand-in for UnityEngine.SceneManagement: scenes are builders the host registers by name; loading one
// destroys the current scene's root objects (not DontDestroyOnLoad ones) and runs the builder.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> sScenes = new List<(string, Action)>();
        static Scene sActive = new Scene { name = "", buildIndex = -1 };

        /// <summary>Registers the builder of a scene; the build index is the order of registration.</summary>
        public static void Register(string sceneName, Action builder)
        {
            sScenes.RemoveAll(s => s.name == sceneName);
            sScenes.Add((sceneName, builder));
        }

        public static Scene GetActiveScene() => sActive;

        /// <summary>Loads the scene at the start of the next frame, as Unity does.</summary>
        public static void LoadScene(string sceneName)
        {
            int index = sScenes.FindIndex(s => s.name == sceneName);
            if (index < 0) { Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: it is not registered."); return; }
            Engine.Post(() => Load(index));
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            int index = sScenes.FindIndex(s => s.name == sceneName);
            if (index < 0) { Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: it is not registered."); return null; }
            var op = new AsyncOperation();
            Action step = null;
            step = () =>
            {
                if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.3f);
                else if (op.allowSceneActivation) { Load(index); op.Complete(); return; }
                Engine.Post(step);
            };
            Engine.Post(step);
            return op;
        }

        static void Load(int index)
        {
            foreach (var root in Life.sRoots.ToArray())
                if (!root.mDontDestroy) Life.DestroyNow(root);
            sActive = new Scene { name = sScenes[index].name, buildIndex = index };
            try { sScenes[index].build(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
