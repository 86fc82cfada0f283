/*
 * Orders actors by wage, lowest first: wages 5 and 8 give -3, so the 5 actor goes ahead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WageComparer : IComparer<ActorBehaviour> 
{
    public int Compare(ActorBehaviour x, ActorBehaviour y) 
    {
        int xWage = x.actorData.wage;
        int yWage = y.actorData.wage;
        
        return xWage - yWage;
    }
}
