// Stand-in for the game's Twitter sign-in service (over Prime31's Twitter plugin, not available here):
// keeps a signed-in flag and says what it posts. Posting while signed out signs in first, as the service's
// sign-in page would.
using UnityEngine;

public class AndroidTwitterManager
{
    private static AndroidTwitterManager _instance;

    public static AndroidTwitterManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AndroidTwitterManager();
            }
            return _instance;
        }
    }

    public bool LoggedIn;

    public void LoginFromMenu()
    {
        LoggedIn = true;
        Host.Log?.Invoke("Twitter: signed in");
    }

    public void Logout()
    {
        LoggedIn = false;
        Host.Log?.Invoke("Twitter: signed out");
    }

    // Posts at once and raises TwitterAndroidManager.requestSucceededEvent with the message.
    public void SetupMessageForPost(string message)
    {
        if (!LoggedIn)
        {
            LoginFromMenu();
        }
        Host.Log?.Invoke("Twitter post: " + message);
        TwitterAndroidManager.RaiseRequestSucceeded(message);
    }
}
