// Plain stand-in helper written for this project (not any SDK's API): the SDK stand-ins whose real
// SDK answers later, never inside the call (Heyzap's listener calls, OnePF's billing events), post
// their answers to an SdkEventQueue of their own. One SdkEventPump object, created on first post,
// delivers each queue's answers once per frame, after every Update (LateUpdate, so whatever the
// order of the scene's behaviours), on a frame after the one they were posted in: an answer that a
// delivered answer causes comes a frame later again. Answers go to whoever listens at
// delivery time. A queue's Drain() delivers everything at once (hosts and tests).
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class SdkEventQueue
{
    private static readonly List<SdkEventQueue> all = new List<SdkEventQueue>();
    private readonly Queue<(int frame, Action call)> pending = new Queue<(int, Action)>();

    public SdkEventQueue() { all.Add(this); }

    public void Post(Action aCall)
    {
        pending.Enqueue((Time.frameCount, aCall));
        SdkEventPump.Ensure();
    }

    public void Clear() { pending.Clear(); }

    /// <summary>Delivers every queued answer, including any they post; returns how many.</summary>
    public int Drain()
    {
        int n = 0;
        while (pending.Count > 0) { pending.Dequeue().call(); n++; }
        return n;
    }

    internal static void DeliverDue()
    {
        for (int i = 0; i < all.Count; i++)
        {
            var q = all[i].pending;
            while (q.Count > 0 && q.Peek().frame < Time.frameCount) q.Dequeue().call();
        }
    }
}

/// <summary>Delivers the SDK stand-ins' queued answers once per frame, after every Update.</summary>
public sealed class SdkEventPump : MonoBehaviour
{
    private static SdkEventPump pump;

    internal static void Ensure()
    {
        if (pump != null) return;
        var go = new GameObject("SdkStandInEvents");
        UnityEngine.Object.DontDestroyOnLoad(go);
        pump = go.AddComponent<SdkEventPump>();
    }

    void LateUpdate() { SdkEventQueue.DeliverDue(); }
}
