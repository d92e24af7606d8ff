// Stand-in for Sollano.Framework.UI's event arguments, handlers, system keys and the
// UnknownObjectException: plain data carriers filled by GuiSystem when it routes input.
using System;
using System.Drawing;

namespace Sollano.Framework.UI
{
	public delegate void GuiEventHandler(object sender, GuiEventArgs e);
	public delegate void WindowEventHandler(object sender, WindowEventArgs e);
	public delegate void MouseEventHandler(object sender, MouseEventArgs e);

	/// <summary>
	/// Keys and mouse buttons held while an input event is raised.
	/// </summary>
	[Flags]
	public enum SysKeys
	{
		None = 0,
		SysKeyValueLeftMouseDown = 1,
		SysKeyValueRightMouseDown = 2,
		SysKeyValueMiddleMouseDown = 4,
		SysKeyValueShift = 8
	}

	public class GuiEventArgs : EventArgs
	{
		/// <summary>
		/// Set by a handler to stop the event going on to the parent window.
		/// </summary>
		public bool Handled { get; set; }
	}

	public class WindowEventArgs : GuiEventArgs
	{
		public WindowEventArgs(Window window)
		{
			Window = window;
		}

		public Window Window { get; internal set; }
	}

	public class MouseEventArgs : WindowEventArgs
	{
		public MouseEventArgs(Window window) : base(window)
		{
		}

		/// <summary>
		/// The cursor position in screen pixels.
		/// </summary>
		public PointF Position { get; internal set; }
		public System.Windows.Forms.MouseButtons Button { get; internal set; }
		public SysKeys SysKeys { get; internal set; }
		public int WheelDelta { get; internal set; }
	}

	public class KeyEventArgs : WindowEventArgs
	{
		public KeyEventArgs(Window window) : base(window)
		{
		}

		public char Character { get; set; }
		public System.Windows.Forms.Keys KeyCode { get; internal set; }
		public SysKeys SysKeys { get; internal set; }
	}

	public class UnknownObjectException : Exception
	{
		public UnknownObjectException(string message, object[] args) : base(string.Format(message, args))
		{
		}
	}
}
