/*
 * Lays out news text as a flowing run of WBMHyperLink children inside a window and passes their
 * clicks on through its own HyperlinkClicked event. AddNews runs each news item through ParseText,
 * which splits it into word and tag tokens in the shared Tokens list. It then turns every token
 * into a child link, placed left to right and wrapped to a new row when it would pass the window's
 * Width, with a separator link between items. AddCaption instead wraps caption text with the
 * window's font and stacks the lines one line spacing apart in the chosen alignment. Each child
 * added raises the window's Height through OnChildAdded, so content placed below the current
 * bottom stretches the window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;

using Sollano.WBM.Controls;
using Sollano.WBM.Match;
using Sollano.Framework.UI;
using Sollano.Framework.UI.Widgets;
using Sollano.IceAudio;

namespace Sollano.WBM.Controls
{
    public class WBMNews : Window
    {
        #region Event definitions

        /// <summary>
        /// Backing delegate for HyperlinkClicked; HyperLink_Clicked invokes it whenever a word link
        /// is clicked.
        /// </summary>
        private GuiEventHandler m_HyperlinkClicked;
        public event GuiEventHandler HyperlinkClicked
        {
            // Compare-and-swap subscribe: it combines the handler with a snapshot of the field and
            // stores the result only if the field still holds that snapshot. If another thread
            // changed the field in between, it retries with the newer value, so concurrent adds
            // are not lost.
            add { GuiEventHandler handler = m_HyperlinkClicked; GuiEventHandler previous; do { previous = handler; GuiEventHandler newHandler = (GuiEventHandler)Delegate.Combine( previous, value ); handler = Interlocked.CompareExchange( ref m_HyperlinkClicked, newHandler, previous ); } while ( handler != previous ); }
            // Same retry loop as add, but with Delegate.Remove; removing a handler that was never
            // added leaves the invocation list as it was.
            remove { GuiEventHandler handler = m_HyperlinkClicked; GuiEventHandler previous; do { previous = handler; GuiEventHandler newHandler = (GuiEventHandler)Delegate.Remove( previous, value ); handler = Interlocked.CompareExchange( ref m_HyperlinkClicked, newHandler, previous ); } while ( handler != previous ); }
        }
        #endregion

        #region Variable Declarations

        /// <summary>
        /// Scratch list that ParseText clears and refills on each call; AddNews reads it straight
        /// after parsing, so it only ever holds the tokens of the most recently parsed text.
        /// </summary>
        private List<String> m_Tokens;
        private int m_QueryID;
        private int m_FieldNumber;
        private String m_Description;
        private String m_Caption;
        private int m_ShadowOffset;
        private bool m_BLineVisible;
        private int m_InternalAnchorGap;
        private AnchorDirection m_AnchorDirection;
        private int m_ExternalAnchorGap;
        private int m_AnchorToLabel;

        // Anchor Caption Colors
        private Colour m_LinkColor;
        private Colour m_NormalColor;
        private Colour m_HoverColor;
        private Colour m_ClickColor;
        private Colour m_TitleColor;
        private Colour m_ShadowColor;

        #endregion

        public WBMNews( String name )
            : base( "WBMNews", name )
        {
            m_Tokens = new List<string>();
        }
        #region Draw
        /// <summary>
        /// Draws nothing of its own; the text is carried entirely by the child links.
        /// </summary>
        protected override void DrawSelf( float z )
        {
        }
        #endregion
        #region News
        /// <summary>
        /// Null data adds nothing. Items share one continuous flow: lastLink carries over from item
        /// to item, so each item continues on the row where the previous one ended. The counter
        /// behind the names Link0, Link1, ... runs across word links and separators alike.
        /// </summary>
        public void AddNews( List<string> data )
        {
            if ( data != null )
            {
                int index = 0;
                WBMHyperLink lastLink = null;

                for ( int i = 0; i < data.Count; i++ )
                {
                    // An empty or null item adds no word links, but unless it is the last item it
                    // still gets the separator that follows.
                    if ( !String.IsNullOrEmpty( data[i] ) )
                    {
                        // Chop news data into words
                        ParseText( data[i] );
                        WBMHyperLink hyperLink;
                        int checkposition;

                        foreach ( String str in Tokens )
                        {
                            hyperLink = new WBMHyperLink( String.Format( "Link{0}", index ) );
                            hyperLink.MetricsMode = MetricsMode.Absolute;
                            hyperLink.Font = this.Font;
                            hyperLink.HyperLinkText = str;
                            // IsHyperLink is checked only after HyperLinkText is assigned. Plain
                            // words get NormalColor in all three states, so hovering or pressing
                            // them shows no change.
                            if ( hyperLink.IsHyperLink )
                            {
                                hyperLink.NormalTextColor = LinkColor;
                                hyperLink.HoverTextColor = HoverColor;
                                hyperLink.PushedTextColor = ClickColor;
                            }
                            else
                            {
                                hyperLink.NormalTextColor = NormalColor;
                                hyperLink.HoverTextColor = NormalColor;
                                hyperLink.PushedTextColor = NormalColor;
                            }
                            // Every word link, plain or not, relays its clicks to
                            // HyperLink_Clicked. Separators and caption lines are not wired this
                            // way.
                            hyperLink.Clicked += new GuiEventHandler( HyperLink_Clicked );

                            // The first link sits at the origin. Each later one goes 3 units right
                            // of the previous link on the same row, or wraps to x 0 one
                            // Font.LineSpacing lower when its right edge would pass Width.
                            // Example: a previous link at X 150 with Width 40 gives 193; a 10-wide
                            // link then reaches 203, which is over a Width of 200, so it wraps.
                            if ( lastLink != null )
                            {
                                // The int cast truncates only this fit test; the Position actually
                                // assigned keeps the float value.
                                checkposition = (int)( lastLink.X + lastLink.Width + 3f );
                                if ( checkposition + hyperLink.Width > Width )
                                {
                                    hyperLink.Position = new PointF( 0f, lastLink.Y + this.Font.LineSpacing );
                                }
                                else
                                {
                                    hyperLink.Position = new PointF( lastLink.X + lastLink.Width + 3f, lastLink.Y );
                                }
                            }
                            else
                            {
                                hyperLink.Position = new PointF( 0f, 0f );
                            }
                            lastLink = hyperLink;
                            AddChild( hyperLink );
                            index++;
                        }
                    }
                    // A separator follows every item except the last. It is placed by the same
                    // wrap rule as a word, but with no 3-unit gap, and it is not wired to relay
                    // clicks.
                    if ( i != data.Count - 1 )
                    {
                        WBMHyperLink hyperLink;
                        int checkposition;

                        hyperLink = new WBMHyperLink( String.Format( "Link{0}", index ) );
                        hyperLink.MetricsMode = MetricsMode.Absolute;
                        hyperLink.Font = this.Font;
                        // Text is set here instead of HyperLinkText, and NormalColor fills every
                        // state, so the separator is styled as plain text.
                        hyperLink.Text = "< #dot#> ";
                        hyperLink.NormalTextColor = NormalColor;
                        hyperLink.HoverTextColor = NormalColor;
                        hyperLink.PushedTextColor = NormalColor;
                        if ( lastLink != null )
                        {
                            checkposition = (int)( lastLink.X + lastLink.Width );
                            if ( checkposition + hyperLink.Width > Width )
                            {
                                hyperLink.Position = new PointF( 0f, lastLink.Y + this.Font.LineSpacing );
                            }
                            else
                            {
                                hyperLink.Position = new PointF( lastLink.X + lastLink.Width, lastLink.Y );
                            }
                        }
                        else
                        {
                            hyperLink.Position = new PointF( 0f, 0f );
                        }
                        lastLink = hyperLink;
                        AddChild( hyperLink );
                        index++;
                    }
                }
            }
        }
        /// <summary>
        /// Split treats each character of Environment.NewLine as its own separator and drops empty
        /// pieces, so blank lines disappear. Each remaining piece is wrapped by Font.GetTextLines
        /// against the window's Rect, and every wrapped line becomes one child link. A null txt
        /// throws at Split.
        /// </summary>
        public void AddCaption( String txt, HorizontalTextFormat textFormat, HorizontalAlignment alignment )
        {
            String[] firstlines = txt.Split( System.Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries );
            // linenumber starts at 1 and keeps counting across all pieces. The first line
            // therefore sits one LineSpacing below the top, and link names restart at Link1 on
            // every call.
            int linenumber = 1;
            string[] lines;

            foreach ( String value in firstlines )
            {
                lines = Font.GetTextLines( value, this.Rect, textFormat );

                foreach ( String line in lines )
                {
                    // Caption lines are given NormalColor in every state and are not subscribed to
                    // HyperLink_Clicked.
                    WBMHyperLink hyperLink = new WBMHyperLink( String.Format( "Link{0}", linenumber ) );
                    hyperLink.MetricsMode = MetricsMode.Absolute;
                    hyperLink.Font = this.Font;
                    hyperLink.HorizontalAlignment = alignment;
                    hyperLink.NormalTextColor = NormalColor;
                    hyperLink.HoverTextColor = NormalColor;
                    hyperLink.PushedTextColor = NormalColor;

                    // Left lines start at 0 and right ones end at the panel's right edge, each a
                    // line under the last; centred lines are placed below.
                    if ( alignment == HorizontalAlignment.Right )
                    {
                        hyperLink.HorizontalPosition = Width;
                    }
                    // Example: with a LineSpacing of 20, the third line lands at 60.
                    hyperLink.VerticalPosition = Font.LineSpacing * linenumber;
                    hyperLink.TextFormat = textFormat;
                    hyperLink.HyperLinkText = line;

                    // Centred lines get an explicit Position with x at half the spare width,
                    // truncated. Example: a Width of 300 and a text extent of 120 give x 90.
                    if ( alignment == HorizontalAlignment.Centre )
                    {
                        hyperLink.Position =
                            new PointF(
                                (int)( 
                                ( Width - Font.GetTextExtent( hyperLink.Text ) ) / 2f ), hyperLink.VerticalPosition );
                    }
                    AddChild( hyperLink );
                    linenumber++;
                }                
            }
        }
        /// <summary>
        /// Replaces the contents of Tokens with the words of src. Words break at spaces and
        /// periods: a space becomes the first character of the next word, and a period is dropped
        /// and marked by appending "#dot#" to the word it ends. Example: "Hi there. Bye" gives
        /// "Hi", " there#dot#" and " Bye". A space or period that arrives with no pending word is
        /// kept as a character of the next word instead.
        /// </summary>
        public void ParseText( String src )
        {
            Tokens.Clear();
            int loop = 0;
            src = src.Trim();
            String word = String.Empty;
            while ( loop < src.Length )
            {
                char ch = src[ loop++ ];
                // A "<" followed by "#" opens a tag that is kept whole as one token. A "<"
                // followed by anything else, at the end of the text, or opening a tag that no ">"
                // closes is treated as plain text.
                if ( ch == '<' && loop < src.Length )
                {
                    char ch1 = src[ loop++ ];
                    // IndexOf must find a ">" beyond the character right after "<#", so "<#>" on
                    // its own does not count as a tag.
                    if ( ch1 == '#' && src.IndexOf( '>', loop ) > loop )
                    {
                        if ( word != String.Empty )
                        {
                            // A pending word of just "<" is glued onto the previous token, if
                            // any, instead of becoming a token of its own.
                            if ( word == "<" && Tokens.Count > 0 )
                            {
                                Tokens[ Tokens.Count - 1 ] += "<";
                                word = String.Empty;
                            }
                            else
                            {
                                Tokens.Add( word );
                                word = String.Empty;
                            }
                        }
                        word += ch;
                        word += ch1;
                        // Copies characters until the current one is "#" or the next one is ">",
                        // then appends that next character and skips past it. Example: "<#dot#>"
                        // stops with "#" current and ">" next, which yields the token "<#dot#>",
                        // and scanning resumes after the ">".
                        while ( ch != '#' && ch1 != '>' )
                        {
                            ch = src[ loop++ ];
                            ch1 = src[ loop ];
                            word += ch;
                        }
                        word += ch1;
                        loop++;
                        Tokens.Add( word );
                        word = String.Empty;
                        continue;
                    }
                    // Not a tag: step back so the character after "<" is read again on the next
                    // pass, while the "<" falls through as ordinary text.
                    loop--;
                }
                if ( ch == ' ' || ch == '.' )
                {
                    if ( word != String.Empty )
                    {
                        Tokens.Add( word + ( ch == '.' ? "#dot#" : String.Empty ) );
                        // A space then starts the next word, so "Hi there" gives "Hi" and
                        // " there". A period starts nothing, so it reaches no next word.
                        word = String.Empty;
                        if ( ch == '.' )
                        {
                            continue;
                        }
                    }
                }
                word = word + ch;
            }
            // Flushes the last pending word, which has no following space or period to end it.
            if ( !String.IsNullOrEmpty( word ) )
            {
                Tokens.Add( word );
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Raises Height to the bottom edge of any added child that reaches past it. Height is
        /// never lowered here, so the window's size only follows the lowest child added so far.
        /// </summary>
        protected override void OnChildAdded( WindowEventArgs e )
        {
            base.OnChildAdded( e );
            if ( e.Window.Rect.Bottom > Height )
            {
                Height = e.Window.Rect.Bottom;

            }
        }

        /// <summary>
        /// Passes the clicked link on as the sender, so subscribers can tell from it which word was
        /// clicked.
        /// </summary>
        void HyperLink_Clicked( object sender, GuiEventArgs e )
        {
            if ( m_HyperlinkClicked != null )
                m_HyperlinkClicked( sender, e );
        }

        #endregion

        #region Properties

        public int QueryID
        {
            get { return m_QueryID; }
            set { m_QueryID = value; }

        }

        public int FieldNumber
        {
            get { return m_FieldNumber; }
            set { m_FieldNumber = value; }
        }

        public String Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

        public String Caption
        {
            get { return m_Caption; }
            set { m_Caption = value; }
        }

        public int ShadowOffset
        {
            get { return m_ShadowOffset; }
            set { m_ShadowOffset = value; }
        }

        public bool BLineVisible
        {
            get { return m_BLineVisible; }
            set { m_BLineVisible = value; }
        }

        public int InternalAnchorGap
        {
            get { return m_InternalAnchorGap; }
            set { m_InternalAnchorGap = value; }
        }

        public AnchorDirection AnchorDirection
        {
            get { return m_AnchorDirection; }
            set { m_AnchorDirection = value; }
        }

        public int ExternalAnchorGap
        {
            get { return m_ExternalAnchorGap; }
            set { m_ExternalAnchorGap = value; }
        }

        public int AnchorToLabel
        {
            get { return m_AnchorToLabel; }
            set { m_AnchorToLabel = value; }
        }


        /// <summary>
        /// LinkColor, HoverColor and ClickColor are used only for tokens whose IsHyperLink is true.
        /// They are read when AddNews creates its links, so setting one later does not recolour
        /// links already added.
        /// </summary>
        public Colour LinkColor
        {
            get { return m_LinkColor; }
            set { m_LinkColor = value; }
        }
        /// <summary>
        /// NormalColor fills all three states of plain words, separators and caption lines.
        /// </summary>
        public Colour NormalColor
        {
            get { return m_NormalColor; }
            set { m_NormalColor = value; }
        }
        public Colour HoverColor
        {
            get { return m_HoverColor; }
            set { m_HoverColor = value; }
        }
        public Colour ClickColor
        {
            get { return m_ClickColor; }
            set { m_ClickColor = value; }
        }
        public Colour TitleColor
        {
            get { return m_TitleColor; }
            set { m_TitleColor = value; }
        }
        public Colour ShadowColor
        {
            get { return m_ShadowColor; }
            set { m_ShadowColor = value; }
        }

        /// <summary>
        /// Returns the live list itself, which ParseText clears on every call.
        /// </summary>
        public List<String> Tokens
        {
            get { return m_Tokens; }
        }

        #endregion
    }
}
