using UnityEngine;

public class GUIPopup : MonoBehaviour
{
	public tk2dTextMesh titleTextMesh;
	public tk2dTextMesh textTextMesh;

	private GameObject targetGameObject;

	private void Start()
	{
		base.transform.localPosition = new Vector3(0f, 400f, base.transform.localPosition.z);
		base.gameObject.SetActive(false);

		this.textTextMesh.formatting = true;
		this.textTextMesh.wordWrapWidth = 220000;
		this.textTextMesh.Commit();
	}

	private void Update()
	{
	}

	public void ShowPopup(string title, string text, GameObject target)
	{
		base.gameObject.SetActive(true);
		this.titleTextMesh.text = title;
		this.titleTextMesh.Commit();
		this.textTextMesh.text = text;
		this.textTextMesh.Commit();
		this.targetGameObject = target;
	}

	public void HidePopup()
	{
		targetGameObject = null;
		base.gameObject.SetActive(false);
	}

	private void OKButtonPressed()
	{
		if (this.targetGameObject == null)
		{
			return;
		}
		this.targetGameObject.SendMessage("PopupOK");
	}

	private void YesButtonPressed()
	{
		if (this.targetGameObject == null)
		{
			return;
		}
		this.targetGameObject.SendMessage("PopupYes");
	}

	private void NoButtonPressed()
	{
		if (this.targetGameObject == null)
		{
			return;
		}
		this.targetGameObject.SendMessage("PopupNo");
	}

	private void FadeButtonPressed()
	{
	}
}
