/*
 * Builds a shuffled 52-card deck and hands its cards out one at a time in shuffled order.
 */
using System;
using System.Collections.Generic;

namespace Hearts
{
    public class Deck
    {

        private Queue<Card> cards;

        public Deck(){

            List<Card> cardsToShuffle = new List<Card>(52);
            
            // Four suits cast from 0 to 3, each with values 2 through 14, give 13 cards per suit.
            for(int i=0;i<4;i++){
                Suit suit = (Suit)i;
                for(int j=2;j<15;j++){
                    Card card = new Card(suit, j);
                    cardsToShuffle.Add(card);
                }
            }

            // A new Random seeded from the clock, so each deck is shuffled differently.
            Random r = new Random();
            // Each position is swapped with a random index drawn from itself to the end of the list.
            for (int i = 0; i < cardsToShuffle.Count;i++){
                int index = r.Next(i, cardsToShuffle.Count);
                Card swap = cardsToShuffle[index];
                cardsToShuffle[index] = cardsToShuffle[i];
                cardsToShuffle[i] = swap;
                
            }

            // A queue makes Deal return the cards in shuffled order.
            cards = new Queue<Card>(52);

            for(int i=0;i<cardsToShuffle.Count;i++){
                cards.Enqueue(cardsToShuffle[i]);
            }
        }


    
        public bool IsEmpty(){
            return cards.Count == 0;
        }


        /// <summary>
        /// Queue.Dequeue throws InvalidOperationException on an empty deck, so callers check
        /// IsEmpty first.
        /// </summary>
        public Card Deal(){

            return cards.Dequeue();
        }
    }
}
