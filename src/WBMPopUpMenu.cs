/*
 * Shows a framed pop-up list of clickable text links, built either from a plain list of strings
 * (Populate) or from data rows whose "Reference" column supplies each caption (InitPopupMenu).
 * Both builders size the window from the widest label and the font line spacing, then place it
 * next to the window or link that opened it through GetInitialDrawingPosition, which reads the
 * region set through ClickRegion and may flip the menu to the other side of its sender when it
 * would not fit below. A row-built menu with more than maxMenuItems rows pages: it shows a fixed
 * set of links with a button above and below, and those buttons and the mouse wheel rotate which
 * rows the links caption. DrawSelf paints a nine-piece frame plus an arrow pointing at the sender,
 * and every link click is re-raised through HyperlinkClicked.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;

using Sollano.Framework.UI;
using Image = Sollano.Framework.UI.Image;

namespace Sollano.WBM.Controls
{
    public class WBMPopUpMenu : Window
    {
        #region Private Members

		/// <summary>
		/// Row index shown by the first link when the menu pages; UpIncrement and DownIncrement
		/// move it with wrap-around, and RefreshLinkCaptions reads it.
		/// </summary>
		private int topItemPointer = 0;
		
        /// <summary>
        /// Paging starts above this count; a paging menu then holds maxMenuItems - 2 links (10
        /// here), and SetSize gives it maxMenuItems - 1 line rows.
        /// </summary>
        private int maxMenuItems = 12;

		/// <summary>
		/// Frame pieces drawn by DrawSelf; their heights and widths also set the border offsets
		/// used in sizing and positioning.
		/// </summary>
		private Image topLeftCorner;
		private Image topMiddleCorner;
		private Image topRightCorner;
		private Image middleLeftCorner;
		private Image middleMiddles;
		private Image middleRightCorner;
		private Image bottomLeftCorner;
		private Image bottomMiddleCorner;
		private Image bottomRightCorner;

		/// <summary>
		/// Images for the up and down buttons made in GenerateTopPlusLink.
		/// </summary>
		private Image plusTopMent;
		private Image plusBottomMent;

		/// <summary>
		/// Arrow images drawn by DrawAbovePlusses and DrawBelowPlusses; their sizes also set the
		/// gap left between sender and menu in GetInitialDrawingPosition.
		/// </summary>
		private Image aboveRightArrow;
		private Image aboveLeftArrow;
		private Image belowRightArrow;
		private Image belowLeftArrow;

		/// <summary>
		/// Links created from data rows; filled only by PopulatePopupMenuLinks, so it stays empty
		/// for a menu built by Populate.
		/// </summary>
		private List<WBMHyperLink> menuItems = new List<WBMHyperLink>();

		/// <summary>
		/// Kept for callers through AddChildPopup, ClearPopupChilds and GetPopupChilds; nothing
		/// else in this class reads it.
		/// </summary>
		private List<WBMPopUpMenu> popupChilds = new List<WBMPopUpMenu>();

		/// <summary>
		/// Rows from InitPopupMenu. Populate does not set it, so for a menu built only by Populate
		/// it stays null and HasOverflow stays false.
		/// </summary>
		private DataRowCollection dataRows;

		/// <summary>
		/// Pop-up menu whose link opened this one; when non-null it switches placement and the
		/// drawn arrow to the side-by-side sub-menu layout.
		/// </summary>
		WBMPopUpMenu ownerParent;
		
		private Window sender;
		private Window rootWindow;
		/// <summary>
		/// Y at which AddLink places the next link; each AddLink call advances it by the link
		/// height.
		/// </summary>
		private float yIncrement;
		
		private int actualMenuItems;
		/// <summary>
		/// True when a menu opened from a link would run past the bottom of the root window, so it
		/// is placed and its arrow drawn on the other side of the sender.
		/// </summary>
		private bool invertPosition;

		/// <summary>
		/// Part of the sender the menu is anchored to; it must be set through ClickRegion before
		/// Populate or InitPopupMenu, because both position the menu from it.
		/// </summary>
		WindowRegions clickRegion;
		
		#endregion
		
		#region Constructors, Destructors and related
		/// <summary>
		/// Loads every frame, button and arrow image from the "WBM Dialogs" imageset up front; the
		/// left and right middle pieces both use the same MiddleCorner image.
		/// </summary>
		public WBMPopUpMenu ( string name ) :
			base ( "WBMMenu", name )
		{
			
			topLeftCorner = ImagesetManager.Instance.GetImageset("WBM Dialogs").GetImage("PopUpMenu.TopLeftCorner");
			topMiddleCorner = ImagesetManager.Instance.GetImageset("WBM Dialogs").GetImage("PopUpMenu.TopMiddleCorner");
			topRightCorner = ImagesetManager.Instance.GetImageset("WBM Dialogs").GetImage("PopUpMenu.TopRightCorner");
			middleLeftCorner = ImagesetManager.Instance.GetImageset("WBM Dialogs").GetImage("PopUpMenu.MiddleCorner");
			middleMiddles = ImagesetManager.Instance.GetImageset("WBM Dialogs").GetImage("PopUpMenu.MiddleMiddle");
			middleRightCorner = ImagesetManager.Instance.GetImageset("WBM Dialogs").GetImage("PopUpMenu.MiddleCorner");
			bottomLeftCorner = ImagesetManager.Instance.GetImageset("WBM Dialogs").GetImage("PopUpMenu.BottomLeftCorner");
			bottomMiddleCorner = ImagesetManager.Instance.GetImageset("WBM Dialogs").GetImage("PopUpMenu.BottomMiddleCorner");
			bottomRightCorner = ImagesetManager.Instance.GetImageset("WBM Dialogs").GetImage("PopUpMenu.BottomRightCorner");

			plusTopMent = ImagesetManager.Instance.GetImageset("WBM Dialogs").GetImage("PopUpMenu.PlusTopMent");
			plusBottomMent = ImagesetManager.Instance.GetImageset("WBM Dialogs").GetImage("PopUpMenu.PlusBotMent");

			aboveRightArrow = ImagesetManager.Instance.GetImageset("WBM Dialogs").GetImage("PopUpMenu.AboveRightArrow");
			aboveLeftArrow = ImagesetManager.Instance.GetImageset("WBM Dialogs").GetImage("PopUpMenu.AboveLeftArrow");
			belowRightArrow = ImagesetManager.Instance.GetImageset("WBM Dialogs").GetImage("PopUpMenu.BelowRightArrow");
			belowLeftArrow = ImagesetManager.Instance.GetImageset("WBM Dialogs").GetImage("PopUpMenu.BelowLeftArrow");
		}
		#endregion
		
		#region Public Members

		public int ActualMenuItems
		{
			get
			{
				return actualMenuItems;
			}
			set
			{
				actualMenuItems = value;
			}
		}
		
		/// <summary>
		/// Only a menu built from data rows pages; one built by Populate shows every item.
		/// </summary>
		public bool HasOverflow
		{
			get
			{
				return actualMenuItems > maxMenuItems && dataRows != null;
			}
		}
		
		/// <summary>
		/// Tests whether the menu, drawn with its top at drawingPos, would reach past the bottom of
		/// root's rectangle: with drawingPos.Y 500, Height 236 and a root bottom of 700, 736 &gt;
		/// 700 gives true.
		/// </summary>
		public bool GetHasVerticalOverflow ( WBMRootContainer root, PointF drawingPos )
		{
			return drawingPos.Y + Height > root.Rect.Bottom;
		}
		
		public WindowRegions ClickRegion
		{
			set
			{
				clickRegion = value;
			}
		}
		
		/// <summary>
		/// Builds one centred link per string, stacked one line apart below the top border, then
		/// sizes the window to fit: with 4 items, line spacing 20 and a top border of 8, the height
		/// is 16 + 80 = 96. It never pages and does not fill menuItems, so DrawSelf draws
		/// ActualMenuItems rows. The position is derived from the sender's own Position rather than
		/// from a click point.
		/// </summary>
		public void Populate ( List < string > items, Window root, Window sender )
		{
			float labelWidth = 0;
			float labelHeight = Font.LineSpacing;
			float overallHeight = labelHeight;
			int labelIndex = 0;
			
			RelativeWidth = 1;
			AbsoluteHeight = ( 2 * topMiddleCorner.Height ) + ( overallHeight * items.Count );
			
			foreach ( string val in items )
			{
				WBMHyperLink link = new WBMHyperLink ( Name + "_Label_" + labelIndex.ToString () );
				AddChild ( link );
				link.Clicked += new GuiEventHandler ( Link_Clicked );
				link.TextFormat = HorizontalTextFormat.Centre;
				link.Font = WBMConstants.MenuLabelsSettings.Font;
				link.HyperLinkText = val;
				link.NormalTextColor = WBMConstants.LinkColor;
				link.HoverTextColor = WBMConstants.OverColor;
				
				if ( labelWidth < link.AbsoluteWidth )
				{
					labelWidth = link.AbsoluteWidth;
				}
				
				// labelHeight and overallHeight are both the line spacing, so the centring term is
				// 0 and link n sits at top border + n * line spacing.
				link.AbsolutePosition = new PointF ( 0, topMiddleCorner.Height + ( labelIndex * overallHeight ) + ( int ) ( ( overallHeight - labelHeight ) / 2 ) );
				link.RelativeWidth = 1f;
				link.AbsoluteHeight = labelHeight;
				labelIndex++;
			}
			
			ActualMenuItems = labelIndex;
			
			// labelWidth is the widest link's AbsoluteWidth, read right after its text and font
			// were set; the side frame pieces are added around it.
			AbsoluteWidth = labelWidth + middleLeftCorner.Width + middleRightCorner.Width;
			AbsolutePosition = new PointF ( 0, 0 );
			MetricsMode = MetricsMode.Absolute;

			// sender and rootWindow must be set before GetInitialDrawingPosition, which reads
			// both.
			this.sender = sender;
			this.rootWindow = root;
			Position = GetInitialDrawingPosition ( this.sender.Position );
		}
		
		/// <summary>
		/// Builds the menu from rows: measures each label with the menu label font to get the
		/// width, sets width, item count and height, creates the links or the paging controls, and
		/// only then positions the menu at initialClickPoint. Width and height must be in place
		/// before PopulatePopupMenuLinks and GetInitialDrawingPosition, because link centring, the
		/// buttons and every placement formula read them.
		/// </summary>
		public void InitPopupMenu ( DataRowCollection rows, Window root, Window sender, PointF initialClickPoint )
		{
			float labelWidth = 0;
			float currLabelWidth = 0;
			
			dataRows = rows;
			rootWindow = root;
			
			string[] parts;
			foreach ( DataRow row in rows )
			{
				// References starting with "<#" lose their first two and last two characters and
				// are split on commas into at most four parts. The fourth part is the visible
				// label, so it may itself contain commas. Fewer than four parts would make
				// parts[3] throw.
				if ( ( ( string )row["Reference"] ).StartsWith ( "<#" ) )
				{
					string clearString = ( ( string )row["Reference"] ).Substring ( 2, ( ( string )row["Reference"] ).Length - 4 );
					parts = clearString.Split ( new []{ ',' }, 4 );
					
					currLabelWidth = WBMConstants.MenuLabelsSettings.Font.GetTextExtent ( parts [3].Trim () );
					if ( currLabelWidth > labelWidth )
					{
						labelWidth = currLabelWidth;
					}
				}
				else
				{
					currLabelWidth = WBMConstants.MenuLabelsSettings.Font.GetTextExtent ( ( string )row["Reference"] );
					if ( currLabelWidth > labelWidth )
					{
						labelWidth = currLabelWidth;
					}
				}
			}
			
			// The side frame pieces are added so the widest label fits between them.
			labelWidth += middleLeftCorner.Width + middleRightCorner.Width;
			
			MetricsMode = MetricsMode.Absolute;
			Width = labelWidth;
			ActualMenuItems = rows.Count;
			// SetSize depends on ActualMenuItems and dataRows being set, since both feed
			// HasOverflow; without paging it also resets yIncrement to the top border that AddLink
			// starts from.
			SetSize();
			
			PopulatePopupMenuLinks ( rows );
			
			// Set before positioning, because GetInitialDrawingPosition reads sender to choose
			// between window and link placement.
			this.sender = sender;
			
			Position = GetInitialDrawingPosition ( initialClickPoint );

		}
		
		/// <summary>
		/// Chooses the menu's top-left corner from clickRegion. A sender that is not a WBMHyperLink
		/// uses the click point, shifted left by the menu width for MiddleRight and up-left by the
		/// full size for BottomRight when there is no owner menu. A link sender is placed against
		/// the link's pixel rectangle, and for a link inside another pop-up the menu opens beside
		/// that owner. invertPosition and ownerParent may be updated on the way, and DrawSelf
		/// relies on both.
		/// </summary>
		PointF GetInitialDrawingPosition ( PointF clickPosition )
		{
			bool senderIsWindow = !( sender is WBMHyperLink );
			
			float offset;
			WBMPopUpMenu senderParent = null;
			PointF position = clickPosition;
			
			if ( sender is WBMHyperLink )
			{
				// Flips the menu when the link's bottom plus the menu height passes the root
				// height, e.g. 650 + 96 > 700.
				invertPosition = sender.PixelRect.Bottom + AbsoluteHeight > rootWindow.Height;
				
				senderParent = sender.Parent as WBMPopUpMenu;
				if ( senderParent != null )
				{
					// ownerParent is only assigned here, so it keeps this value across later
					// calls.
					ownerParent = senderParent;
				}
			}
			
			if ( senderIsWindow )
			{
				// Cases whose condition fails, and regions not listed, leave position at the click
				// point.
				switch ( clickRegion )
				{
					case WindowRegions.UpperLeft:
					case WindowRegions.UpperRight:
					case WindowRegions.UpperMiddle:
						{
							position.X = clickPosition.X;
							position.Y = clickPosition.Y;
						}
						break;
						
					case WindowRegions.MiddleLeft:
						{
							if ( ownerParent == null )
							{
								position.X = clickPosition.X;
								position.Y = clickPosition.Y;
							}
						}
						break;
						
					case WindowRegions.Middle:
						{
							if ( senderParent == null )
							{
								position.X = clickPosition.X;
								position.Y = clickPosition.Y;
							}
						}
						break;
						
					case WindowRegions.MiddleRight:
						{
							if ( ownerParent == null )
							{
								position.X = clickPosition.X - Width;
							}
						}
						break;
						
					case WindowRegions.BottomRight:
						{
							if ( ownerParent == null )
							{
								position.X = clickPosition.X - Width;
								position.Y -= Height;
							}
						}
						break;
						
					case WindowRegions.BottomMiddle:
						{
							position.X = clickPosition.X;
							position.Y = clickPosition.Y;
						}
						break;
						
					case WindowRegions.BottomLeft:
						{
							if ( ownerParent == null )
							{
								position.X = clickPosition.X;
								position.Y = clickPosition.Y;
							}
						}
						break;
				}
			}
			else
			{
				// Upper regions return at once: just below the link with room for the arrow,
				// aligned left, right or centred. For UpperMiddle with the link at x 100, 80 wide,
				// and a menu 50 wide, X is 100 + 40 - 25 = 115.
				switch ( clickRegion )
				{
					case WindowRegions.UpperLeft:
						{
							return new PointF ( sender.PixelRect.Left, sender.PixelRect.Bottom + aboveLeftArrow.Height );
						}
						
					case WindowRegions.UpperRight:
						{
							return new PointF ( sender.PixelRect.Right - AbsoluteWidth, sender.PixelRect.Bottom + aboveLeftArrow.Height );
						}
						
					case WindowRegions.UpperMiddle:
						{
							return new PointF ( sender.PixelRect.Left + ( int )( sender.Width / 2 ) - ( int )( AbsoluteWidth / 2 ), sender.PixelRect.Bottom + aboveLeftArrow.Height );
						}
						
					case WindowRegions.MiddleLeft:
						{
							if ( ownerParent == null )
							{
								position.X = sender.PixelRect.Left;
								position.Y = invertPosition ? sender.PixelRect.Top - ( this.AbsoluteHeight + aboveLeftArrow.Height ) : sender.PixelRect.Bottom + topMiddleCorner.Height;
							}
							else
							{
								// The gap to the owner equals belowLeftArrow's width, the same
								// strip DrawBelowPlusses fills with that arrow just left of this
								// menu.
								offset = belowLeftArrow.Width;
								
								position.X = ownerParent.PixelRect.Right + offset;
								// Not inverted, the menu top sits one top border above the link,
								// putting the first row level with the link; inverted, the menu
								// bottom ends one top-border height below the link's bottom.
								position.Y = invertPosition ? sender.PixelRect.Bottom - ( this.AbsoluteHeight - topMiddleCorner.Height ) : sender.PixelRect.Top - topMiddleCorner.Height;
							}
						}
						break;
						
					case WindowRegions.Middle:
						{
							if ( senderParent == null )
							{
								// Centred under the link, or above it with a border gap when
								// inverted.
								position.X = sender.PixelRect.Left + ( int )( sender.Width / 2 ) - ( int )( AbsoluteWidth / 2 );
								position.Y = invertPosition ? sender.PixelRect.Top - ( this.AbsoluteHeight + topMiddleCorner.Height ) : sender.PixelRect.Bottom;
							}
							else
							{
								offset = belowLeftArrow.Width;
								
								position.X = ownerParent.PixelRect.Right + offset;
								position.Y = invertPosition ? sender.PixelRect.Top - ( this.AbsoluteHeight + topMiddleCorner.Height ) : sender.PixelRect.Top - topMiddleCorner.Height;
							}
						}
						break;
						
					case WindowRegions.MiddleRight:
						{
							if ( ownerParent == null )
							{
								// Right-aligned with the link, below it with room for the arrow,
								// or above it when inverted.
								position.X = sender.PixelRect.Right - AbsoluteWidth;
								position.Y = invertPosition ? sender.PixelRect.Top - ( this.AbsoluteHeight + topMiddleCorner.Height ) : sender.PixelRect.Bottom + aboveLeftArrow.Height;
							}
							else
							{
								offset = belowRightArrow.Width;
								
								// The sub-menu opens to the left of its owner, leaving
								// belowRightArrow's width as the gap.
								position.X = ownerParent.PixelRect.Left - AbsoluteWidth - offset;
								position.Y = invertPosition ? sender.PixelRect.Bottom - ( this.AbsoluteHeight - topMiddleCorner.Height ) : sender.PixelRect.Top - bottomMiddleCorner.Height;
							}
						}
						break;
						
					case WindowRegions.BottomRight:
						{
							if ( ownerParent == null )
							{
								position.X = sender.PixelRect.Right - AbsoluteWidth;
								position.Y = sender.PixelRect.Top - aboveRightArrow.Height;
							}
							else
							{
								offset = belowRightArrow.Width;
								position.X = ownerParent.PixelRect.Left - AbsoluteWidth - offset;
								position.Y = invertPosition ? sender.PixelRect.Bottom - ( bottomMiddleCorner.Height + this.AbsoluteHeight ) : sender.PixelRect.Top - bottomMiddleCorner.Height;
							}
						}
						break;
						
					case WindowRegions.BottomMiddle:
						{
							// Centred on the link, using the same integer halving as UpperMiddle.
							position.X = sender.PixelRect.Left + ( int )( sender.Width / 2 ) - ( int )( AbsoluteWidth / 2 );
							position.Y = invertPosition ? sender.PixelRect.Top - ( this.AbsoluteHeight + aboveLeftArrow.Height ) : sender.PixelRect.Top - aboveRightArrow.Height;
						}
						break;
						
					case WindowRegions.BottomLeft:
						{
							if ( ownerParent == null )
							{
								position.X = sender.PixelRect.Left;
								position.Y = sender.PixelRect.Top - aboveRightArrow.Height;
							}
							else
							{
								offset = belowLeftArrow.Width;
								position.X = ownerParent.PixelRect.Right + offset;
								position.Y = invertPosition ? sender.PixelRect.Bottom - ( this.AbsoluteHeight - topMiddleCorner.Height ) : sender.PixelRect.Top - topMiddleCorner.Height;
							}
						}
						break;
				}
			}

			return position;
		}
		
		public void AddChildPopup ( WBMPopUpMenu popup )
		{
			popupChilds.Add ( popup );
		}
		
		public void ClearPopupChilds ()
		{
			popupChilds.Clear ();
		}
		
		public List < WBMPopUpMenu > GetPopupChilds ()
		{
			return popupChilds;
		}
		
		/// <summary>
		/// Paints the frame as a top strip, one middle strip per row and a bottom strip, each made
		/// of a left piece, a stretched middle and a right piece, moving down by the top border
		/// height and then Font.LineSpacing per row. A paging menu draws menuItems.Count + 1 rows,
		/// which is maxMenuItems - 1 and matches the height SetSize gave it; otherwise it draws
		/// ActualMenuItems rows.
		/// </summary>
		protected override void DrawSelf ( float z )
		{
			Rect clipper = InnerRect;
			
			PointF position = Position;
			// With a negative Y the clip top is moved by that amount, e.g. Y = -10 gives
			// clipper.Top + (-10).
			if ( position.Y < 0 )
			{
				clipper.Top = clipper.Top + Position.Y;
			}

			// Width left for the stretched middle piece between the two top corners.
			float middleWidth = InnerRect.Width - topLeftCorner.Width - topRightCorner.Width;
			
			Rect leftCorner = new Rect();
			leftCorner.Position = new PointF( clipper.Left, clipper.Top );
			leftCorner.Size = topLeftCorner.Size;
			
			Rect rightCorner = new Rect();
			rightCorner.Position = new PointF ( clipper.Right - topRightCorner.Width, clipper.Top );
			rightCorner.Size = topRightCorner.Size;
			
			Rect middle = new Rect();
			middle.Position = new PointF ( leftCorner.Right, clipper.Top );
			middle.Size = new SizeF ( middleWidth, topMiddleCorner.Height );
			
			// Top
			topLeftCorner.Draw ( leftCorner, z, clipper, new ColourRect() );
			topMiddleCorner.Draw ( middle, z, clipper, new ColourRect() );
			topRightCorner.Draw ( rightCorner, z, clipper, new ColourRect() );
			
			// Middle
			// We need to offset by the topMiddlecorner height
			leftCorner.Offset ( 0, topMiddleCorner.Height );
			// Row side pieces take middleMiddles' width and one line of height.
			leftCorner.Size = new SizeF ( middleMiddles.Width, Font.LineSpacing );
			rightCorner.Offset ( 0, topMiddleCorner.Height );
			rightCorner.Size = new SizeF ( middleMiddles.Width, Font.LineSpacing );
			middle.Offset ( 0, topMiddleCorner.Height );
			middle.Size = new SizeF ( middleWidth, Font.LineSpacing );

			int rowsToDraw = HasOverflow ? menuItems.Count + 1 : ActualMenuItems;
			for ( int row = 0; row < rowsToDraw; row++ )
			{
				middleLeftCorner.Draw ( leftCorner, z, clipper, new ColourRect() );
				middleMiddles.Draw ( middle, z, clipper, new ColourRect() );
				middleRightCorner.Draw ( rightCorner, z, clipper, new ColourRect() );

				// Offset again by the Font line spacing
				leftCorner.Offset ( 0, Font.LineSpacing );
				rightCorner.Offset ( 0, Font.LineSpacing );
				middle.Offset ( 0, Font.LineSpacing );
			}
			
			// After the loop the three rectangles already sit just below the last row, so only
			// their sizes change for the bottom strip.
			leftCorner.Size = bottomLeftCorner.Size;
			middle.Size = new SizeF ( middleWidth, bottomMiddleCorner.Height );
			rightCorner.Size = bottomRightCorner.Size;
			
			bottomLeftCorner.Draw ( leftCorner, z, clipper, new ColourRect() );
			bottomMiddleCorner.Draw ( middle, z, clipper, new ColourRect() );
			bottomRightCorner.Draw ( rightCorner, z, clipper, new ColourRect() );
			
			// Draw the plus signs if necessary
			DrawPlusses ( z );

		}
        #endregion
		
		/// <summary>
		/// A sub-menu gets a side arrow pointing back at its owner; any other menu gets an arrow
		/// above or below pointing at its sender.
		/// </summary>
		private void DrawPlusses ( float z )
		{
			if ( ownerParent == null )
			{
				DrawAbovePlusses ( z );
			}
			else
			{
				DrawBelowPlusses ( z );
			}
		}
		
		/// <summary>
		/// Draws the side arrow outside the inner area, so the clip is first widened on that side
		/// by the arrow width, or the arrow would be clipped away. MiddleLeft and Middle draw on
		/// the left edge, MiddleRight on the right, and other regions draw nothing. The arrow sits
		/// just below the top border, or near the bottom when inverted.
		/// </summary>
		private void DrawBelowPlusses ( float z )
		{
			Rect clipper = InnerRect;
			Rect position = InnerRect;
	
			switch ( clickRegion )
			{
				case WindowRegions.MiddleLeft:
				case WindowRegions.Middle:
					{
						clipper.Left = clipper.Left - belowLeftArrow.Width;
						position.Left = position.Left - belowLeftArrow.Width;
						
						if ( !invertPosition )
						{
							position.Top = position.Top + topMiddleCorner.Height;
						}
						else
						{
							// Measured from the inner top, the arrow ends Height minus the bottom
							// border height down, so it lines up with the last row instead of the
							// first.
							position.Top = position.Top + ( Height - bottomMiddleCorner.Height - belowLeftArrow.Height );
						}
						
						position.Bottom = position.Top + belowLeftArrow.Height;
						position.Right = position.Left + belowLeftArrow.Width;
						
						belowLeftArrow.Draw ( position, z, clipper, new ColourRect() );
					}
					break;
					
				case WindowRegions.MiddleRight:
					{
						clipper.Right = clipper.Right + belowRightArrow.Width;
						position.Right = position.Right + belowRightArrow.Width;
						
						if ( !invertPosition )
						{
							position.Top = position.Top + bottomMiddleCorner.Height;
						}
						else
						{
							position.Top = position.Top + ( Height - bottomMiddleCorner.Height - belowRightArrow.Height );
						}
						
						position.Bottom = position.Top + belowRightArrow.Height;
						position.Left = position.Right - belowRightArrow.Width;
						
						belowRightArrow.Draw ( position, z, clipper, new ColourRect() );
					}
					break;
			}
		}
		
		/// <summary>
		/// Draws the arrow pointing at the sender: above the top edge normally, below the bottom
		/// edge when inverted and for bottom regions. The clip is stretched by the arrow height on
		/// that side, since the arrow lies outside InnerRect. Left regions put it 0.75 arrow widths
		/// in from the left edge, right regions the same distance in from the right, and middle
		/// regions centre it.
		/// </summary>
		private void DrawAbovePlusses ( float z )
		{
			Rect clipper = InnerRect;
			Rect position = InnerRect;
			
			switch ( clickRegion )
			{
				case WindowRegions.UpperLeft:
				case WindowRegions.MiddleLeft:
					{
						if ( invertPosition )
						{
							clipper.Bottom = clipper.Bottom + aboveRightArrow.Height;
							position.Left = position.Left + GuiHelper.PixelAligned ( aboveRightArrow.Width * 0.75f );
							position.Bottom = position.Bottom + aboveRightArrow.Height;
							position.Top = position.Bottom - aboveRightArrow.Height;
							position.Width = aboveRightArrow.Width;
							aboveRightArrow.Draw ( position, z, clipper, new ColourRect() );
						}
						else
						{
							clipper.Top = clipper.Top - aboveLeftArrow.Height;
							position.Left = position.Left + GuiHelper.PixelAligned ( aboveLeftArrow.Width * 0.75f );
							position.Width = aboveLeftArrow.Width;
							position.Top = position.Top - aboveLeftArrow.Height;
							position.Bottom = position.Top + aboveLeftArrow.Height;
							aboveLeftArrow.Draw ( position, z, clipper, new ColourRect() );
						}
					}
					break;
					
				case WindowRegions.UpperRight:
				case WindowRegions.MiddleRight:
					{
						if ( invertPosition )
						{
							clipper.Bottom = clipper.Bottom + aboveRightArrow.Height;
							// Right edge 300 and arrow width 16 give a left of 300 - 28 = 272, so
							// the arrow ends 12 pixels, 0.75 widths, inside the right edge,
							// mirroring the left cases.
							position.Left = GuiHelper.PixelAligned ( clipper.Right - ( 1.75f * aboveRightArrow.Width ) );
							position.Bottom = position.Bottom + aboveRightArrow.Height;
							position.Top = position.Bottom - aboveRightArrow.Height;
							position.Width = aboveRightArrow.Width;
							aboveRightArrow.Draw ( position, z, clipper, new ColourRect() );
						}
						else
						{
							clipper.Top = clipper.Top - aboveLeftArrow.Height;
							position.Left = GuiHelper.PixelAligned ( clipper.Right - ( 1.75f * aboveLeftArrow.Width ) );
							position.Width = aboveLeftArrow.Width;
							position.Top = position.Top - aboveLeftArrow.Height;
							position.Bottom = position.Top + aboveLeftArrow.Height;
							aboveLeftArrow.Draw ( position, z, clipper, new ColourRect() );
						}
					}
					break;
					
				case WindowRegions.BottomLeft:
					{
						clipper.Bottom = clipper.Bottom + aboveRightArrow.Height;
						position.Left = position.Left + GuiHelper.PixelAligned ( aboveRightArrow.Width * 0.75f );
						position.Width = aboveRightArrow.Width;
						position.Top = position.Bottom;
						position.Bottom = position.Top + aboveRightArrow.Height;
						
						aboveRightArrow.Draw ( position, z, clipper, new ColourRect() );
					}
					break;
					
				case WindowRegions.BottomMiddle:
					{
						clipper.Bottom = clipper.Bottom + aboveRightArrow.Height;
						// Moving the clip bottom leaves its width unchanged, so this centres on
						// the inner width: width 100 and arrow 16 give an offset of 42.
						position.Left = position.Left + GuiHelper.PixelAligned ( ( clipper.Width - aboveRightArrow.Width ) / 2 );
						position.Width = aboveRightArrow.Width;
						position.Top = position.Bottom;
						position.Bottom = position.Top + aboveRightArrow.Height;
						
						aboveRightArrow.Draw ( position, z, clipper, new ColourRect() );
					}
					break;
					
				case WindowRegions.BottomRight:
					{
						clipper.Bottom = clipper.Bottom + aboveRightArrow.Height;
						position.Left = GuiHelper.PixelAligned ( clipper.Right - ( 1.75f * aboveRightArrow.Width ) );
						position.Width = aboveRightArrow.Width;
						position.Top = position.Bottom;
						position.Bottom = position.Top + aboveRightArrow.Height;
						
						aboveRightArrow.Draw ( position, z, clipper, new ColourRect() );
					}
					break;
					
				case WindowRegions.UpperMiddle:
				case WindowRegions.Middle:
					{
						if ( invertPosition )
						{
							clipper.Bottom = clipper.Bottom + aboveRightArrow.Height;
							position.Left = position.Left + GuiHelper.PixelAligned ( ( clipper.Width - aboveRightArrow.Width ) / 2 );
							position.Bottom = position.Bottom + aboveRightArrow.Height;
							position.Top = position.Bottom - aboveRightArrow.Height;
							position.Width = aboveRightArrow.Width;
							aboveRightArrow.Draw ( position, z, clipper, new ColourRect() );
						}
						else
						{
							clipper.Top = clipper.Top - aboveLeftArrow.Height;
							position.Left = position.Left + GuiHelper.PixelAligned ( ( clipper.Width - aboveLeftArrow.Width ) / 2 );
							position.Width = aboveLeftArrow.Width;
							position.Top = position.Top - aboveLeftArrow.Height;
							position.Bottom = position.Top + aboveLeftArrow.Height;
							aboveLeftArrow.Draw ( position, z, clipper, new ColourRect() );
						}
					}
					break;
			}
		}
		
        /// <summary>
        /// Without paging the height holds every row plus both borders, e.g. 5 rows at line spacing
        /// 20 with 8-pixel borders give 116, and yIncrement is reset to the top border so links
        /// start under it. With paging the height is fixed at maxMenuItems - 1 rows, 11 * 20 + 16 =
        /// 236 in that example, and yIncrement is left for GenerateTopPlusLink to set.
        /// </summary>
        public void SetSize()
        {
			if ( !HasOverflow )
			{
				// Height is ( 2 * Border heights) + label spacing
				Height = ( actualMenuItems * Font.LineSpacing ) + topMiddleCorner.Height + bottomMiddleCorner.Height;
				yIncrement = topMiddleCorner.Height;
			}
			else
			{
				Height = ( ( maxMenuItems - 1 ) * Font.LineSpacing ) + topMiddleCorner.Height + bottomMiddleCorner.Height;
			}
        }
        
        /// <summary>
        /// Without paging, each row gets a link with its raw Reference string, stacked by AddLink;
        /// with paging, the fixed links and both buttons are created and then captioned from
        /// topItemPointer.
        /// </summary>
        void PopulatePopupMenuLinks ( DataRowCollection rows )
        {
        	if ( !HasOverflow )
        	{
        		int currRow = 0;
        		WBMHyperLink link;
				foreach ( DataRow row in rows )
				{
					currRow ++;
					
					link = AddLink ( currRow, ( string )row["Reference"] );
					AddChild ( link );
					
					menuItems.Add ( link );
				}
        	}
			else
			{
				GenerateTopPlusLink();
				RefreshLinkCaptions ();
			}
        }
        
        /// <summary>
        /// Fills the maxMenuItems - 2 links with consecutive rows starting at topItemPointer,
        /// wrapping to row 0 at the end. With 15 rows and topItemPointer 8, the first loop gives
        /// rows 8 to 14 to links 0 to 6 and breaks at i = 7; the second loop then gives rows 0 to 2
        /// to links 7 to 9. Without a wrap i ends at 10 and the second loop does nothing.
        /// </summary>
        void RefreshLinkCaptions ()
        {
			int plusIndex = topItemPointer;
			int i;
			int itemsAssigned = 0;
			for ( i = 0; i < ( maxMenuItems - 2 ); i ++ )
			{
				if ( ( plusIndex + i ) < ActualMenuItems )
				{
					menuItems [i].ChangeCaption ( Convert.ToString ( dataRows [i + plusIndex]["Reference"] ) );
					itemsAssigned ++;
				}
				else
				{
					// Resetting plusIndex makes the second loop read from row 0.
					plusIndex = 0;
					break;
				}
			}
			
			for ( int j = 0; j < ( ( maxMenuItems - 2 ) - i ); j ++ )
			{
				menuItems [itemsAssigned].ChangeCaption ( Convert.ToString ( dataRows [j + plusIndex]["Reference"] ) );
				itemsAssigned ++;
			}
        }
        
        /// <summary>
        /// Builds the paging layout: an up button centred under the top border, maxMenuItems - 2
        /// links stacked below it by AddLink, and a down button at the Y reached after the last
        /// link. yIncrement is set to the up button's bottom first so the links start beneath it.
        /// Both buttons are added as children only after the links.
        /// </summary>
        void GenerateTopPlusLink ()
        {
			int labelIndex = 0;

			WBMPushButton topPlus = new WBMPushButton ( "WBMSubMenu" );
			topPlus.MetricsMode = MetricsMode.Absolute;
			topPlus.NormalImage = plusTopMent;
			topPlus.Font = Font;
			topPlus.Size = new SizeF ( plusTopMent.Width, plusTopMent.Height );
			topPlus.Position = new PointF ( GuiHelper.PixelAligned ( ( this.Width - plusTopMent.Width ) / 2 ), topMiddleCorner.Height );
			yIncrement = topPlus.Rect.Bottom;
			topPlus.Clicked += new GuiEventHandler ( TopLinkClicked );
			
			WBMHyperLink link;
			for ( int i = 0; i < ( maxMenuItems - 2 ); i ++ )
			{
				labelIndex++;
				
				// These captions are placeholders. RefreshLinkCaptions replaces them straight
				// after this call; being links, they take each row's reference as a link.
				link = AddLink ( labelIndex, "<#0,0,0,TestLabel#>" );
				AddChild ( link );
				
				menuItems.Add ( link );
			}
			
			WBMPushButton bottomMent = new WBMPushButton ( "WBMBottomMent" );
			bottomMent.MetricsMode = MetricsMode.Absolute;
			bottomMent.Font = Font;
			bottomMent.NormalImage = plusBottomMent;
			bottomMent.Size = new SizeF ( plusBottomMent.Width, plusBottomMent.Height );
			bottomMent.Position = new PointF ( GuiHelper.PixelAligned ( ( this.Width - plusBottomMent.Width ) / 2 ), yIncrement );
			bottomMent.Clicked += new GuiEventHandler ( BottomLinkClicked );
			
			AddChild ( topPlus );
			AddChild ( bottomMent );
        }
        
        /// <summary>
        /// Creates one full-width link centred horizontally at the current yIncrement and advances
        /// yIncrement by its height, so consecutive calls stack links downward. The caller adds it
        /// as a child; its ID is one past the child count at the time of the call.
        /// </summary>
        WBMHyperLink AddLink ( int labelIndex, string labelText )
        {
			WBMHyperLink link = new WBMHyperLink ( string.Format ( "WBMHyperLink_{0}", labelIndex ) );
			link.MetricsMode = MetricsMode.Absolute;
			link.Font = Font;
			link.HyperLinkText = labelText;
			link.HorizontalAlignment = HorizontalAlignment.Centre;
			link.HorizontalPosition = GuiHelper.PixelAligned ( this.Width / 2 );
			link.VerticalPosition = yIncrement;
			link.ID = children.Count + 1;
			link.Size = new SizeF ( ( int )this.Width, Font.LineSpacing );
			link.Clicked += new GuiEventHandler ( Link_Clicked );
			link.NormalTextColor = WBMConstants.LinkColor;
			link.HoverTextColor = WBMConstants.OverColor;

			yIncrement += link.Height;
			
			return link;
        }
        
        /// <summary>
        /// Forwards a link click to HyperlinkClicked subscribers, passing the clicked link as
        /// sender; with no subscribers the click is dropped.
        /// </summary>
        void Link_Clicked ( object sender, GuiEventArgs e )
        {
			if ( hyperlinkClicked != null )
			{
				hyperlinkClicked.Invoke ( sender, e );
			}
        }

        event GuiEventHandler hyperlinkClicked;
        /// <summary>
        /// Clicks from every link, whichever builder made it, arrive here.
        /// </summary>
        public event GuiEventHandler HyperlinkClicked
        {
			add
			{
				hyperlinkClicked += value;
			}
			remove
			{
				hyperlinkClicked -= value;
			}
        }
        
        void TopLinkClicked ( object sender, GuiEventArgs e )
        {
			UpIncrement ();
        }
        
        void BottomLinkClicked ( object sender, GuiEventArgs e )
        {
        	DownIncrement();
        }
        
        /// <summary>
        /// Moves the shown rows up one, wrapping from row 0 to the last row; with 15 rows, 0
        /// becomes 14.
        /// </summary>
        void UpIncrement ()
        {
			if ( topItemPointer > 0 )
			{
				topItemPointer --;
			}
			else
			{
				topItemPointer = ActualMenuItems - 1;
			}
			
			RefreshLinkCaptions();
        }
        
        /// <summary>
        /// Moves the shown rows down one, wrapping from the last row back to 0; with 15 rows, 14
        /// becomes 0.
        /// </summary>
        void DownIncrement ()
        {
			if ( topItemPointer < ( ActualMenuItems - 1 ) )
			{
				topItemPointer ++;
			}
			else
			{
				topItemPointer = 0;
			}
			
			RefreshLinkCaptions();
        }

		/// <summary>
		/// Scrolls only a paging menu, since only that one has the rows and links
		/// RefreshLinkCaptions indexes. A negative delta scrolls down; zero or positive scrolls up.
		/// </summary>
		protected override void OnMouseWheel (MouseEventArgs e)
		{
			base.OnMouseWheel (e);
			
			if ( HasOverflow )
			{
				if ( e.WheelDelta < 0 )
				{
					DownIncrement();
				}
				else
				{
					UpIncrement();
				}
			}
		}
	}
}
