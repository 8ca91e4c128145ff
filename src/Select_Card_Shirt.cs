/*
 * Keeps one card back selected from _cards_Shirt. Start links every Card_Shirt to this owner and
 * then selects the one saved under the Card_Shirt key in PlayerPrefs, or the first if none is
 * saved. Selecting lowers the previous card by 25 units, raises the new one by 25 and saves its
 * index.
 */
using System.Collections.Generic;
using UnityEngine;

public class Select_Card_Shirt : MonoBehaviour {

    [SerializeField]
    List<Card_Shirt> _cards_Shirt;

    Card_Shirt _current_Card_Shirt;

    void Start()
    {
        Initialize();
        Check_Select();
    }

    void Initialize()
    {
        for (int i = 0; i < _cards_Shirt.Count; i++)
        {
            _cards_Shirt[i].Initialize(this);
        }
    }

    void Check_Select()
    {
        if (_current_Card_Shirt == null)
        {
            if (PlayerPrefs.HasKey("Card_Shirt"))
            {
                // The saved index is used directly, so it must lie within the list.
                Set_Card_Shirt(_cards_Shirt[PlayerPrefs.GetInt("Card_Shirt")]);
            }
            else
            {
                Set_Card_Shirt(_cards_Shirt[0]);
            }
        }
    }

    int Get_Index(Card_Shirt card_Shirt)
    {
        for (int i = 0; i < _cards_Shirt.Count; i++)
        {
            if(_cards_Shirt[i] == card_Shirt)
            {
                return i;
            }
        }

        // A card that is not in the list logs an error and falls back to index 0.
        Debug.LogError("Null");

        return 0;
    }

    public void Set_Card_Shirt(Card_Shirt card_Shirt)
    {
        if(_current_Card_Shirt != null)
        {
            _current_Card_Shirt.Card_Transform.position = new Vector3(_current_Card_Shirt.Card_Transform.position.x,
            _current_Card_Shirt.Card_Transform.position.y - 25, _current_Card_Shirt.Card_Transform.position.z);
        }

        _current_Card_Shirt = _cards_Shirt[Get_Index(card_Shirt)];
       
        _current_Card_Shirt.Card_Transform.position = new Vector3(_current_Card_Shirt.Card_Transform.position.x,
            _current_Card_Shirt.Card_Transform.position.y + 25, _current_Card_Shirt.Card_Transform.position.z);

        PlayerPrefs.SetInt("Card_Shirt", Get_Index(card_Shirt));
    }
}
