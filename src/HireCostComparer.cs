/*
 * Orders actors by hire cost, highest first: costs 10 and 30 give 20, so the 30 actor goes ahead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HireCostComparer : IComparer<ActorBehaviour> 
{
    public int Compare(ActorBehaviour x, ActorBehaviour y) 
    {
        int xCost = x.actorData.hireCost;
        int yCost = y.actorData.hireCost;

        return yCost - xCost;
    }
}
