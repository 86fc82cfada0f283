/*
 * Drives the objectives book page as a state machine: Idle shows the list, ShowingDetail slides
 * the list out and the detail page in, Detail waits, and HidingDetail slides both back before
 * returning to Idle. Detail and close requests set flags that the Idle and Detail update handlers
 * consume, rather than switching state themselves. Choosing a new objective while a detail is open
 * therefore runs HidingDetail, then Idle, then ShowingDetail for the new objective, because
 * _detailSelected stays set until Idle reads it. Show and Hide only play sounds.
 */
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

	/// <summary>
	/// All four start at z -10; Start moves the two offscreen positions out along x, so the detail
	/// page enters from negative x while the list leaves toward positive x.
	/// </summary>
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
		_guiController = Mission.GetGUIController();

		_objectiveDetailOffscreenPosition.x = GUIUtils.ConvertXPosition(-1500f);
		_objectiveListOffscreenPosition.x = GUIUtils.ConvertXPosition(1500f);

		transform.localPosition = GUIUtils.GetDefaultRightPagePosition();

		detailPage.transform.localPosition = _objectiveDetailOffscreenPosition;
		detailPage.gameObject.SetActive(false);

		currentState = GUIObjectivesInfoStates.Idle;
	}

	public void SetupObjectivesInfo()
	{
		objectivesList.ResetList();

		currentState = GUIObjectivesInfoStates.Idle;
		_objective = null;
	}

	public void ShowObjectiveDetail(Objective obj, bool moveInstant)
	{
		// Asking again for the objective already shown, matched by name, does nothing;
		// HideObjectiveDetail clears _objective so it can be reopened.
		if (_objective != null && obj.name.CompareTo (_objective.name) == 0)
		{
			return;
		}
		_objective = obj;
		detailPage.SetupForObjective(_objective);

		_doDetailMovementInstant = moveInstant;

		// The instant path forces Idle so the next Idle update goes straight into ShowingDetail,
		// which then snaps the pages instead of easing them.
		if (_doDetailMovementInstant)
		{
			currentState = GUIObjectivesInfoStates.Idle;
		}
		else if ((GUIObjectivesInfoStates)currentState == GUIObjectivesInfoStates.Detail)
		{
			_hideDetailSelected = true;
		}

		_detailSelected = true;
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
		if ((GUIObjectivesInfoStates)currentState != GUIObjectivesInfoStates.Detail)
		{
			return;
		}
		_objective = null;

		_hideDetailSelected = true;
	}

	public void CloseButtonPressed()
	{
		// Closing is only accepted from Idle, so the book can't close mid-slide or with a detail
		// open.
		if ((GUIObjectivesInfoStates)currentState != GUIObjectivesInfoStates.Idle)
		{
			return;
		}

		_exitSelected = true;
	}

	public void DetailCloseButtonPressed()
	{
		HideObjectiveDetail();
	}

	private void Idle_EnterState()
	{
		detailPage.transform.localPosition = _objectiveDetailOffscreenPosition;
		detailPage.gameObject.SetActive(false);

		objectiveListPage.transform.localPosition = _objectiveListOnscreenPosition;
		objectiveListPage.gameObject.SetActive(true);
	}

	private void Idle_Update()
	{
		if (_detailSelected)
		{
			_detailSelected = false;
			currentState = GUIObjectivesInfoStates.ShowingDetail;
		}

		if (_exitSelected)
		{
			_exitSelected = false;
			_guiController.HideObjectivesInfo();
		}

		// List scrolling only advances while Idle, so it stays still while the detail page is
		// showing or moving.
		objectivesList.UpdateListMovement();
	}

	private IEnumerator ShowingDetail_EnterState()
	{
		AudioController.Play("Page_Flip");

		detailPage.gameObject.SetActive(true);
		detailPage.SetupForObjective(_objective);

		if (!_doDetailMovementInstant)
		{
			StartCoroutine(GUIController.EaseInOutGUI(objectiveListPage, _objectiveListOffscreenPosition, _detailMoveTime, EasingType.Quadratic));
			// The list ease runs alongside; only the detail page's ease is awaited, both lasting
			// _detailMoveTime, before the state becomes Detail.
			yield return StartCoroutine(GUIController.EaseInOutGUI(detailPage.gameObject, _objectiveDetailOnscreenPosition, _detailMoveTime, EasingType.Quadratic));
		}
		else
		{
			objectiveListPage.transform.localPosition = _objectiveListOffscreenPosition;
			detailPage.gameObject.transform.localPosition = _objectiveDetailOnscreenPosition;

			// Cleared so later opens animate again unless asked otherwise.
			_doDetailMovementInstant = false;
		}

		currentState = GUIObjectivesInfoStates.Detail;
	}

	private IEnumerator Detail_EnterState()
	{
		yield return null;
	}

	private void Detail_Update()
	{
		if (_hideDetailSelected)
		{
			_hideDetailSelected = false;
			currentState = GUIObjectivesInfoStates.HidingDetail;
		}
	}

	private IEnumerator HidingDetail_EnterState()
	{
		AudioController.Play("Page_Flip");

		StartCoroutine(GUIController.EaseInOutGUI(objectiveListPage, _objectiveListOnscreenPosition, _detailMoveTime, EasingType.Quadratic));
		yield return StartCoroutine(GUIController.EaseInOutGUI(detailPage.gameObject, _objectiveDetailOffscreenPosition, _detailMoveTime, EasingType.Quadratic));

		// Deactivated only after the slide finishes, so it stays visible while leaving.
		detailPage.gameObject.SetActive(false);

		currentState = GUIObjectivesInfoStates.Idle;
	}

	private void HidingDetail_ExitState()
	{
	}
}
