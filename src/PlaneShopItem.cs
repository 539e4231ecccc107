using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One plane in the shop: shows its price, or "Owned", and a lock while it is not available.
/// </summary>
public class PlaneShopItem : MonoBehaviour {

	public bool available;
	public int price;
	public Text priceText;
	public GameObject lockObject;

	public void Refresh()
	{
		priceText.text = available ? "Owned" : price.ToString ();
		lockObject.SetActive (!available);
	}
}
