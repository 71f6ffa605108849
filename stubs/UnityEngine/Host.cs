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
