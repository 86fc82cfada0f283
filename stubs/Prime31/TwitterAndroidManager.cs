// Stand-in for TwitterAndroidManager (Prime31 Twitter plugin for Android, not available here): the completion event.
using System;

public class TwitterAndroidManager
{
    public static event Action<object> requestSucceededEvent;

    // Host side: a Twitter request has succeeded.
    public static void RaiseRequestSucceeded(object response)
    {
        if (requestSucceededEvent != null)
        {
            requestSucceededEvent(response);
        }
    }
}
