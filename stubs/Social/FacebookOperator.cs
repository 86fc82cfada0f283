// Stand-in for the game's Facebook sign-in service (over Prime31's Facebook plugin, not available here):
// keeps a signed-in flag and says what it posts. Posting while signed out signs in first, as the service's
// sign-in dialog would.
using System.Collections;
using UnityEngine;

public class FacebookOperator
{
    private static FacebookOperator _instance;

    public static FacebookOperator Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new FacebookOperator();
            }
            return _instance;
        }
    }

    public bool _isLoggedIn;

    public void Login()
    {
        _isLoggedIn = true;
        Host.Log?.Invoke("Facebook: signed in");
    }

    public void Logout()
    {
        _isLoggedIn = false;
        Host.Log?.Invoke("Facebook: signed out");
    }

    // Posts, then on the next frame raises FacebookManager.dialogCompletedWithUrlEvent as a completed post does.
    public IEnumerator PostMessage(string prompt, string imageName, string caption, string description)
    {
        if (!_isLoggedIn)
        {
            Login();
        }
        Host.Log?.Invoke("Facebook post: " + caption + " - " + description + " [" + imageName + "]");
        yield return null;
        FacebookManager.RaiseDialogCompletedWithUrl("fbconnect://success");
    }
}
