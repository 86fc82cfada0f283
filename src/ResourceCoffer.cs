/*
 * A resource pile whose displayed amount mirrors the Mint mission's coinsAvailable, with the
 * mission looked up each frame by the object name "Mint" until it is found. Labourer deliveries go
 * to the mission as minted coins instead of onto the pile.
 */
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

    public override void TakeResourcesFromLabourer(ActorBehaviour labourer)
    {
        int amountToGive = labourer.resourceAmount;

        labourer.TakeActorResources(amountToGive);

        mission.CoinsMinted(amountToGive);
    }
}
