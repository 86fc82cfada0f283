/*
 * A ScriptableObject asset holding one room type's settings: cost, staffing, production timing,
 * resource types, an upgrade asset and the next room in the production chain. Static
 * GetResourceStringForResourceType turns resource enums into display labels, and GetNextRoom reads
 * the linked asset's displayName. GetPurchaseDescription builds the purchase-screen text from both
 * helpers for production rooms, while three other room types get a fixed bonus line instead.
 */
using UnityEngine;
using JsonFx.Json;

/*===========================================================================
    Class Definition
===========================================================================*/

public class RoomData : ScriptableObject
{
    public RoomType             roomType;
    public int                  purchaseCost;
    public ActorType            employeeType;
    public float                productionTime;
    public int                  resourcesUsed;
    public int                  resourcesProduced;
    public float                timeTilRepairMin;
    public float                timeTilRepairMax;
    public string               prefabName;
    public string               displayName = "Unnamed";
    public string               roomPurchaseDescription = "No Description";
    public string               roomInfoDescription = "No Description";
    public int                  roomSize = 1;
    public int                  employeeSlots = 1;
    public float                baseEfficiency = 100;
    public RoomData             roomUpgrade;
    public ResourceType         resourceIn;
    public ResourceType         resourceOut;
    /// <summary>
    /// Read only by GetNextRoom; leaving it null makes the "Delivers to" line end blank.
    /// </summary>
    public RoomData             nextProcessRoom;

    /*===========================================================================
        Methods
    ===========================================================================*/

    public void                 OnEnable()
    {
        // Clears any hide flags so the asset is shown in the editor and saved like a normal asset.
        hideFlags = HideFlags.None;
    }

    public void                 OnDestroy()
    {
    }

    public void                 OnDisable()
    {
    }

    public string               GetResourceIn()
    {
        return GetResourceStringForResourceType(resourceIn);
    }

    public string               GetResourceOut()
    {
        return GetResourceStringForResourceType(resourceOut);
    }

    public string               GetPurchaseDescription()
    {
        // Starts from the authored text; every extra line below is appended to it with a blank
        // line before it.
        string description = roomPurchaseDescription;

        // Extend the description with relevant information
        if (roomType == RoomType.MintOffice
            || roomType == RoomType.MeltingHouse
            || roomType == RoomType.BeatingHouse
            || roomType == RoomType.BlankingHouse
            || roomType == RoomType.CoiningHouse)
        {
            description += "\n\nBase Efficiency : " + baseEfficiency.ToString() + "%";

            // MintOffice gets no "Takes" line, so its text lists only efficiency, output and
            // delivery.
            if (roomType != RoomType.MintOffice)
            {
                description += "\n\nTakes : " + GetResourceIn();
            }

            description += "\n\nProduces : " + GetResourceOut();
            description += "\n\nDelivers to : " + GetNextRoom();
        }
        else if (roomType == RoomType.GuardHouse)
        {
            description += "\n\nBonus : +5 Loyalty to Workers near to the Guard";
        }
        else if (roomType == RoomType.WardensOffice)
        {
            description += "\n\nBonus : +5 Loyalty";
        }
        else if (roomType == RoomType.EngravingHouse)
        {
            description += "\n\nBonus : +5 Skill";
        }

        return description;
    }

    public static string        GetResourceStringForResourceType(ResourceType type)
    {
        // A type matching none of the branches below returns this empty string, leaving "Takes" or
        // "Produces" with no label.
        string resourceString = string.Empty;

        if (type == ResourceType.OldCoins)
        {
            resourceString = "Old Coins";
        }
        else if (type == ResourceType.ExaminedOldCoins)
        {
            resourceString = "Examined Old Coins";
        }
        else if (type == ResourceType.Ingots)
        {
            resourceString = "Ingots";
        }
        else if (type == ResourceType.RefinedIngots)
        {
            // The RefinedIngots value is shown to players as "Sheets", not by its enum name.
            resourceString = "Sheets";
        }
        else if (type == ResourceType.Blanks)
        {
            resourceString = "Blank Coins";
        }
        else if (type == ResourceType.NewCoins)
        {
            resourceString = "Reminted Coins";
        }

        return resourceString;
    }

    // Return a string of what the next process room is
    public string               GetNextRoom()
    {
        string nextRoom = string.Empty;
        if (nextProcessRoom != null)
        {
            nextRoom = nextProcessRoom.displayName;
        }
        return nextRoom;
    }
}
