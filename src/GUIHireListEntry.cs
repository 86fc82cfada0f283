/*
 * One row of the hire list, showing an actor's name, hire cost, wage, skill and loyalty.
 * SetupForActor fills the row and leaves it deselected, and GetActor hands the actor back to the
 * list's button handlers.
 */
using UnityEngine;

public class GUIHireListEntry : MonoBehaviour 
{
    public tk2dTextMesh nameText;
    public tk2dSlicedSprite selectedSprite;

    public AbacusBar skillRack;
    public AbacusBar loyaltyRack;

    private ActorBehaviour _actor;

    public tk2dTextMesh costText;
    public tk2dTextMesh wageText;
    public tk2dTextMesh skillValueText;
    public tk2dTextMesh loyaltyValueText;

    public tk2dButton ignoreButton;

    private void Start () 
    {
	}

    private void Update () 
    {
	}

    public void SetupForActor(ActorBehaviour actor)
    {
        _actor = actor;

        // A null or empty name shows as "Unnamed".
        if (_actor.actorData.actorName != null && _actor.actorData.actorName != string.Empty)
        {
            nameText.text = actor.actorData.actorName;
        }
        else
        {
            nameText.text = "Unnamed";
        }

        nameText.Commit();

        costText.text = actor.actorData.hireCost.ToString() +  " p";
        costText.Commit();

        wageText.text = actor.actorData.wage.ToString() +  " p";
        wageText.Commit();

        // The text shows the raw efficiency to one decimal (3.24 gives "3.2"), while the bar gets
        // GetEfficiencyValue; loyalty does the same with honesty.
        skillValueText.text = actor.actorData.GetRawEfficiencyValue().ToString("F1");
        skillValueText.Commit();
        skillRack.SetBarValue(actor.actorData.GetEfficiencyValue());

        loyaltyValueText.text = actor.actorData.GetRawHonestyValue().ToString("F1");
        loyaltyValueText.Commit();
        loyaltyRack.SetBarValue(actor.actorData.GetHonestyValue());

        // The ignore button is visible only for actors whose isIgnorable is true.
        if (actor.isIgnorable == false)
        {
            ignoreButton.gameObject.SetActive(false);
        }
        else
        {
            ignoreButton.gameObject.SetActive(true);
        }

        SetSelected(false);
    }

    public void SetSelected(bool isSelected)
    {
        selectedSprite.gameObject.SetActive(isSelected);
    }

    public ActorBehaviour GetActor()
    {
        return _actor;
    }
}
