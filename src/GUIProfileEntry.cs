/*
 * Shows one profile slot's name, description and avatar, loading its profile on Start and again
 * whenever UpdateProfileEntry is called.
 */
using UnityEngine;

public class GUIProfileEntry : MonoBehaviour
{
    public Profile profileObject;
	public tk2dTextMesh	textMeshName;
    public tk2dTextMesh textMeshDescription;
    public tk2dSprite profileAvatar;

	private void Start()
	{
        UpdateProfileEntry();
    }

    public void UpdateProfileEntry()
    {

        if (profileObject != null)
        {
            // The profile is loaded before its fields are read, so the slot shows the stored data,
            // for example after a reset.
            profileObject.Load();
            textMeshName.text = profileObject.profileName;
            textMeshDescription.text = profileObject.profileDescription;
            profileAvatar.spriteId = profileObject.avatarSpriteID;


            // A slot still carrying the placeholder name offers creation instead of showing its
            // stored description.
            if (profileObject.profileName == "New Profile")
            {
                textMeshDescription.text = "Tap to create a new profile.";
            }

            CommitText();
        }
    }

    private void CommitText()
    {
        textMeshName.Commit();
        textMeshDescription.Commit();
    }
}
