/*
 * Shows the game's rules as a single block of text and returns to the menu when its button is
 * tapped.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace Hearts
{
    public partial class RulesPage : PhoneApplicationPage
    {
        public RulesPage()
        {
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// Fills rulesText with one concatenated string. Each section starts after a blank line,
        /// with its heading and then "\n" before the body. The first-trick and heart-leading limits
        /// described here are the ones CardTable.IsLegalCard checks for the human player, and the
        /// four-deal passing cycle matches CenterPiece.NextPhase. Scores are counted by the
        /// Scoreboard class, so this text is for display only.
        /// </summary>
        private void Init()
        {
            rulesText.Text=

"Object:"+
"\nA standard deck of 52 playing cards is used. The objective of the game "+
"is to have the fewest points at the completion of the game. Tricks containing any heart and the queen of spades give points "+
"to the winner of the trick. There is no trump; the highest card of the suit led wins each trick."+  

"\n\nDealing the cards:"+
"\nThirteen cards are dealt singly in turn to each of the four players."+


"\n\nPassing cards:" +
"\nBefore each hand begins, each player chooses three cards, and passes them to another player. The main objectives of passing are" +
" to try to become \"short\" or \"void\" in a suit, and thus able to play off-suit when that suit is led; or to rid one's hand of" +
" \"dangerous\" cards that will likely force that player to take a trick containing penalty points, such as the AKQ of any suit" + 
" (especially Spades and Hearts). There are many variations on passing; the most common in computer versions of the game (and thus " +
"popular in live games) rotates passing through four deals; on the first deal, players pass to the left, the second deal to the right," +
" the third across the table. On the fourth deal no cards are passed; the cycle of four deals is then repeated."+

"\n\nThe play of the game:" +
"\nThe game is played similar to most other trick-taking games. One player leads each trick (the leader of the first trick is the player " +
"that is the holder of the 2♣) by playing a card from their hand. Each other player, in clockwise order, then plays a card from their " +
"hand. Players must \"follow suit\"; that is, play a card of the same suit as the lead card, if they are able. If they are not able to " +
"do so, they can play any card, including a penalty Heart or the Queen of Spades. The trick and any penalty points it contains are won by " +
"the player who played the highest-value card of the suit that was led. That player then becomes the lead player for the next trick, and " +
"play continues until all players have exhausted their hands. No penalty card (a Heart or the Queen of Spades) may be played on the first trick. " +
"Hearts may not be led until they have been \"broken\" (discarded on the lead of another suit), unless the player who must lead has nothing but Hearts remaining in hand."+


"\n\nScoring:"+
"\nEach heart taken in a trick scores 1 penalty point against the player winning the trick, and taking the Q♠ costs 13 penalty points. "+ 
"There are thus 26 penalty points in each deal. The game ends when one player reaches or exceeds 100 points.  " +
"The winning player is the one with the fewest penalty points."+


"\n\nShooting the moon:"+
"\nIf one player takes all the penalty cards on one deal, that player's score remains unchanged while 26 penalty points are added to the scores of each of the other three players."+

"\n";
        }

        /// <summary>
        /// Goes back to the menu by a new forward navigation; MainPage's Loaded handler then
        /// removes the back entries, so this page does not stay in the back history.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        
        
        
    }

   
}
