using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace FreeCell
{
    /// <summary>
    /// The card table: deals Suits x 13 cards round Stacks piles beside Cells free cells and one
    /// foundation a suit, moves a clicked card by FreeCell's rules, undoes moves and raises winner
    /// once every card lies on its foundation.
    /// </summary>
    public class FreeCellBehavior : MonoBehaviour
    {
        public static FreeCellBehavior Instance;

        public static int Cells = 4;
        public static int Suits = 4;
        public static int Stacks = 8;

        public static event Action winner;

        static readonly string[] _rank_Names = { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };

        [SerializeField]
        List<Sprite> _card_Shirts;

        List<Transform> _stacks = new List<Transform>();
        List<Transform> _cells = new List<Transform>();
        List<Transform> _foundations = new List<Transform>();
        List<Card> _cards = new List<Card>();

        // Each move keeps the card and the pile or cell it came from.
        Stack<KeyValuePair<Card, Transform>> _moves = new Stack<KeyValuePair<Card, Transform>>();
        bool _won;

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Ends the previous deal and deals a new one; the same seed and shape give the same table.
        /// </summary>
        public IEnumerator NewGame(int seed)
        {
            foreach (Transform pile in _stacks.Concat(_cells).Concat(_foundations))
            {
                Destroy(pile.gameObject);
            }

            _stacks = Create_Piles("Stack", Stacks);
            _cells = Create_Piles("Cell", Cells);
            _foundations = Create_Piles("Foundation", Suits);
            _cards = new List<Card>();
            _moves.Clear();
            _won = false;

            for (int suit = 0; suit < Suits; suit++)
            {
                for (int rank = 1; rank <= 13; rank++)
                {
                    Card card = new GameObject(_rank_Names[rank - 1] + "-" + suit).AddComponent<Card>();
                    card.gameObject.AddComponent<SpriteRenderer>();
                    card.Suit = suit;
                    card.Rank = rank;
                    _cards.Add(card);
                }
            }

            System.Random random = new System.Random(seed);
            List<Card> deck = new List<Card>(_cards);
            for (int i = deck.Count - 1; i > 0; i--)
            {
                int j = random.Next(i + 1);
                Card swap = deck[i];
                deck[i] = deck[j];
                deck[j] = swap;
            }

            for (int i = 0; i < deck.Count; i++)
            {
                deck[i].transform.SetParent(_stacks[i % Stacks]);
            }

            Update_Cards();

            yield break;
        }

        List<Transform> Create_Piles(string name, int count)
        {
            List<Transform> piles = new List<Transform>();
            for (int i = 0; i < count; i++)
            {
                Transform pile = new GameObject(name + (i + 1)).transform;
                pile.SetParent(transform);
                piles.Add(pile);
            }
            return piles;
        }

        static Card Top(Transform pile)
        {
            return pile.childCount > 0 ? pile.GetChild(pile.childCount - 1).GetComponent<Card>() : null;
        }

        /// <summary>
        /// Moves the top card of a pile or a card in a free cell to the first place that takes it;
        /// false when it may not move or nothing takes it.
        /// </summary>
        public bool Move(Card card)
        {
            Transform from = card.transform.parent;
            bool in_Cell = _cells.Contains(from);

            if (!in_Cell && (!_stacks.Contains(from) || Top(from) != card))
                return false;

            Transform to = Find_Place(card, from, in_Cell);
            if (to == null)
                return false;

            card.transform.SetParent(to);
            _moves.Push(new KeyValuePair<Card, Transform>(card, from));

            if (!_won && _foundations.Sum(f => f.childCount) == _cards.Count)
            {
                _won = true;
                if (winner != null)
                    winner();
            }
            return true;
        }

        Transform Find_Place(Card card, Transform from, bool in_Cell)
        {
            // A foundation holds one suit from the ace up, so its count is the rank it has reached.
            Transform foundation = _foundations[card.Suit];
            if (foundation.childCount == card.Rank - 1)
                return foundation;

            foreach (Transform stack in _stacks)
            {
                Card top = Top(stack);
                if (top != null && top.Rank == card.Rank + 1 && top.Red != card.Red)
                    return stack;
            }

            // A card alone in its pile gains nothing from an empty one.
            foreach (Transform stack in _stacks)
            {
                if (stack.childCount == 0 && (in_Cell || from.childCount > 1))
                    return stack;
            }

            if (!in_Cell)
            {
                foreach (Transform cell in _cells)
                {
                    if (cell.childCount == 0)
                        return cell;
                }
            }
            return null;
        }

        public void Undo()
        {
            if (_moves.Count > 0)
            {
                KeyValuePair<Card, Transform> move = _moves.Pop();
                move.Key.transform.SetParent(move.Value);
            }
        }

        /// <summary>
        /// Gives every card the back chosen with Select_Card_Shirt.
        /// </summary>
        public void Update_Cards()
        {
            foreach (Card card in _cards)
            {
                card.GetComponent<SpriteRenderer>().sprite = _card_Shirts[PlayerPrefs.GetInt("Card_Shirt")];
            }
        }
    }
}
