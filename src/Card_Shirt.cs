/*
 * Represents one clickable card-back choice. Initialize caches its RectTransform and sprite and
 * links it to its Select_Card_Shirt owner. A click makes it the selected back and, when a FreeCell
 * game instance exists, asks that game to refresh its cards.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Card_Shirt : MonoBehaviour, IPointerClickHandler
{
    Select_Card_Shirt _select_Card_Shirt;

    public RectTransform Card_Transform { get; set; }
    public Sprite Card_Sprite { get; set; }

    public void Initialize(Select_Card_Shirt select_Card_Shirt)
    {
        _select_Card_Shirt = select_Card_Shirt;

        Card_Transform = GetComponent<RectTransform>();
        Card_Sprite = GetComponent<Image>().sprite;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        _select_Card_Shirt.Set_Card_Shirt(this);

        if (FreeCell.FreeCellBehavior.Instance != null)
        {
            FreeCell.FreeCellBehavior.Instance.Update_Cards();
        }
    }
}
