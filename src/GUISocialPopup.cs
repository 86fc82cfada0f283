/*
 * Reuses one popup for Facebook or Twitter. Each Validate method sets the title, a message, and a
 * Sign In or Sign Out button for the service's current session, then commits the text.
 * GUIOptionMenu opens the popup with empty texts and calls one of these right after, and its
 * PopupOK performs the matching sign-in or sign-out.
 */
using UnityEngine;

public class GUISocialPopup : GUIPopup
{
    public tk2dSprite popupButtonSprite;
    public tk2dTextMesh popupButtonTextMesh;

    private AndroidTwitterManager _androidTwitterManager = AndroidTwitterManager.Instance;
    private FacebookOperator _facebookOperator = FacebookOperator.Instance;
        
    public void ValidateFacebookStatus()
    {
        titleTextMesh.text = "Facebook";

        // The Facebook wording follows FacebookAndroid.isSessionValid, while GUIOptionMenu.PopupOK
        // chooses between login and logout from FacebookOperator's _isLoggedIn flag.
        if (FacebookAndroid.isSessionValid() == false)
        {
           textTextMesh.text = "You are not currently signed in to Facebook via this application. Tap below to sign in.";
           popupButtonTextMesh.text = "Sign In";
           // Blue for signing in, red for signing out.
           popupButtonSprite.spriteId = popupButtonSprite.GetSpriteIdByName("UI_Button_Blue");
        }
        else
        {
            textTextMesh.text = "You are already signed in to Facebook via this application. Tap below to sign out.";
            popupButtonTextMesh.text = "Sign Out";
            popupButtonSprite.spriteId = popupButtonSprite.GetSpriteIdByName("UI_Button_Red");
        }

        CommitText();
    }

    public void ValidateTwitterStatus()
    {
        titleTextMesh.text = "Twitter";

        if (_androidTwitterManager.LoggedIn == false)
        {
            textTextMesh.text = "You are not currently signed in to Twitter via this application. Tap below to sign in.";
            popupButtonTextMesh.text = "Sign In";
            popupButtonSprite.spriteId = popupButtonSprite.GetSpriteIdByName("UI_Button_Blue");
        }
        else
        {
            textTextMesh.text = "You are already signed in to Twitter via this application. Tap below to sign out.";
            popupButtonTextMesh.text = "Sign Out";
            popupButtonSprite.spriteId = popupButtonSprite.GetSpriteIdByName("UI_Button_Red");
        }

        CommitText();
    }

    /// <summary>
    /// The button sprite is set directly and is not part of this commit.
    /// </summary>
    private void CommitText()
    {
        titleTextMesh.Commit();
        textTextMesh.Commit();
        popupButtonTextMesh.Commit();
    }
}
