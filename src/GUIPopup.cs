/*
 * Message popup that relays its OK, Yes and No buttons to an object the caller supplies. ShowPopup
 * sets title and body and stores that target; each button sends the matching PopupOK, PopupYes or
 * PopupNo message to it by name and does nothing once HidePopup has cleared the target.
 */
using UnityEngine;

public class GUIPopup : MonoBehaviour
{
	public tk2dTextMesh titleTextMesh;
	public tk2dTextMesh textTextMesh;

	private GameObject targetGameObject;

	private void Start()
	{
		transform.localPosition = new Vector3(0f, 400f, transform.localPosition.z);
		gameObject.SetActive(false);

		textTextMesh.formatting = true;
		textTextMesh.wordWrapWidth = 220000;
		textTextMesh.Commit();
	}

	private void Update()
	{
	}

	public void ShowPopup(string title, string text, GameObject target)
	{
		gameObject.SetActive(true);
		titleTextMesh.text = title;
		titleTextMesh.Commit();
		textTextMesh.text = text;
		textTextMesh.Commit();
		targetGameObject = target;
	}

	public void HidePopup()
	{
		targetGameObject = null;
		gameObject.SetActive(false);
	}

	private void OKButtonPressed()
	{
		if (targetGameObject == null)
		{
			return;
		}
		// The popup doesn't close itself here; it stays open until HidePopup is called.
		targetGameObject.SendMessage("PopupOK");
	}

	private void YesButtonPressed()
	{
		if (targetGameObject == null)
		{
			return;
		}
		targetGameObject.SendMessage("PopupYes");
	}

	private void NoButtonPressed()
	{
		if (targetGameObject == null)
		{
			return;
		}
		targetGameObject.SendMessage("PopupNo");
	}

	private void FadeButtonPressed()
	{
	}
}
