// Plain stand-in for Unity written for this project: the hooks a host program uses to drive it.
//
// UnityHost is not Unity API. A host (console game runner or test) uses:
//   UnityHost.Step(float aDeltaTime)   runs one frame: advances Time (deltaTime = aDeltaTime * timeScale);
//                                      Start for behaviours enabled since the last step; the physics
//                                      step; Update; coroutines (null, WaitForSeconds, nested) and
//                                      Invoke; LateUpdate; audio play time; OnGUI; then deferred
//                                      Destroys and the input frame change (touches cleared).
//   UnityHost.Reset()                  destroys every scene object at once (only OnDestroy is sent),
//                                      clears Resources' registrations and cache, and resets Time,
//                                      Input, Random (seed 0) and the other static stand-in state,
//                                      the SDK and device stand-ins' too (OpenIAB.TestReset,
//                                      HeyzapAds.ResetStandIn, AndroidStandIn.Reset, Social's
//                                      records): settings such as Offline or NoFill are set after it.
//   UnityHost.SceneObjects             the live scene GameObjects (never assets).
//   UnityHost.LogSink                  where Debug.Log*/Application.OpenURL/exceptions in messages go
//                                      (one line per call, default Console.WriteLine; warnings are
//                                      prefixed "Warning: ", errors "Error: ", exceptions "Exception: ").
//   UnityHost.Quit()                   sends OnApplicationQuit to every behaviour on an active object.
//   UnityHost.Pause(bool aPaused)      sends OnApplicationPause(aPaused) likewise.
// Other host hooks live beside the API they feed:
//   Resources.Register(string aPath, Func<Object> aFactory)  prefab/asset factories (see Resources)
//   Input.SetTouches(params Touch[] aTouches)                touches for the next step only
//   Input.SetButton(string aName, bool aDown)                held virtual buttons
// An exception thrown by a game message is logged and the frame goes on, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class UnityHost
    {
        public static Action<string> LogSink = Console.WriteLine;

        public static void Step(float aDeltaTime) => Engine.Step(aDeltaTime);

        public static void Reset()
        {
            Engine.ResetAll();
            Resources.ResetState();
            Time.ResetState();
            Input.ResetState();
            Random.ResetState();
            Application.ResetState();
            QualitySettings.ResetState();
            Shader.ResetState();
            GUI.ResetState();
            AudioSource.ResetState();
            OnePF.OpenIAB.TestReset();
            global::HeyzapAds.ResetStandIn();
            AndroidStandIn.Reset();
            Social.ResetState();
        }

        public static IEnumerable<GameObject> SceneObjects => Engine.sScene.FindAll(g => !g.mDestroyed);

        public static void Quit() => Engine.Broadcast("OnApplicationQuit", null, false);

        public static void Pause(bool aPaused) => Engine.Broadcast("OnApplicationPause", aPaused, true);
    }
}
