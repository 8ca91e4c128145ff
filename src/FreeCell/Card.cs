using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace FreeCell
{
    /// <summary>
    /// A card of the table; a click asks FreeCellBehavior to move it and raises action when it moved.
    /// </summary>
    public class Card : MonoBehaviour, IPointerClickHandler
    {
        public static event Action action;

        public int Suit;
        public int Rank;

        // Odd suits are red, even ones black.
        public bool Red
        {
            get { return Suit % 2 == 1; }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (FreeCellBehavior.Instance.Move(this) && action != null)
            {
                action();
            }
        }
    }
}
