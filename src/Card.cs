/*
 * Models one playing card and draws it as a rounded white tile with its rank and suit symbol, or
 * as a card back when face down. Paint builds the visual tree only once and later calls just
 * reposition, resize and refresh it, so Paint must run before any selection, drag or repaint
 * method touches border. Taps toggle a selected flag shown as a gray background, and drags move
 * the tile by its margin and report the release to the handler given by SetHandler. CompareTo
 * orders cards by suit then value, and GetWeight scores a card from its value with extra weight
 * for hearts and the queen of spades.
 */
using System;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace Hearts
{
    public class Card : IComparable
    {
        public Suit suit;
        public int value;
        public Border border;
        public bool isSelected;
        /// <summary>
        /// Receives CardDragCompleted, so it must be set through SetHandler before a drag on this
        /// card ends.
        /// </summary>
        private CardTable.TableEventHandler handler;

        /// <summary>
        /// Short and long sides in pixels; Paint swaps them for a card lying horizontally.
        /// </summary>
        private int height = 80;
        private int width = 60;

        public Card(Suit s, int v)
        {
            suit = s;
            value = v;
        }

        public void SetHandler(CardTable.TableEventHandler handler)
        {
            this.handler = handler;
        }

        public void Paint(Grid layoutRoot, int x, int y, bool isVertical, bool faceUp = true)
        {
            // create card shape if we haven't already
            if (border == null)
            {
                // create rect & text block
                Grid grid = new Grid();
                grid.Background = new SolidColorBrush(Colors.White);

                // This local shadows the field, which stays null until it is stored below, so the
                // tree is built only on the first Paint.
                Border border = new Border();
                border.BorderBrush = new SolidColorBrush(Colors.Gray);
                border.Background = new SolidColorBrush(Colors.White);
                border.BorderThickness = new Thickness(3);
                border.HorizontalAlignment = HorizontalAlignment.Left;
                border.VerticalAlignment = VerticalAlignment.Top;
                border.CornerRadius = new CornerRadius(5);

                Color color = (suit == Suit.Diamonds || suit == Suit.Hearts) ? Colors.Red : Colors.Black;
                TextBlock topNumber = new TextBlock();
                topNumber.Text = GetValueString();
                topNumber.Margin = new Thickness(4, 0, 0, 0);
                topNumber.FontSize = 20;
                topNumber.FontWeight = FontWeights.ExtraBold;
                topNumber.Foreground = new SolidColorBrush(color);

                TextBlock botNumber = new TextBlock();
                botNumber.Text = "" + GetSuitUnicode();
                botNumber.FontSize = 50;
                botNumber.HorizontalAlignment = HorizontalAlignment.Center;
                botNumber.VerticalAlignment = VerticalAlignment.Bottom;
                botNumber.Margin = new Thickness(0, 0, 0, -5);
                botNumber.Foreground = new SolidColorBrush(color);

                Image image = new Image();
                image.Stretch = Stretch.Fill;

                // Child order matters: the casts after positioning read the image at index 0, the
                // rank at 1 and the suit symbol at 2.
                border.Child = grid;
                grid.Children.Add(image);
                grid.Children.Add(topNumber);
                grid.Children.Add(botNumber);
                layoutRoot.Children.Add(border);

                this.border = border;
                // Resting cards sit at z-index 1, and a dragged card is raised to 2 so it draws
                // above them.
                Canvas.SetZIndex(border, 1);
            }

            // position & size
            if (isVertical)
            {
                border.Height = height;
                border.Width = width;
                border.Margin = new Thickness(x, y, 0, 0);
            }
            else
            {
                // Horizontal cards swap width and height and also swap x and y in the margin, e.g.
                // x=10, y=200 gives an 80-wide, 60-high tile at left 200, top 10.
                border.Height = width;
                border.Width = height;
                border.Margin = new Thickness(y, x, 0, 0);
            }
            Grid cardRoot = (Grid)border.Child;
            TextBlock topNumberBlock = (TextBlock)cardRoot.Children[1];
            TextBlock botNumberBlock = (TextBlock)cardRoot.Children[2];
            Image cardImage = (Image)cardRoot.Children[0];

            // set card back
            BitmapImage backImage = new BitmapImage();
            // The back image is rebuilt on every call so it matches the current orientation.
            if (isVertical)
                backImage.UriSource = new Uri(@"Images\CardBack.png", UriKind.Relative);
            else
                backImage.UriSource = new Uri(@"Images\CardBackH.png", UriKind.Relative);
            cardImage.Source = backImage;

            // set visibility
            if (faceUp)
            {
                // Face up shows rank and suit and hides the back; face down does the reverse.
                topNumberBlock.Visibility = Visibility.Visible;
                botNumberBlock.Visibility = Visibility.Visible;
                cardImage.Visibility = Visibility.Collapsed;
            }
            else
            {
                topNumberBlock.Visibility = Visibility.Collapsed;
                botNumberBlock.Visibility = Visibility.Collapsed;
                cardImage.Visibility = Visibility.Visible;
            }

            // paint selection
            PaintSelection();
        }

        private string GetValueString()
        {
            // Ranks 11 to 14 become J, Q, K and A; any other value prints as its number, so 10
            // gives "10".
            if (value == 11) return "J";
            else if (value == 12) return "Q";
            else if (value == 13) return "K";
            else if (value == 14) return "A";
            else return value + "";
        }

        private char GetSuitUnicode()
        {
            if (suit == Suit.Diamonds) return '♦';
            if (suit == Suit.Hearts) return '♥';
            if (suit == Suit.Spades) return '♠';
            if (suit == Suit.Clubs) return '♣';
            return ' ';
        }

        /// <summary>
        /// Sorts by Suit enum order (clubs, diamonds, spades, hearts), then by value. A card equal
        /// in suit and value to obj still gets 1, so this never returns 0.
        /// </summary>
        public int CompareTo(object obj)
        {
            Card c = (Card)obj;
            if (suit == c.suit)
            {
                if (value < c.value) return -1;
                else return 1;
            }
            else
            {
                if (suit < c.suit) return -1;
                else return 1;
            }
        }

        /// <summary>
        /// Needs border, so Paint must have run; each call adds another Tap handler and clears any
        /// selection.
        /// </summary>
        public void EnableSelection()
        {
            border.Tap += CardTap;
            isSelected = false;
        }

        internal void DisableSelection()
        {
            border.Tap -= CardTap;
            isSelected = false;
        }

        private void CardTap(object sender, GestureEventArgs e)
        {
            Select(true);
        }

        /// <summary>
        /// Toggles the flag; with faceUp false the background is not repainted, so the gray only
        /// appears on the next Paint.
        /// </summary>
        public void Select(bool faceUp)
        {
            isSelected = !isSelected;
            if (faceUp)
                PaintSelection();
        }

        private void PaintSelection()
        {
            Grid cardRoot = (Grid)border.Child;
            if (isSelected)
                cardRoot.Background = new SolidColorBrush(Colors.Gray);
            else
                cardRoot.Background = new SolidColorBrush(Colors.White);
        }

        internal void EnableDrag()
        {
            border.ManipulationDelta += CardDrag;
            border.ManipulationCompleted += CardDragCompleted;
        }

        internal void DisableDrag()
        {
            border.ManipulationDelta -= CardDrag;
            border.ManipulationCompleted -= CardDragCompleted;
        }

        /// <summary>
        /// Adds the gesture's change since the last event to the margin and lifts the card above
        /// resting cards.
        /// </summary>
        public void CardDrag(object sender, ManipulationDeltaEventArgs e)
        {
            Canvas.SetZIndex(border, 2);

            // paint card
            double currX = border.Margin.Left;
            double currY = border.Margin.Top;
            border.Margin = new Thickness(currX + e.DeltaManipulation.Translation.X, currY + e.DeltaManipulation.Translation.Y, 0, 0);
        }

        private void CardDragCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            Canvas.SetZIndex(border, 1);
            // Passes this card and the finished gesture to the table handler after the card drops
            // back to z-index 1.
            handler.CardDragCompleted(this, e);
        }

        /// <summary>
        /// Value plus a suit bonus: outside the first round a heart adds 20 and the queen of spades
        /// adds 50 (12+50=62); in the first round both subtract 30, so the queen weighs -18. Other
        /// cards weigh just their value.
        /// </summary>
        internal int GetWeight(bool isFirstRound)
        {
            int weight = value;

            // add weight if card is hearts
            if (suit == Suit.Hearts)
                weight += isFirstRound ? -30 : 20;
            // add weight if card is queen of spades
            else if (suit == Suit.Spades && value == 12)
                weight += isFirstRound ? -30 : 50;

            return weight;
        }
    }
}
