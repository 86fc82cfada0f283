// Stand-in for FacebookManager (Prime31 Facebook plugin, not available here): the dialog completion event.
using System;

public class FacebookManager
{
    public static event Action<string> dialogCompletedWithUrlEvent;

    // Host side: a Facebook dialog has completed with this url.
    public static void RaiseDialogCompletedWithUrl(string url)
    {
        if (dialogCompletedWithUrlEvent != null)
        {
            dialogCompletedWithUrlEvent(url);
        }
    }
}
