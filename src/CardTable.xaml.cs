/*
 * Runs a four-player card game on a phone page: the constructor builds the deck, the human player
 * and three computer players, deals, paints and asks every player to choose cards to pass. From
 * then on control moves through callbacks: the nested TableEventHandler receives taps, drags and
 * animation-finished signals from the players, cards, center piece and scoreboard, and calls back
 * into the page. PlayRound, TakeTurn and NextPlayer share currentPlayer, isFirstRound and
 * heartsBroken. A trick is four ChooseCard and CardAnimationComplete cycles, then a timed discard
 * to the trick winner. When the current player has no cards left the scoreboard is shown, and its
 * completion deals the next hand.
 */
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using System.Collections.Generic;
using System;
using System.Windows.Input;
using System.Windows.Threading;


namespace Hearts
{
    public partial class CardTable : PhoneApplicationPage
    {

        private Deck deck;

        /// <summary>
        /// Seats in play order; NextPlayer rotates Me, West, North, East and back to Me.
        /// </summary>
        private Player Me;
        private Player West;
        private Player North;
        private Player East;

        private CenterPiece centerPiece;

        /// <summary>
        /// Created after the four players because its constructor copies their references.
        /// </summary>
        private TableEventHandler handler;

        private Scoreboard scoreBoard;
        /// <summary>
        /// True from each deal until the first trick is discarded; it picks the 2 of clubs holder
        /// as leader and limits what may be played on that trick.
        /// </summary>
        private bool isFirstRound;

        /// <summary>
        /// Player who must act next; after a trick it is moved to the trick winner, who then leads.
        /// </summary>
        private Player currentPlayer;

        /// <summary>
        /// Set by TableEventHandler whenever a heart is played, and cleared at each new hand.
        /// </summary>
        private Boolean heartsBroken;

        
        
        public CardTable()
        {
            InitializeComponent();

            deck = new Deck();

            Me = new MePlayer(ContentPanel);
            West = new ComputerPlayer(ContentPanel,PlayerSide.West);
            North = new ComputerPlayer(ContentPanel,PlayerSide.North);
            East = new ComputerPlayer(ContentPanel,PlayerSide.East);

            // Must follow the player construction, since TableEventHandler reads table.Me, West,
            // North and East when it is built.
            handler = new TableEventHandler(this);

            Me.SetHandler(handler);
            West.SetHandler(handler);
            North.SetHandler(handler);
            East.SetHandler(handler);

            // CenterPiece needs the handler so its Pass button and animations can report back.
            centerPiece = new CenterPiece(handler,ContentPanel);

            // The first hand always passes left; later hands come from CenterPiece.NextPhase.
            centerPiece.SetPhase(GamePhase.PassLeft);

            isFirstRound = true;

            scoreBoard = new Scoreboard(ContentPanel,handler);
               

            Deal();

            Paint();

            SelectCards();
        }

        

        /// <summary>
        /// Deals one card at a time to Me, West, North and East until the deck is empty; a fresh
        /// Deck holds 52 cards, so each hand gets 13.
        /// </summary>
        private void Deal()
        {
            
            List<Card> meCards = new List<Card>(13);
            List<Card> westCards = new List<Card>(13);
            List<Card> northCards = new List<Card>(13);
            List<Card> eastCards = new List<Card>(13);

            while (!deck.IsEmpty())
            {

                Card card = deck.Deal();
                // Each card gets the handler so its own events reach the table.
                card.SetHandler(handler);
                meCards.Add(card);

                card = deck.Deal();
                card.SetHandler(handler);
                westCards.Add(card);

                card = deck.Deal();
                card.SetHandler(handler);
                northCards.Add(card);
                
                card = deck.Deal();
                card.SetHandler(handler);
                eastCards.Add(card);

                
            }

            Me.SetHand(meCards);
            West.SetHand(westCards);
            North.SetHand(northCards);
            East.SetHand(eastCards);

            SortAllHands();
           
        }


        private void SortAllHands()
        {
            Me.SortHand();
            West.SortHand();
            North.SortHand();
            East.SortHand();
        }

        private void Paint()
        {
            Me.Paint();
            West.Paint();
            North.Paint();
            East.Paint();

            centerPiece.Paint();
        }

        private void SelectCards()
        {
            Me.SelectCardsToPass();
            West.SelectCardsToPass();
            North.SelectCardsToPass();
            East.SelectCardsToPass();
        }



        /// <summary>
        /// Starts or continues a trick; it is called after passing, at the start of a no-pass hand
        /// and after each discard.
        /// </summary>
        internal void PlayRound()
        {
            if (isFirstRound){
                // On the first trick of a hand the 2 of clubs holder leads; on later tricks
                // currentPlayer is already the last trick's winner.
                currentPlayer = WhoHasTwoOfClubs();
            }

            // Only currentPlayer's count is checked, at a trick boundary, to decide that the hand
            // is over.
            if (currentPlayer.CardCount() <= 0) {
                    
                    scoreBoard.Score(Me,West,North,East);

                    scoreBoard.Paint();

                
            }
            else
            {
                TakeTurn();
            }
        }


        /// <summary>
        /// With fewer than four cards in the trick, the current player is asked to play; its card
        /// comes back through CardChoosen and then CardAnimationComplete, which calls TakeTurn
        /// again.
        /// </summary>
        private void TakeTurn()
        {

             if(centerPiece.GetCards().Count<4){
                       
                currentPlayer.ChooseCard(centerPiece.GetCards(),isFirstRound,heartsBroken);
                    
             }
            else
            {

              // After the fourth card the trick stays visible for 1.5 seconds before it is
              // collected.
              DispatcherTimer dt = new DispatcherTimer();
              dt.Interval = new TimeSpan(0, 0, 0, 0, 1500);
              dt.Tick += (s, e) =>
              {

                  // Stopping on the first tick makes the timer fire only once.
                  dt.Stop();

                  if (isFirstRound)
                  {
                      isFirstRound = false;
                  }

                  // GetRoundWinner returns an index in play order. After the fourth card
                  // NextPlayer has rotated back to the leader, so stepping forward that many seats
                  // lands on the winner: leader West and index 2 gives West, North, East.
                  int winner = centerPiece.GetRoundWinner();

                  for (int i = 0; i < winner; i++)
                  {
                      NextPlayer();
                  }

                  // The winner keeps the trick's cards before the discard animation starts; the
                  // list is emptied later in DiscardAnimationComplete.
                  currentPlayer.AddDiscard(centerPiece.GetCards());

                  centerPiece.Discard(currentPlayer);

              };
                dt.Start();

              

            }

            
        }




        /// <summary>
        /// Any value other than the four seats leaves currentPlayer unchanged.
        /// </summary>
        private void NextPlayer()
        {
            if (currentPlayer == Me)
            {
                currentPlayer = West;
            }
            else if (currentPlayer == West)
            {
                currentPlayer = North;
            }
            else if (currentPlayer == North)
            {
                currentPlayer = East;
            }
            else if (currentPlayer == East)
            {
                currentPlayer = Me;
                
            }
        }



        /// <summary>
        /// Asks the seats in play order and returns null when no player reports holding the card.
        /// </summary>
        private Player WhoHasTwoOfClubs()
        {

            if (Me.HasTwoOfClubs())
            {
                return Me;
            }
            else if (West.HasTwoOfClubs())
            {
                return West;
            }
            else if (North.HasTwoOfClubs())
            {
                return North;
            }
            else if (East.HasTwoOfClubs())
            {
                return East;
            }

            return null;
        }

        /// <summary>
        /// Called when the scoreboard is closed; it resets per-hand state, advances the passing
        /// direction and deals a new deck.
        /// </summary>
        public void NextHand()
        {

            scoreBoard.Hide();
            heartsBroken = false;

            centerPiece.NextPhase();


            deck = new Deck();

            isFirstRound = true;


            Deal();

            Paint();

            // A pass phase waits for the Pass button; the no-pass phase goes straight to play.
            if (centerPiece.GetPhase() != GamePhase.MyTurn)
            {                
                SelectCards();
            }
            else
            {

                SortAllHands();

                // Setting MyTurn changes only the center prompt; CenterPiece keeps the passing
                // direction in its last phase.
                centerPiece.SetPhase(GamePhase.MyTurn);
                Paint();
                PlayRound();
                
            }


        }



        /// <summary>
        /// Decides whether the human player's card may be played. It checks Me's hand only, because
        /// it is called only from the drag handler.
        /// </summary>
        internal bool IsLegalCard(Card card)
        {
            if(centerPiece.GetCards().Count> 0){
                // The first card on the table sets the led suit.
                Suit suit = centerPiece.GetCards()[0].suit;
                

                if (card.suit == suit)
                {
                    return true;
                }

                // A card of another suit is refused while Me still holds the led suit.
                if (Me.HasSuit(suit))
                {
                    return false;
                }

                // When void in the led suit, any card except a heart or the spade valued 12 is
                // allowed; those two are allowed only after the first trick.
                if (card.suit != Suit.Hearts && (card.suit != Suit.Spades || card.value != 12))
                {                   
                    return true;
                }
                else if (!isFirstRound)
                {                   
                    return true;
                }

                

            }
            else if(isFirstRound == false)
            {
                // Leading after the first trick: a non-heart is always allowed, and a heart only
                // once hearts are broken or Me holds nothing but hearts.
                if (card.suit != Suit.Hearts)
                {
                    return true;
                }                
    
                if (heartsBroken)
                {
                   
                    return true;
                }

                if (!Me.HasSuit(Suit.Clubs) && !Me.HasSuit(Suit.Diamonds) && !Me.HasSuit(Suit.Spades))
                {
                   
                    return true;
                }
            }else if (card.suit == Suit.Clubs && card.value == 2)
            {
                return true;
            }
        
            return false;
        }

        /// <summary>
        /// Returns to the menu page by navigating forward.
        /// </summary>
        internal void Finish()
        {
            this.NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Bridges UI and animation events to the page. Being nested, it reads and changes the
        /// page's private fields directly.
        /// </summary>
        public class TableEventHandler
        {

            private Player me, west, north, east;
            private CardTable table;

            public TableEventHandler(CardTable table){

                this.table = table;
                me = table.Me;
                west = table.West;
                north = table.North;
                east = table.East;

            }


            /// <summary>
            /// Handles the Pass button; a tap does nothing unless the human has exactly three cards
            /// selected.
            /// </summary>
            public void TapPass(object sender, GestureEventArgs e)
            {

                if (table.centerPiece.GetPhase() == GamePhase.PassLeft)
                { 

                    if (me.GetSelectedCount() == 3)
                    {
                        // Pass left: Me to West, West to North, North to East, East to Me.
                        west.AcceptPass(me.PopSelectedCards());
                        north.AcceptPass(west.PopSelectedCards());
                        east.AcceptPass(north.PopSelectedCards());
                        me.AcceptPass(east.PopSelectedCards());
                        me.DisablePass();
                        west.DisablePass();

                        // After passing, hands are sorted, the center prompt is switched and play
                        // begins with the 2 of clubs holder.
                        table.SortAllHands();

                        table.centerPiece.SetPhase(GamePhase.MyTurn);
                        table.Paint();
                        table.PlayRound();

                    }

                }
                else if (table.centerPiece.GetPhase() == GamePhase.PassRight)
                {
                    if (me.GetSelectedCount() == 3)
                    {
                        // Pass right: Me to East, West to Me, North to West, East to North.
                        east.AcceptPass(me.PopSelectedCards());
                        me.AcceptPass(west.PopSelectedCards());
                        west.AcceptPass(north.PopSelectedCards());
                        north.AcceptPass(east.PopSelectedCards());
                        me.DisablePass();
                        east.DisablePass();

                        table.SortAllHands();

                        table.centerPiece.SetPhase(GamePhase.MyTurn);
                        table.Paint();
                        table.PlayRound();
                    }
                }
                else if (table.centerPiece.GetPhase() == GamePhase.PassAcross)
                {
                    if (me.GetSelectedCount() == 3)
                    {
                        // Pass across: Me to North, West to East, North to Me, East to West.
                        north.AcceptPass(me.PopSelectedCards());
                        east.AcceptPass(west.PopSelectedCards());
                        me.AcceptPass(north.PopSelectedCards());
                        west.AcceptPass(east.PopSelectedCards());
                        me.DisablePass();
                        north.DisablePass();

                        table.SortAllHands();

                        table.centerPiece.SetPhase(GamePhase.MyTurn);
                        table.Paint();
                        table.PlayRound();
                    }
                }

            }

            /// <summary>
            /// Entry point for every played card, from the computer players and from the human
            /// drag; it marks hearts broken and hands the card to the center for its animation.
            /// </summary>
            public void CardChoosen(Card card, Player currentPlayer)
            {
                if (card.suit == Suit.Hearts)
                {
                    table.heartsBroken = true;
                }
                
                table.centerPiece.PlayCard(card, currentPlayer);

            }

            /// <summary>
            /// A drop counts only if the card lies over the center area and IsLegalCard allows it;
            /// otherwise Paint moves the card back into its row in the hand.
            /// </summary>
            public void CardDragCompleted(Card card, ManipulationCompletedEventArgs e)
            {
                bool overlaps = table.centerPiece.OverlapsWith(card.border);

                if (overlaps && table.IsLegalCard(card))
                {
                    // Drag is turned off before the card leaves the hand so no second card can be
                    // dropped while it moves.
                    me.DisableDrag();
                    me.RemoveCard(card);
                    CardChoosen(card, me);
                    if (card.suit == Suit.Hearts)
                    {
                        table.heartsBroken = true;
                    }
                }
                else
                {

                    me.Paint();

                }
            }

            /// <summary>
            /// Called once the played card reaches its spot; the player's smaller hand is
            /// repainted, the turn passes on, and TakeTurn asks the next player or starts the trick
            /// timer after the fourth card.
            /// </summary>
            internal void CardAnimationComplete()
            {

                table.currentPlayer.SortHand();

                table.currentPlayer.Paint();


                table.NextPlayer();
                table.TakeTurn();

                
                
            }

            /// <summary>
            /// The trick cards are hidden and the list emptied before PlayRound, so TakeTurn sees
            /// fewer than four cards.
            /// </summary>
            internal void DiscardAnimationComplete()
            {
                table.centerPiece.ClearCards();
                table.PlayRound();
            }

            /// <summary>
            /// Clears each player's taken cards so the next hand starts from zero before dealing.
            /// </summary>
            internal void ScoreboardComplete()
            {
                me.ClearDiscard();
                west.ClearDiscard();
                north.ClearDiscard();
                east.ClearDiscard();

                table.NextHand();
                
            }

            internal void FinishTap()
            {
                table.Finish();
            }
        }
    }
}
