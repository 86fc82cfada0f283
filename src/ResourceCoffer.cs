using UnityEngine;

public class ResourceCoffer : ResourcePile {

    public Mission mission;

    public override void Update()
    {
        if (mission == null)
        {
            GameObject mintGameObject = GameObject.Find("Mint");
            if (mintGameObject != null)
            {
                mission = mintGameObject.GetComponent<Mission>();
            }
        }
        else
        {
            resourceAmount = mission.coinsAvailable;
        }
        base.Update();
    }

    public override void TakeResourcesFromLabourer(ActorBehaviour actorToRecieve)
    {
        int amountToGive = actorToRecieve.resourceAmount;

        actorToRecieve.TakeActorResources(amountToGive);

        mission.CoinsMinted(amountToGive);
    }
}
