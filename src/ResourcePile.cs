/*
 * Holds a stock of one resource type that labourers take from and deliver to and that production
 * uses or fills. It draws that stock as a stack of tile sprites capped by a top sprite. Start
 * clones the shared ResourcePileData and builds the sprites. Update eases the top sprite toward a
 * height proportional to the stock and shows as many tiles as fit beneath it. The Can methods only
 * test limits; apart from the stock cap in GiveLabourerResources, the actions change
 * resourceAmount without checking them.
 */
using UnityEngine;

public class ResourcePile : MonoBehaviour
{
    public ResourcePileData resourcePileData;
    public float timeSinceLastVisited;
    public int resourceAmount;
    public tk2dSprite topSpritePrefab;
    public tk2dSprite tileSpritePrefab;

    private tk2dSprite _topSprite;
    private tk2dSprite[] _tileSpriteArray;

    /// <summary>
    /// Start sets these: _tileHeight ends as the last tile's height and _maxYHeight as the height
    /// of six stacked tiles.
    /// </summary>
    private float _tileHeight = 0;
    private float _maxYHeight = 0;
    private float _defaultYHeight = 58;
    /// <summary>
    /// -1 matches no real amount, so Update lays out the pile on its first frame.
    /// </summary>
    private int _previousResourceAmount = -1;

    private bool _updateInstantly;

    void Start()
    {
        string dataName = resourcePileData.name;
        // The clone keeps changes for each pile off the shared asset; the name is restored because
        // Instantiate renames the copy.
        resourcePileData = Instantiate(resourcePileData) as ResourcePileData;

        resourcePileData.name = dataName;

        if (topSpritePrefab != null)
        {

            _topSprite = Instantiate(topSpritePrefab) as tk2dSprite;

            // The empty-pile height is 58 less half the top sprite's height, for example 53 for a
            // sprite 10 units tall.
            _defaultYHeight -= _topSprite.GetBounds().size.y * 0.5f;
            _topSprite.transform.parent = transform;
            _topSprite.transform.localPosition = new Vector3(0, _defaultYHeight, 1);
            _topSprite.gameObject.SetActive(false);
        }

        if (tileSpritePrefab != null)
        {
            _tileSpriteArray = new tk2dSprite[6];
            // Only six tiles are made, so at most six can show however large the stock is.
            for (int i = 0; i < 6; i++)
            {
                _tileSpriteArray[i] = Instantiate(tileSpritePrefab) as tk2dSprite;
                _tileSpriteArray[i].transform.parent = transform;
                _tileSpriteArray[i].transform.localPosition = new Vector3(0, 0, 1);
                _tileSpriteArray[i].gameObject.SetActive(false);

                _tileHeight = _tileSpriteArray[i].GetBounds().size.y;
                _maxYHeight += _tileHeight;
            }
        }
    }

    public void UpdateInstantly() {
        _updateInstantly = true;
    }

    public virtual void Update()
    {
        // Time since the last visit only accrues while the pile has stock; GiveLabourerResources
        // takes 20 seconds off it.
        if (resourceAmount > 0) {
            timeSinceLastVisited += Time.deltaTime; 
        }

        // Layout runs only while the amount differs from the last settled amount, and only when a
        // top sprite exists.
        if (resourceAmount != _previousResourceAmount && _topSprite != null)
        {
            float totalHeightToMoveUp = _maxYHeight - _defaultYHeight;

            int resourcesPerTile = 12;
            // Integer division comes first: maxResources 60 gives 60 / 15 = 4, so 48. A
            // maxResources below 15 gives 0, and the pile stays at its empty height.
            int maxNumberOfTiles = resourcesPerTile * (resourcePileData.maxResources / 15);

            float spriteSize = 0;
            if (maxNumberOfTiles != 0)
            {
                //12 is the number of Resources per tile
                spriteSize = (1.0f / (float)maxNumberOfTiles) * (float)resourceAmount;
            } 

            spriteSize = Mathf.Clamp(spriteSize, 0.0f, 1.0f);

            // Worked case: empty height 53 and tiles 16 high give _maxYHeight 96 and a travel of
            // 43; 24 of 48 gives spriteSize 0.5 and a target of 74.5.
            float finalHeight = _defaultYHeight + (totalHeightToMoveUp * spriteSize);
            float y = finalHeight - _topSprite.transform.localPosition.y;
            float maxMovement = 20.0f * Time.deltaTime;

            float newYPosition = _topSprite.transform.localPosition.y;

            // The sprite moves at most 20 units per second. Once it is within one step, or after
            // UpdateInstantly, it snaps to the target and records the amount, which stops layout
            // until the amount changes again.
            if(y > maxMovement && !_updateInstantly) 
            {
                newYPosition += maxMovement;
            }
            else if (y < (maxMovement * -1.0f) && !_updateInstantly) 
            {
                newYPosition -= maxMovement;
            }
            else {
                newYPosition = finalHeight;
                _previousResourceAmount = resourceAmount;
                _updateInstantly = false;
            }

            _topSprite.transform.localPosition = new Vector3(0, newYPosition, 0);

            // The top sprite hides only when it sits exactly at the empty height.
            if (newYPosition == _defaultYHeight)
            {
                _topSprite.gameObject.SetActive(false);
            }
            else
            {
                _topSprite.gameObject.SetActive(true);
            }

            //Offset Topsprite
            float offsetSpriteHeight = newYPosition - (_topSprite.GetBounds().size.y * 0.5f);

            if (_tileSpriteArray != null)
            {
                // Counts the whole tiles that fit below the top sprite's lower edge: in the worked
                // case (74.5 - 5) / 16 floors to 4 tiles.
                int numberOfSprites = Mathf.FloorToInt(offsetSpriteHeight / _tileHeight);

                for (int i = 0; i < _tileSpriteArray.Length; i++)
                {
                    if (i < numberOfSprites)
                    {
                        _tileSpriteArray[i].gameObject.SetActive(true);

                        float yPos = newYPosition;
                        yPos -= _topSprite.GetBounds().size.y * 0.5f;
                        // Each tile is centred one tile lower than the one before, starting
                        // directly under the top sprite.
                        yPos -= (_tileHeight * (i + 0.5f));

                        _tileSpriteArray[i].gameObject.transform.localPosition = new Vector3(0.0f, yPos, 0.0f);
                    }
                    else
                    {
                        _tileSpriteArray[i].gameObject.SetActive(false);
                    }

                }
            }


        }
    }

    public bool CanGiveLabourerResources()
    {
        // The pile needs more than half an increment: with increments of 10, a stock of 5 is
        // refused and 6 is allowed.
        if (resourceAmount > resourcePileData.resourceIncrements * 0.5f)
        {
            return true;
        }
        return false;
    }

    public void GiveLabourerResources(ActorBehaviour labourer)
    {
        // An increment of 0 gives the whole stock, and any amount is capped at the stock so it
        // never goes negative.
        int amountToGive = resourcePileData.resourceIncrements;

        if (resourcePileData.resourceIncrements == 0)
        {
            amountToGive = resourceAmount;
        }

        if(amountToGive > resourceAmount)
        {
            amountToGive = resourceAmount;
        }

        labourer.GiveActorResources(amountToGive, resourcePileData.resourceType);

        resourceAmount -= amountToGive;

        // Time accrued since the last visit is cut by 20 seconds but not below 0.
        timeSinceLastVisited -= 20;
        if (timeSinceLastVisited < 0) {
            timeSinceLastVisited = 0;
        }

    }

    /// <summary>
    /// Maps each of five resource types to a RoomType; any other type gives RoomType.None.
    /// </summary>
    public static RoomType RoomTypeForResourceType(ResourceType resourceType)
    {
        RoomType roomType = RoomType.None;
        if(resourceType == ResourceType.ExaminedOldCoins){
                roomType =  RoomType.MintOffice;
        } else if (resourceType == ResourceType.Ingots){
                roomType =  RoomType.MeltingHouse;
        } else if (resourceType == ResourceType.RefinedIngots){
                roomType =  RoomType.BeatingHouse;
        } else if (resourceType == ResourceType.Blanks){
                roomType =  RoomType.BlankingHouse;
        } else if (resourceType == ResourceType.NewCoins){
            roomType = RoomType.CoiningHouse;
        }

        return roomType;

        
    }

    public bool CanTakeResourcesFromLabourer(ResourceType type, int amount)
    {
        if (resourcePileData.resourceType == type)
        {
            // A maxResources of 0 means deliveries from labourers have no cap.
            if (
                (resourceAmount + amount <= resourcePileData.maxResources) ||
                resourcePileData.maxResources == 0
               )
            {
                return true;
            }
        }

        return false;
    }

    public virtual void TakeResourcesFromLabourer(ActorBehaviour labourer)
    {
        int amountToGive = labourer.resourceAmount;

        labourer.TakeActorResources(amountToGive);

        resourceAmount += amountToGive;
    }

    public void UseResourceForProduction(int amount)
    {
        if (resourcePileData.unlimitedResources)
        {
            return;
        }
        resourceAmount -= amount;
    }

    public bool CanUseResourcesForProduction()
    {
        if (resourceAmount <= 0 && !resourcePileData.unlimitedResources)
        {
            return false;
        }
        return true;
    }

    public bool CanReceiveResourcesFromProduction(int amount)
    {
        // Production output must keep the stock at or below maxResources.
        if ((resourceAmount + amount) > resourcePileData.maxResources)
        {
            return false;
        }
        return true;
    }

    public void ReceiveResourcesFromProduction(int amount)
    {
        resourceAmount += amount;
    }

    void OnDestroy()
    {
        Debug.Log("Resource Pile Destroyed");
        tileSpritePrefab = null;
        topSpritePrefab = null;
    }
}
