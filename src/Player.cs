/*
 * Holds the state that every seat shares: a name, the hand, the cards taken in tricks, and the
 * table's event handler. Pass selection works in three steps: SelectCardsToPass marks cards,
 * PopSelectedCards takes them out, and AcceptPass puts received cards into another hand. The hand
 * must be set through SetHand before any member that reads it. The table handler must be set
 * before ChooseCard runs in a subclass.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Hearts
{
    public class Player
    {
        public string name;
        protected Grid layoutRoot;
        protected List<Card> hand;
        /// <summary>
        /// Created on the first AddDiscard call and cleared between rounds; Scoreboard counts
        /// points from it.
        /// </summary>
        public List<Card> discard;

        protected CardTable.TableEventHandler handler;

        public void SetHand(List<Card> cards)
        {
            // Keeps the caller's list itself, so later changes made through this player show up in
            // that same list.
            this.hand = cards;
        }

        public void SetHandler(CardTable.TableEventHandler handler)
        {
            this.handler = handler;
        }

        public virtual void SelectCardsToPass() { }

        public virtual void Paint()
        {
        }

        internal int GetSelectedCount()
        {
            int pickedCards = 0;
            foreach (Card card in hand)
            {
                if (card.isSelected)
                    pickedCards++;
            }
            return pickedCards;
        }

        /// <summary>
        /// Walks from the end so that removing a card does not shift the indices still to be
        /// visited. The selected cards come out in reverse hand order.
        /// </summary>
        internal List<Card> PopSelectedCards()
        {
            List<Card> selectedCards = new List<Card>(3);
            // Do it manually to avoid order mod
            for (int i = this.hand.Count - 1; i >= 0; i--)
            {
                Card card = this.hand[i];
                if (card.isSelected)
                {
                    hand.Remove(card);
                    selectedCards.Add(card);
                }
            }

            return selectedCards;
        }

        internal void AcceptPass(List<Card> cards)
        {
            foreach (Card card in cards)
            {
                // Clears the selection mark the giver set, so GetSelectedCount on this hand does
                // not count received cards.
                card.isSelected = false;
                hand.Add(card);
            }
        }

        internal void SortHand()
        {
            // Uses Card's own ordering.
            hand.Sort();
        }

        internal bool HasTwoOfClubs()
        {
            foreach (Card card in hand)
            {
                if (card.value == 2 && card.suit == Suit.Clubs)
                    return true;
            }
            return false;
        }

        internal virtual void ChooseCard(List<Card> list, bool isFirstRound, bool heartsBroken)
        {
        }

        internal void RemoveCard(Card card)
        {
            hand.Remove(card);
        }

        /// <summary>
        /// Adds each trick to the same list across calls, so points build up until ClearDiscard
        /// runs.
        /// </summary>
        internal void AddDiscard(List<Card> list)
        {
            if (discard == null)
                discard = new List<Card>();

            discard.AddRange(list);
        }

        internal virtual void DisableDrag() { }

        internal virtual void DisablePass()
        {
            foreach (Card card in hand)
            {
                card.DisableSelection();
            }
        }

        internal int CardCount()
        {
            return hand.Count;
        }

        internal void ClearDiscard()
        {
            if (discard != null)
                discard.Clear();
        }

        internal virtual bool HasSuit(Suit suit)
        {
            foreach (Card card in hand)
            {
                if (card.suit == suit)
                    return true;
            }
            return false;
        }
    }
}
