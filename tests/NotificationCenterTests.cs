/*
 * Checks that clNotificationCenter calls the method named after the notification on each observer,
 * with or without a clNotification argument. Destroyed observers are skipped, and an observer may
 * remove itself during a post. The two probe components count their calls, and clProbeObserver
 * also keeps the last notification.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class clProbeObserver : MonoBehaviour
{
    public clNotification pReceived;
    public int pCount;

    private void NTF_PROBE(clNotification aNotification)
    {
        pReceived = aNotification;
        pCount++;
    }
}

public class clLeavingObserver : MonoBehaviour
{
    public int pCount;

    /// <summary>
    /// It takes no argument yet is still reached, then removes itself, so it hears only the first
    /// of two posts.
    /// </summary>
    private void NTF_PROBE()
    {
        pCount++;
        clNotificationCenter.RemoveObserver(this, "NTF_PROBE");
    }
}

[Collection("Unity")]
public class NotificationCenterTests
{
    /// <summary>
    /// Each test starts from a reset host, so observers from earlier tests are gone.
    /// </summary>
    public NotificationCenterTests() { UnityHost.Reset(); }

    [Fact]
    public void PostReachesTheObserverMethodOfThatNameAndDropsDestroyedObservers()
    {
        var lKept = new GameObject("Kept").AddComponent<clProbeObserver>();
        var lGone = new GameObject("Gone").AddComponent<clProbeObserver>();
        clNotificationCenter.AddObserver(lKept, "NTF_PROBE");
        clNotificationCenter.AddObserver(lGone, "NTF_PROBE");

        Object.Destroy(lGone.gameObject);
        // Destroy takes effect at the end of a frame, so one step is run before posting.
        UnityHost.Step(1 / 60f);

        var lData = new Hashtable { { "value", 7 } };
        clNotificationCenter.PostNotification(lKept, "NTF_PROBE", lData);
        clNotificationCenter.PostNotification(lKept, "NTF_PROBE");

        Assert.Equal(2, lKept.pCount);
        Assert.Equal("NTF_PROBE", lKept.pReceived.pName);
        Assert.Equal(0, lGone.pCount);
        clNotificationCenter.RemoveObserver(lKept, "NTF_PROBE");
        clNotificationCenter.PostNotification(lKept, "NTF_PROBE", lData);
        Assert.Equal(2, lKept.pCount);
    }

    [Fact]
    public void AnObserverLeavingInItsHandlerLetsTheOthersHearThePost()
    {
        var lLeaving = new GameObject("Leaving").AddComponent<clLeavingObserver>();
        var lKept = new GameObject("Kept").AddComponent<clProbeObserver>();
        clNotificationCenter.AddObserver(lLeaving, "NTF_PROBE");
        clNotificationCenter.AddObserver(lKept, "NTF_PROBE");

        clNotificationCenter.PostNotification(lKept, "NTF_PROBE");
        clNotificationCenter.PostNotification(lKept, "NTF_PROBE");
        // The leaving observer counts 1 and the kept one counts 2.
        Assert.Equal((1, 2), (lLeaving.pCount, lKept.pCount));
    }
}
