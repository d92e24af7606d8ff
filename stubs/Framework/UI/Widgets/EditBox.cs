// Stand-in for Sollano.Framework.UI.Widgets' EditBox: one line of text with a caret and a
// selection. While it has input focus it inserts typed characters the font has (replacing the
// selection, within MaxTextLength and only when the result matches ValidationString) and takes
// Back, Delete, Left, Right, Home and End (with Shift extending the selection); a left click
// puts the caret at the clicked character.
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Sollano.Framework.UI.Widgets
{
	public class EditBox : Window
	{
		protected int caratPos;
		protected int selectionStart;
		protected int selectionEnd;
		protected char maskCodePoint = '*';
		protected Colour selectTextColor = Colour.BlackColour;
		int anchor;

		public EditBox(string type, string name) : base(type, name)
		{
			MaxTextLength = int.MaxValue;
			ValidationString = ".*";
		}

		public int MaxTextLength { get; set; }
		public bool TextMasked { get; set; }

		/// <summary>
		/// A regular expression the whole new text must match for an edit to be made.
		/// </summary>
		protected string ValidationString { get; set; }

		public Colour SelectedTextColor
		{
			get { return selectTextColor; }
			set { selectTextColor = value; }
		}

		public int CaratIndex
		{
			get { return caratPos; }
			set
			{
				int index = Math.Max(0, Math.Min(Content.Length, value));
				if (index != caratPos)
				{
					caratPos = index;
					OnCaratMoved(new WindowEventArgs(this));
				}
			}
		}

		protected int SelectionLength { get { return selectionEnd - selectionStart; } }
		protected bool HasInputFocus { get { return IsActive; } }

		string Content { get { return text ?? string.Empty; } }

		protected virtual int GetTextIndexFromPosition(PointF point)
		{
			float x = ScreenToWindowX(point.X);
			if (MetricsMode == MetricsMode.Relative)
			{
				x = RelativeToAbsoluteX(x);
			}
			return Font.GetCharAtPixel(Content, x);
		}

		protected virtual void ClearSelection()
		{
			selectionStart = selectionEnd = 0;
		}

		protected virtual void OnCaratMoved(WindowEventArgs e)
		{
		}

		void Select(int from, int to)
		{
			selectionStart = Math.Min(from, to);
			selectionEnd = Math.Max(from, to);
		}

		/// <summary>
		/// Moves the caret; with Shift held the selection runs from where it was anchored.
		/// </summary>
		void MoveCaret(int index, bool extend)
		{
			if (!extend || SelectionLength == 0)
			{
				anchor = caratPos;
			}
			CaratIndex = index;
			if (extend)
			{
				Select(anchor, caratPos);
			}
			else
			{
				ClearSelection();
			}
		}

		/// <summary>
		/// Applies an edit when the new text is valid; the caret moves before the text is set.
		/// </summary>
		void Edit(string newText, int newCaret)
		{
			if (newText.Length <= MaxTextLength && Regex.IsMatch(newText, ValidationString))
			{
				ClearSelection();
				caratPos = newCaret;
				Text = newText;
				OnCaratMoved(new WindowEventArgs(this));
			}
		}

		protected override void OnTextChanged(WindowEventArgs e)
		{
			base.OnTextChanged(e);
			if (caratPos > Content.Length)
			{
				caratPos = Content.Length;
			}
			if (selectionEnd > Content.Length)
			{
				ClearSelection();
			}
		}

		protected override void OnMouseButtonDown(MouseEventArgs e)
		{
			base.OnMouseButtonDown(e);
			if (e.Button == MouseButtons.Left)
			{
				MoveCaret(GetTextIndexFromPosition(e.Position), (e.SysKeys & SysKeys.SysKeyValueShift) != 0);
				e.Handled = true;
			}
		}

		protected override void OnCharacter(KeyEventArgs e)
		{
			base.OnCharacter(e);
			if (HasInputFocus && Font.IsCharacterAvailable(e.Character))
			{
				int at = SelectionLength > 0 ? selectionStart : caratPos;
				Edit(Content.Remove(selectionStart, SelectionLength).Insert(at, e.Character.ToString()), at + 1);
				e.Handled = true;
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (!HasInputFocus)
			{
				return;
			}
			bool shift = (e.SysKeys & SysKeys.SysKeyValueShift) != 0;
			string content = Content;
			e.Handled = true;
			switch (e.KeyCode)
			{
				case Keys.Back:
					if (SelectionLength > 0)
					{
						Edit(content.Remove(selectionStart, SelectionLength), selectionStart);
					}
					else if (caratPos > 0)
					{
						Edit(content.Remove(caratPos - 1, 1), caratPos - 1);
					}
					break;
				case Keys.Delete:
					if (SelectionLength > 0)
					{
						Edit(content.Remove(selectionStart, SelectionLength), selectionStart);
					}
					else if (caratPos < content.Length)
					{
						Edit(content.Remove(caratPos, 1), caratPos);
					}
					break;
				case Keys.Left:
					MoveCaret(caratPos - 1, shift);
					break;
				case Keys.Right:
					MoveCaret(caratPos + 1, shift);
					break;
				case Keys.Home:
					MoveCaret(0, shift);
					break;
				case Keys.End:
					MoveCaret(content.Length, shift);
					break;
				default:
					e.Handled = false;
					break;
			}
		}
	}
}
