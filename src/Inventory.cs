/*
 * Holds one item per car. Picking up a gift chooses an item, then a cycle shows other listing
 * items for a while before settling on it; afterwards a random AI delay starts and toggleEnded is
 * true for one frame. During the cycle, currentItem reports the item on display rather than the
 * chosen one. Activate spawns the item's prefab, sends an OnItemUse message and empties the slot.
 */
using UnityEngine;
using System.Collections;

public class Inventory : MonoBehaviour
{
    // not for editing, for items/ai debug, forces a specific item
    public int force = -1;
    public RacePosition racePosition;

    Item _currentItem;
    Item _cyclingItem;

    public Item currentItem
    {
        get
        {
            if (_cycling)
                return _cyclingItem;
            else
                return _currentItem;
        }
        set
        {
            _currentItem = value;
            // The setter also mirrors the value into myItem, and it always writes the chosen item,
            // never the one on display.
            myItem = value;
        }
    }

    public bool hasItem
    {
        // Checks the chosen item directly, so it is true during the cycle even while currentItem
        // shows another.
        get { return !(_currentItem == null); }
    }

    Timer itemTimer;

    //for debugging
    public Item myItem;

    ItemListing listing;

    ManagedClip pickupSound;
    ManagedClip cycleSound;
    public string pickupSoundID = "pickupitemadded";
    public string cycleSoundID = "itemtoggle";

    public bool blockPickup = false;
    bool _cycling;
    bool _toggleEnded;
    public bool toggleEnded {
        get
        {
            return _toggleEnded;
        }
    }

    VehicleSetup vehicleSetup;

    IEnumerator Start()
    {
        // Waits for additive scene loading before searching for the item listing by tag.
        yield return AdditiveSceneLoader.WaitForLoading();
        
        var go = GameObject.FindWithTag("ItemListing");
        if (go != null)
        {
            listing = go.GetComponent<ItemListing>();
        }
        vehicleSetup = gameObject.GetComponent<VehicleSetup>();
        pickupSound = ManagedAudio.GetClip(pickupSoundID);
        cycleSound = ManagedAudio.GetClip(cycleSoundID);
    }

    public float minimumPickupInterval = 1.0f;
    float lastPickup = float.NegativeInfinity;

    public bool CanPickup()
    {
        // lastPickup starts at negative infinity, so the first gift is accepted unless pickups are
        // blocked.
        return Time.time - lastPickup > minimumPickupInterval && !blockPickup;
    }

    public void FoundGift()
    {
        if (!CanPickup())
        {
            return;
        }

        // Recorded before the hasItem check, so a gift hit while holding an item still restarts
        // the interval.
        lastPickup = Time.time;

        if (hasItem)
        {
            return;
        }

        // force at 0 or above takes that listing index, and below 0 picks randomly for this
        // vehicle and race position.
        if (force > -1)
        {
            currentItem = listing.items[force];
        }
        else if (force < 0.0f)
        {
            currentItem = listing.PickRandom(GetComponent<CarInterface>().vehicleID, GetComponent<RacePosition>());
        }
        else
        {
            return;
        }

        StartCoroutine("CycleItems");
    }

    IEnumerator CycleItems()
    {
        yield return StartCoroutine("CycleItemsImpl");
        pickupSound.PlayOnce(gameObject);

        var ic = currentItem.spawnedObjectPrefab.GetComponent<ItemController>();

        //create a timer to activate AI behaviour
        var wait = ic.minWait + (ic.maxWait - ic.minWait) * Random.value;

        itemTimer = new Timer(
            ic.minWait < 0.0f
            ? float.PositiveInfinity
            : wait);

        // Stays true for one frame after the cycle ends.
        _toggleEnded = true;
        yield return null;
        _toggleEnded = false;
    }

    IEnumerator CycleItemsImpl()
    {
        _cycling = true;
        // The display starts at a random listing index and steps through the list in order,
        // wrapping at the end.
        int index = (int)(Mathf.Floor(Random.value * listing.items.Count));
        _cyclingItem = listing.items[index];       

        float cycleTime = 0.1f;

        var start = new Timer(2.5f);
        while (start)
        {
            yield return new WaitForSeconds(cycleTime);
            // The step delay is progress squared, with a floor of 0.1 s, so progress 0.5 gives
            // 0.25 s; once it passes 0.7 the display settles on the chosen item.
            cycleTime = start.progress;
            cycleTime *= cycleTime;
            if (cycleTime < 0.1f)
            {
                cycleTime = 0.1f;
            }

            if (vehicleSetup.controlType == CarControlType.Player)
            {
                cycleSound.PlayOnce(gameObject);
            }

            yield return null;
            index++;
            index = (index % listing.items.Count);
            if (cycleTime > 0.7f)
            {
                _cyclingItem = _currentItem;
                _cycling = false;
                yield break;
            }
            _cyclingItem = listing.items[index];
            yield return null;
        }
        _cycling = false;
    }

    public bool AICondition()
    {
        if (currentItem == null)
        {
            return false;
        }

        // AI uses the item once the random wait has expired, whatever its own condition; before the
        // cycle ends there is no wait yet, and Activate ignores the call while cycling.
        if (!itemTimer)
        {
            return true;
        }

        return currentItem.spawnedObjectPrefab.GetComponent<ItemController>().AICondition(GetComponent<RacePosition>());
    }

    public void Activate()
    {
        // Items can't be used during the cycle or unless the car's RacePosition reports it mostly
        // grounded.
        if (currentItem == null || _cycling || !racePosition.mostlyGrounded)
        {
            return;
        }

        // Spawned 2 units above the car, facing its forward direction.
        var go =
            Instantiate(
                currentItem.spawnedObjectPrefab,
                transform.position + Vector3.up * 2.0f,
                Quaternion.LookRotation(transform.forward)
            ) as GameObject;

        var controller = go.GetComponent<ItemController>();

        controller.owner = gameObject;
        controller.Activate(gameObject);

        // DriverAnimation.OnItemUse receives this, and any other receiver is optional.
        SendMessage("OnItemUse", currentItem.type, SendMessageOptions.DontRequireReceiver);

        currentItem = null;
    }

}
