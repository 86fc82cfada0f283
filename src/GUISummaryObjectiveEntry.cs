/*
 * One line of an objective list: it shows the objective's primary text, with a tick when the
 * objective is done.
 */
using UnityEngine;

public class GUISummaryObjectiveEntry : MonoBehaviour
{
    public tk2dTextMesh objectiveText;
    public tk2dSprite tickSprite;

    public void Setup(Objective objective)
    {
        objectiveText.text = objective.GetPrimaryText();
        objectiveText.Commit();

        // Three states count as done: ReadyToCollect, ReadyToSpawn and Finalised. Any other state
        // hides the tick.
        bool complete = objective.state == ObjectiveState.ReadyToCollect ||
                        objective.state == ObjectiveState.ReadyToSpawn ||
                        objective.state == ObjectiveState.Finalised;
        tickSprite.gameObject.SetActive(complete);
    }
}
