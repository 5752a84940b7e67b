/*
 * Owns the bordered area in the middle of the table: it shows the pass or drag prompt for the
 * current phase, holds the cards of the current trick and animates them. Movement is driven frame
 * by frame from CompositionTarget.Rendering. PlayCard gives one card a destination and a step, and
 * RenderOneCard moves it until it arrives and then calls CardAnimationComplete. Discard sets a
 * destination by the trick winner and a step per card, and RenderDiscard slides them there and
 * calls DiscardAnimationComplete. A moving played card takes precedence over a discard in each
 * frame. lastPhase lets NextPhase rotate the passing direction even while the phase reads MyTurn.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.Generic;

namespace Hearts
{
    public class CenterPiece
    {
       
        private GamePhase phase;
        /// <summary>
        /// Last phase other than MyTurn; NextPhase advances from this value, not from phase.
        /// </summary>
        private GamePhase lastPhase;
        private Grid layoutRoot;
        private Grid grid;
        /// <summary>
        /// Receives the Pass tap and the animation-finished calls.
        /// </summary>
        private CardTable.TableEventHandler handler;
        /// <summary>
        /// Cards of the current trick in play order; GetRoundWinner's index refers to this order.
        /// </summary>
        private List<Card> cards;
        /// <summary>
        /// Non-null only while a played card is moving.
        /// </summary>
        private Card currentCard;
        /// <summary>
        /// Shared target position, as the card's left and top margin, for whichever animation is
        /// running.
        /// </summary>
        private double xDest;
        private double yDest;
        /// <summary>
        /// Per-frame step of the played card on both axes.
        /// </summary>
        private double delta;
        /// <summary>
        /// Non-null only while the discard animation is running.
        /// </summary>
        private Player winner;
        /// <summary>
        /// Per-card discard steps, indexed like cards.
        /// </summary>
        private double [] deltas;
       

        public CenterPiece(CardTable.TableEventHandler handler,Grid layoutRoot)
        {

            this.handler = handler;
            this.cards = new List<Card>(4);
            this.layoutRoot = layoutRoot;

            grid = new Grid();
        
            // A 250 by 200 white-outlined box in layoutRoot; the prompts are placed in its inner
            // grid.
            Border border = new Border();
            border.Height = 200;
            border.Width = 250;
            border.BorderThickness = new Thickness(1);
            border.BorderBrush = new SolidColorBrush(Colors.White);

            border.Child = grid;

            layoutRoot.Children.Add(border);

            // The handler runs once per rendered frame; it does nothing unless a card or a discard
            // is in motion.
            CompositionTarget.Rendering += new EventHandler(OnCompositionTargetRendering);
            
        }
      
        
        /// <summary>
        /// MyTurn is not recorded in lastPhase. After a pass-right hand switches to MyTurn,
        /// lastPhase stays PassRight, so NextPhase moves to PassAcross.
        /// </summary>
        public void SetPhase(GamePhase phase) {

            this.phase = phase;

            if (phase != GamePhase.MyTurn)
            {
                lastPhase = phase;
            }
        }

        public GamePhase GetPhase()
        {
            return phase;
        }

        /// <summary>
        /// Rebuilds the prompt from scratch on each call, so each pass-phase paint creates a new
        /// Pass button wired to TapPass.
        /// </summary>
        public void Paint() {

            while (grid.Children.Count > 0) {
                grid.Children.RemoveAt(0);
            }

            if (phase == GamePhase.PassLeft || phase == GamePhase.PassRight || phase == GamePhase.PassAcross)
            {

                TextBlock textBlock1 = new TextBlock();
                textBlock1.Text = "Select 3 cards to";
                textBlock1.HorizontalAlignment = HorizontalAlignment.Center;
                textBlock1.FontSize = 25;            

                TextBlock textBlock2 = new TextBlock();
                if (phase == GamePhase.PassLeft)
                {
                    textBlock2.Text = "pass left";
                }
                else if (phase == GamePhase.PassRight)
                {
                    textBlock2.Text = "pass right";
                }
                else if (phase == GamePhase.PassAcross)
                {
                    textBlock2.Text = "pass across";
                }
                textBlock2.HorizontalAlignment = HorizontalAlignment.Center;
                textBlock2.FontSize = 25;
                textBlock2.Margin = new Thickness(0, 30, 0, 0);

                Button button = new Button();
                button.Content = "Pass";
                button.Width = 150;
                button.VerticalAlignment = VerticalAlignment.Bottom;
                button.HorizontalAlignment = HorizontalAlignment.Center;
                button.Tap += new EventHandler<System.Windows.Input.GestureEventArgs>(handler.TapPass);

                grid.Children.Add(textBlock1);
                grid.Children.Add(textBlock2);
                grid.Children.Add(button);
            }

            else if (phase == GamePhase.MyTurn)
            {

                TextBlock textBlock1 = new TextBlock();
                textBlock1.Text = "Drag a card";
                textBlock1.HorizontalAlignment = HorizontalAlignment.Center;
                textBlock1.FontSize = 25;
                textBlock1.Margin = new Thickness(0, 50, 0, 0);

                TextBlock textBlock2 = new TextBlock();
                textBlock2.Text = "here";
                textBlock2.HorizontalAlignment = HorizontalAlignment.Center;
                textBlock2.FontSize = 25;
                textBlock2.Margin = new Thickness(0, 80, 0, 0);

                grid.Children.Add(textBlock1);
                grid.Children.Add(textBlock2);


            }
        }

        /// <summary>
        /// Returns the live list, so callers see cards added later by PlayCard.
        /// </summary>
        internal List<Card> GetCards()
        {
            return cards;
        }

        /// <summary>
        /// The first card sets the led suit; only a higher card of that suit replaces it. For clubs
        /// 5, hearts 9, clubs 11, clubs 3 it returns index 2. It needs at least one card in the
        /// trick.
        /// </summary>
        internal int GetRoundWinner()
        {
           
            Card best = cards[0];
            int bestIndex = 0;

            for(int index=1;index<cards.Count;index++){

                Card card = cards[index];

                if (card.suit == best.suit && card.value > best.value)
                {
                    best = cards[index];
                    bestIndex = index;
                    
                }               
            }


            return bestIndex;
        }

       

        /// <summary>
        /// Adds the card to the trick and sets its target spot by the player's name string: West
        /// left, North top, East right, Me bottom.
        /// </summary>
        internal void PlayCard(Card card, Player currentPlayer)
        {
            cards.Add(card);

            if (currentPlayer.name == "West")
            {
                currentCard = card;
                yDest = 360;
                xDest = 95;
                
            }
            else if (currentPlayer.name == "North")
            {
                currentCard = card;                
                xDest = 205;
                yDest = 250;

            }
            else if (currentPlayer.name == "East")
            {
                currentCard = card;
                yDest = 360;
                xDest = 320;

            }
            else if (currentPlayer.name == "Me")
            {
                currentCard = card;
                xDest = 205;
                yDest = 450;
                
                
            }

            double xdif = Math.Abs(card.border.Margin.Left - xDest);
            double ydif = Math.Abs(card.border.Margin.Top - yDest);

            // The step is the larger of the two distances divided by 10, so the card arrives in
            // about ten frames. From (12, 620) to Me's spot (205, 450): xdif 193, ydif 170, delta
            // 19.3.
            delta = xdif;
            if (ydif > xdif)
            {
                delta = ydif;
            }

            delta /= 10;

        }

        void OnCompositionTargetRendering(object sender, EventArgs args)
        {

            if (currentCard != null)
            {
       
                RenderOneCard();

            }
            else if (winner != null)
            {
                RenderDiscard();
            }
        }


        /// <summary>
        /// Moves the current card one step toward its target on each axis, using the same step on
        /// both.
        /// </summary>
        private void RenderOneCard() {
            double x = currentCard.border.Margin.Left;
            double y = currentCard.border.Margin.Top;
            
            if(x > xDest){
                x-=delta;
            }else if(x<xDest){
                x+=delta;
            }

            if (y > yDest)
            {
                y -= delta;
            }
            else if (y < yDest)
            {
                y += delta;
            }

            currentCard.border.Margin = new Thickness(x, y, 0, 0);

            // Arrival means within one step on both axes; exact equality would not be reached with
            // fractional steps. A card dropped on its spot has a zero step and has arrived.
            if (delta == 0 || x > xDest-delta && x < xDest+delta && y > yDest-delta && y < yDest+delta)
            {
                // The card is painted at its landing position before currentCard is cleared and
                // the table is told to continue.
                currentCard.Paint(layoutRoot, (int)x, (int)y, true, true);
                currentCard = null;
                handler.CardAnimationComplete();
                
            }
        }

        /// <summary>
        /// Tests only the card's top-left margin against the fixed rectangle from 115 to 365 across
        /// and 300 to 500 down, both ends inclusive; the card's size is not used.
        /// </summary>
        internal bool OverlapsWith(Border border)
        {

            if (border.Margin.Left >= 115 && border.Margin.Left <= 365){

                if (border.Margin.Top >= 300 && border.Margin.Top <=500){
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Starts moving the trick toward the winner's edge of the table; the winner's name picks
        /// the target.
        /// </summary>
        internal void Discard(Player winner)
        {
            if (deltas == null)
            {
                // The four-slot step array is created on the first discard and reused afterwards.
                deltas = new double[4];
            }

            this.winner = winner;
            

            if (this.winner.name == "West")
            {
                yDest = 320;
                xDest = 0;
            }
            else if (this.winner.name == "North")
            {
                xDest = 230;
                yDest = 120;
            }
            else if (this.winner.name == "East")
            {
                yDest = 320;
                xDest = 440;
            }
            else if (this.winner.name == "Me")
            {                
                xDest = 230;
                yDest = 720;                
            }

            for (int i = 0; i < cards.Count; i++)
            {
                Card card = cards[i];

                double xdif = Math.Abs(card.border.Margin.Left - xDest);
                double ydif = Math.Abs(card.border.Margin.Top - yDest);

                deltas[i] = xdif;
                if (ydif > xdif)
                {
                    deltas[i] = ydif;
                }

                // Each card covers its larger distance in about 15 frames, so all cards reach the
                // target at about the same time.
                deltas[i] /= 15;

            }

           

        }

        /// <summary>
        /// Moves every trick card by its own step; when a card comes within 1.5 steps of the target
        /// on both axes, clearing winner stops the discard frames and the table is told to
        /// continue.
        /// </summary>
        private void RenderDiscard()
        {

            for(int i=0;i<cards.Count;i++){ 

                 Card card=cards[i];

                    double x = card.border.Margin.Left;
                    double y = card.border.Margin.Top;
            
                    if(x > xDest-deltas[i]){
                        x-=deltas[i];
                    }else if(x<xDest+deltas[i]){
                        x+=deltas[i];
                    }

                    if (y > yDest-deltas[i])
                    {
                        y -= deltas[i];
                    }
                    else if (y < yDest+deltas[i])
                    {
                        y += deltas[i];
                    }

                    card.border.Margin = new Thickness(x, y, 0, 0);

                    if (x > xDest-deltas[i]*1.5 && x < xDest+deltas[i]*1.5 && y > yDest-deltas[i]*1.5 && y < yDest+deltas[i]*1.5)
                    {

                        winner = null;
                        handler.DiscardAnimationComplete();
                   }

            }

        }

        /// <summary>
        /// Hides the trick cards and empties the list; RemoveRange(0, 4) needs at least four cards,
        /// so it is called only after a full trick.
        /// </summary>
        internal void ClearCards()
        {
            for (int i = 0; i < cards.Count; i++)
            {
                Card card = cards[i];

                card.border.Visibility = Visibility.Collapsed;
            }

            cards.RemoveRange(0, 4);
        }

        /// <summary>
        /// Rotates the passing direction: left, right, across, no pass (MyTurn), then left again.
        /// phase and lastPhase are both set.
        /// </summary>
        internal void NextPhase()
        {
            if (lastPhase == GamePhase.PassLeft)
            {
                phase = GamePhase.PassRight;
                lastPhase = GamePhase.PassRight;
            }
            else if (lastPhase == GamePhase.PassRight)
            {
                phase = GamePhase.PassAcross;
                lastPhase = GamePhase.PassAcross;
            }
            else if (lastPhase == GamePhase.PassAcross)
            {
                phase = GamePhase.MyTurn;
                lastPhase = GamePhase.MyTurn;
            }
            else if (lastPhase == GamePhase.MyTurn)
            {
                phase = GamePhase.PassLeft;
                lastPhase = GamePhase.PassLeft;
            }
        }

    }
}
