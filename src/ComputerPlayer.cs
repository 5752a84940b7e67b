/*
 * Drives one computer-controlled seat (North, East or West) on top of the shared Player hand
 * logic. For the pass, it marks three distinct random cards as selected, and the table then
 * collects them through PopSelectedCards. ChooseCard picks a card by simple rules: follow the led
 * suit below the highest card already played, otherwise play high or discard the heaviest card, or
 * lead from a random suit. Every branch removes the card from the hand before reporting it through
 * handler.CardChoosen. Paint lays the remaining cards out in a row at a fixed position for the
 * seat.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Hearts
{
    public class ComputerPlayer : Player
    {
        private PlayerSide side;

        public ComputerPlayer(Grid root, PlayerSide side)
        {
            this.layoutRoot = root;
            this.side = side;

            // Any other side leaves name unset, since South is not given a name here.
            if (this.side == PlayerSide.North)
                name = "North";
            else if (this.side == PlayerSide.East)
                name = "East";
            else if (this.side == PlayerSide.West)
                name = "West";
        }

        public override void SelectCardsToPass()
        {
            Select3Random();
        }

        /// <summary>
        /// Each later index is redrawn until it differs from the earlier ones, so three different
        /// cards are selected.
        /// </summary>
        private void Select3Random()
        {
            Random random = new Random();
            int index = random.Next(hand.Count);
            hand[index].Select(false);
            int index2 = index;

            while (index2 == index)
            {
                index2 = random.Next(hand.Count);
            }
            hand[index2].Select(false);
            int index3 = index2;

            while (index3 == index2 || index3 == index)
            {
                index3 = random.Next(hand.Count);
            }
            hand[index3].Select(false);
        }

        internal override void ChooseCard(List<Card> list, bool isFirstRound, bool heartsBroken)
        {
            if (list.Count > 0)
            {
                // The first card in the list sets the led suit. Only cards of that suit count
                // toward the highest value, so a higher card of another suit does not raise it.
                Suit actsuit = list[0].suit;
                int high = list[0].value;

                foreach (Card card in list)
                {
                    if (card.suit == actsuit && card.value > high)
                        high = card.value;
                }

                if (HasSuit(actsuit))
                {
                    Card low = null;
                    // Ducks with a card below the current winner when it can, so this player does
                    // not take the trick; otherwise it must follow suit and plays GetHigh's card.
                    if (CanPlayLower(actsuit, high, out low))
                    {
                        hand.Remove(low);
                        handler.CardChoosen(low, this);
                    }
                    else
                    {
                        Card h = GetHigh(actsuit);
                        hand.Remove(h);
                        handler.CardChoosen(h, this);
                    }
                }
                else
                {
                    // Void in the led suit, it discards whichever card reports the greatest
                    // weight; the first-round flag is passed through to the weight.
                    Card h = GetHighWeightCard(isFirstRound);
                    hand.Remove(h);
                    handler.CardChoosen(h, this);
                }
            }
            else
            {
                // On the first trick the lead is always hand[0]. Later leads use a random suit,
                // and keep hand[0] if the hand holds none of it.
                Card card = hand[0];
                if (isFirstRound == false)
                {
                    Suit suit = ChooseRandomSuit(heartsBroken);
                    if (HasSuit(suit))
                        card = GetLow(suit);
                }

                hand.Remove(card);
                handler.CardChoosen(card, this);
            }
        }

        /// <summary>
        /// Returns the first card of the suit in hand order, so it is the lowest only if the hand
        /// is kept sorted; it falls back to hand[0].
        /// </summary>
        private Card GetLow(Suit suit)
        {
            foreach (Card card in hand)
            {
                if (card.suit == suit)
                    return card;
            }
            return hand[0];
        }

        /// <summary>
        /// With hearts unbroken, Next(3) yields 0 to 2, so hearts (3) cannot be chosen. Once they
        /// are broken, Next(4) allows them.
        /// </summary>
        private Suit ChooseRandomSuit(bool heartsBroken)
        {
            Suit suit = Suit.Clubs;
            Random random = new Random();
            int r = random.Next(heartsBroken ? 4 : 3);
            if (r == 1)
                suit = Suit.Diamonds;
            else if (r == 2)
                suit = Suit.Spades;
            else if (r == 3)
                suit = Suit.Hearts;
            return suit;
        }

        private Card GetHighWeightCard(bool isFirstRound)
        {
            Card high = hand[0];
            foreach (Card card in hand)
            {
                if (card.GetWeight(isFirstRound) > high.GetWeight(isFirstRound))
                    high = card;
            }
            return high;
        }

        /// <summary>
        /// Keeps overwriting, so it returns the last card of the suit in hand order, or null if
        /// there is none. ChooseCard calls it only after HasSuit is true.
        /// </summary>
        private Card GetHigh(Suit suit)
        {
            Card high = null;
            foreach (Card card in hand)
            {
                if (card.suit == suit)
                {
                    high = card;
                }
            }
            return high;
        }

        /// <summary>
        /// Like GetHigh, this keeps the last matching card in hand order, here the last one whose
        /// value is below high.
        /// </summary>
        private bool CanPlayLower(Suit suit, int high, out Card lower)
        {
            lower = null;
            bool yes = false;

            foreach (Card card in hand)
            {
                if (card.suit == suit && card.value < high)
                {
                    yes = true;
                    lower = card;
                }
            }

            return yes;
        }

        public override void Paint()
        {
            int x = 0;
            int y = 0;

            // Each seat starts at its own offset and steps 30 to the right per card. North passes
            // true to Card.Paint, and the other sides pass false.
            if (this.side == PlayerSide.West)
            {
                x = 180;
                y = 5;
            }
            else if (this.side == PlayerSide.North)
            {
                x = 35;
                y = 85;
            }
            else if (this.side == PlayerSide.East)
            {
                x = 180;
                y = 395;
            }

            foreach (Card c in hand)
            {
                c.Paint(layoutRoot, x, y, this.side == PlayerSide.North, false);
                x += 30;
            }
        }
    }
}
