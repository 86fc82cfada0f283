using System;
using System.Collections;
using UnityEngine;

public class GUIObjectivesInfo : StateMachineBehaviourEx
{
	private GUIController _guiController;

	public GUIObjectiveDetail detailPage;
	public tk2dButton exitButton;
	public GUIObjectivesList objectivesList;
	public GameObject objectiveListPage;

	private Vector3 _objectiveDetailOffscreenPosition = new Vector3(0f, 0f, -10f);
	private Vector3 _objectiveDetailOnscreenPosition = new Vector3(0f, 0f, -10f);
	private Vector3 _objectiveListOffscreenPosition = new Vector3(0f, 0f, -10f);
	private Vector3 _objectiveListOnscreenPosition = new Vector3(0f, 0f, -10f);

	private Objective _objective;

	private bool _detailSelected;
	private bool _exitSelected;

	private float _detailMoveTime = 0.5f;

	private bool _doDetailMovementInstant;
	private bool _hideDetailSelected;

	private void Start()
	{
		this._guiController = Mission.GetGUIController();

		this._objectiveDetailOffscreenPosition.x = GUIUtils.ConvertXPosition(-1500f);
		this._objectiveListOffscreenPosition.x = GUIUtils.ConvertXPosition(1500f);

		this.transform.localPosition = GUIUtils.GetDefaultRightPagePosition();

		this.detailPage.transform.localPosition = this._objectiveDetailOffscreenPosition;
		this.detailPage.gameObject.SetActive(false);

		this.currentState = GUIObjectivesInfoStates.Idle;
	}

	public void SetupObjectivesInfo()
	{
		this.objectivesList.ResetList();

		this.currentState = GUIObjectivesInfoStates.Idle;
		this._objective = null;
	}

	public void ShowObjectiveDetail(Objective obj, bool moveInstant)
	{
		if (this._objective != null && obj.name.CompareTo (_objective.name) == 0)
		{
			return;
		}
		this._objective = obj;
		this.detailPage.SetupForObjective(this._objective);

		this._doDetailMovementInstant = moveInstant;

		if (this._doDetailMovementInstant)
		{
			this.currentState = GUIObjectivesInfoStates.Idle;
		}
		else if ((GUIObjectivesInfoStates)this.currentState == GUIObjectivesInfoStates.Detail)
		{
			this._hideDetailSelected = true;
		}

		this._detailSelected = true;
	}

	public void Show()
	{
		AudioController.Play("Page_Slide");
	}

	public void Hide()
	{
		AudioController.Play("Book_Close");
	}

	public void HideObjectiveDetail()
	{
		if ((GUIObjectivesInfoStates)this.currentState != GUIObjectivesInfoStates.Detail)
		{
			return;
		}
		this._objective = null;

		this._hideDetailSelected = true;
	}

	public void CloseButtonPressed()
	{
		if ((GUIObjectivesInfoStates)this.currentState != GUIObjectivesInfoStates.Idle)
		{
			return;
		}

		this._exitSelected = true;
	}

	public void DetailCloseButtonPressed()
	{
		this.HideObjectiveDetail();
	}

	private void Idle_EnterState()
	{
		this.detailPage.transform.localPosition = this._objectiveDetailOffscreenPosition;
		this.detailPage.gameObject.SetActive(false);

		this.objectiveListPage.transform.localPosition = this._objectiveListOnscreenPosition;
		this.objectiveListPage.gameObject.SetActive(true);
	}

	private void Idle_Update()
	{
		if (this._detailSelected)
		{
			this._detailSelected = false;
			this.currentState = GUIObjectivesInfoStates.ShowingDetail;
		}

		if (this._exitSelected)
		{
			this._exitSelected = false;
			this._guiController.HideObjectivesInfo();
		}

		this.objectivesList.UpdateListMovement();
	}

	private IEnumerator ShowingDetail_EnterState()
	{
		AudioController.Play("Page_Flip");

		this.detailPage.gameObject.SetActive(true);
		this.detailPage.SetupForObjective(this._objective);

		if (!this._doDetailMovementInstant)
		{
			base.StartCoroutine(GUIController.EaseInOutGUI(this.objectiveListPage, this._objectiveListOffscreenPosition, this._detailMoveTime, EasingType.Quadratic));
			yield return base.StartCoroutine(GUIController.EaseInOutGUI(this.detailPage.gameObject, this._objectiveDetailOnscreenPosition, this._detailMoveTime, EasingType.Quadratic));
		}
		else
		{
			this.objectiveListPage.transform.localPosition = this._objectiveListOffscreenPosition;
			this.detailPage.gameObject.transform.localPosition = this._objectiveDetailOnscreenPosition;

			this._doDetailMovementInstant = false;
		}

		this.currentState = GUIObjectivesInfoStates.Detail;
	}

	private IEnumerator Detail_EnterState()
	{
		yield return null;
	}

	private void Detail_Update()
	{
		if (this._hideDetailSelected)
		{
			this._hideDetailSelected = false;
			this.currentState = GUIObjectivesInfoStates.HidingDetail;
		}
	}

	private IEnumerator HidingDetail_EnterState()
	{
		AudioController.Play("Page_Flip");

		base.StartCoroutine(GUIController.EaseInOutGUI(this.objectiveListPage, this._objectiveListOnscreenPosition, this._detailMoveTime, EasingType.Quadratic));
		yield return base.StartCoroutine(GUIController.EaseInOutGUI(this.detailPage.gameObject, this._objectiveDetailOffscreenPosition, this._detailMoveTime, EasingType.Quadratic));

		this.detailPage.gameObject.SetActive(false);

		this.currentState = GUIObjectivesInfoStates.Idle;
	}

	private void HidingDetail_ExitState()
	{
	}
}
