/*
 * The human player: cards are shown face up in two rows at the bottom, chosen for passing by
 * selection and played by dragging.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace Hearts
{
    public class MePlayer : Player
    {

        /// <summary>
        /// The name "Me" is what CenterPiece matches to place this player's cards.
        /// </summary>
        public MePlayer(Grid root){
            this.layoutRoot = root;
            name = "Me";

        }


        /// <summary>
        /// Makes each card selectable; the Pass button later checks that three are selected.
        /// </summary>
        public override void SelectCardsToPass()
        {
            foreach (Card card in hand) {
                card.EnableSelection();
            }
        }



        /// <summary>
        /// Cards 1 to 7 go in a row at y 620 starting at x 12, and cards 8 to 13 at y 710 starting
        /// at x 42, each 65 apart. A 13-card hand spans x 12 to 402 on top and 42 to 367 below.
        /// Shorter hands just leave slots empty.
        /// </summary>
        public override void Paint() {

            int x = 12;
            int y = 620;

            for (int i = 0; i < 7; i++)
            {
                if (i < hand.Count)
                {
                    Card card = hand[i];

                    card.Paint(layoutRoot, x, y,true,true);

                    x += 65;
                }
            }


            x = 42;
            y = 710;

            for (int i = 7; i < 13; i++)
            {
                if (i < hand.Count)
                {
                    Card card = hand[i];

                    card.Paint(layoutRoot, x, y, true, true);

                    x += 65;
                }
            }


        }


        /// <summary>
        /// Ignores the trick and the flags; it enables dragging, and the choice returns through
        /// CardDragCompleted, where IsLegalCard is applied.
        /// </summary>
        internal override void ChooseCard(List<Card> list, bool isFirstRound, bool heartsBroken)
        {
            foreach (Card card in hand) {
                card.EnableDrag();
            }

        }

        internal override void DisableDrag()
        {
            foreach (Card card in hand)
            {
                card.DisableDrag();
            }
        }
    }
}
