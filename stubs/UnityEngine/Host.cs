// Stand-in for the Unity engine API (the host side: what the Unity player does around the scripts): a plain replacement, no rendering.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // The program that plays the Unity player's part (or a test) drives the game through this class.
    public static class Host
    {
        // One frame: pending Starts; FixedUpdate; Update; coroutines; due Invokes; LateUpdate; video players;
        // end of frame: pending destroys, then a pending scene load; then Time advances by the step and input edges clear.
        public static void Frame() => Engine.RunFrame();

        // Frames for that much game time (at the fixed step); stops early once Application.Quit() was called.
        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / Time.deltaTime - 1e-4);
            for (int i = 0; i < n && !Application.quitRequested; i++) Frame();
        }

        // Runs build as a scene load does: the objects it makes (and their fields) first, and only then, once it
        // returns, Awake and OnEnable of the active ones. Their Start comes with the next frame.
        public static void Build(Action build) => Engine.Build(build);

        // Loads a registered scene now (SceneManager.LoadScene waits for the end of the frame): every root object
        // is destroyed, then the scene's builder runs as in Build.
        public static void LoadScene(string name) => SceneManagement.SceneManager.LoadNow(name);

        // Destroys everything now and resets the engine's state (time, input, Application's flags).
        // Registered scenes, layer names, Screen and Application's platform and paths stay.
        public static void Reset()
        {
            Engine.ResetAll();
            Input.ResetState();
            Application.lastOpenedUrl = null;
            Application.quitRequested = false;
        }

        // True while a WWW request is still on its way: a player waits for it as for a loading screen.
        public static bool NetworkBusy => WWW.AnyPending;

        // The objects at the root of the scene, in creation order.
        public static GameObject[] RootObjects
        {
            get
            {
                var list = new List<GameObject>();
                foreach (var go in Engine.objects)
                    if (!go.m_Destroyed && go.m_Transform.m_Parent == null) list.Add(go);
                return list.ToArray();
            }
        }
    }
}
