// Stand-in for FacebookAndroid (Prime31 Facebook plugin for Android, not available here): the session is
// valid while the game's FacebookOperator stand-in is signed in.
public class FacebookAndroid
{
    public static bool isSessionValid()
    {
        return FacebookOperator.Instance._isLoggedIn;
    }
}
