/*
 * Keeps the plane shop items, indexed by plane id, and tracks each plane's unlocked state through
 * the item's available flag. SetUnlockedPlanes and GetUnlockedPlaneIds convert that state to and
 * from a list of indices. BuyPlane checks the price against PlayerProfile and charges through it.
 */
using UnityEngine;

public class Planes : MonoBehaviour
{
    public PlaneShopItem[] planes;

    public void SetUnlockedPlanes(System.Collections.Generic.List<int> unlockedPlaneIds)
    {
        // Each id is used directly as an array index, so an id outside the array throws.
        foreach(int id in unlockedPlaneIds)
        {
            planes[id].available = true;
            planes[id].Refresh();
        }
    }

    public System.Collections.Generic.List<int> GetUnlockedPlaneIds()
    {
        System.Collections.Generic.List<int> unlockedPlanes = new System.Collections.Generic.List<int>();
        for (int i = 0; i < planes.Length; i++)
        {
            if (planes[i].available)
                unlockedPlanes.Add(i);
        }
        return unlockedPlanes;
    }

    public bool BuyPlane(int planeId)
    {
        // Purchases are refused for an invalid id, a plane that is already available, or too few
        // points.
        if (planeId < 0 || planeId > planes.Length - 1)
            return false;
        PlaneShopItem shopItem = planes[planeId];
        if (shopItem.available)
            return false;
        if (PlayerProfile.instance.Points < shopItem.price)
            return false;
        // PlayerProfile gets a further say before the item is unlocked and charged.
        if (PlayerProfile.instance.CanBuyPlane(planeId, shopItem.price))
        {
            shopItem.available = true;
            shopItem.Refresh();
            PlayerProfile.instance.BuyPlane(planeId, shopItem.price);
            return true;
        }
        return false;
    }

    public void Reset()
    {
        // The loop starts at 1, so plane 0 is never locked by a reset.
        for (int i = 1; i < planes.Length; i++)
        {
            PlaneShopItem shopItem = planes[i];
            shopItem.available = false;
            shopItem.Refresh();
        }
    }
}
