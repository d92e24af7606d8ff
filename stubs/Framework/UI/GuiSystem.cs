// Stand-in for Sollano.Framework.UI's GuiSystem, Renderer and MouseCursor. There is no device:
// the host makes a GuiSystem of a screen size, sets the root sheet, injects input, which is routed
// through the windows' On... handlers as described on each Inject method, and calls RenderGui,
// which has every visible window draw itself into the renderer's record (Renderer.Drawn).
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Sollano.Framework.UI
{
	public class GuiSystem
	{
		Window mouseWindow;
		Window downWindow;
		SysKeys sysKeys;

		/// <summary>
		/// Makes the system current (Instance) with a renderer of the screen size, and fresh
		/// imageset and font managers and mouse cursor.
		/// </summary>
		public GuiSystem(float screenWidth, float screenHeight)
		{
			Instance = this;
			Renderer = new Renderer(screenWidth, screenHeight);
			ImagesetManager.Instance = new ImagesetManager();
			FontManager.Instance = new FontManager();
			MouseCursor.Instance = new MouseCursor();
			DefaultFont = FontManager.Instance.GetFont("DefaultFont");
		}

		public static GuiSystem Instance { get; private set; }
		public Renderer Renderer { get; private set; }

		/// <summary>
		/// The root window. Its parent size is the screen size; the host sets its area.
		/// </summary>
		public Window GuiSheet { get; set; }
		public Font DefaultFont { get; set; }

		/// <summary>
		/// The window with ModalState set: input outside it goes to it instead.
		/// </summary>
		public Window ModalTarget { get; internal set; }

		/// <summary>
		/// While set (a thumb being dragged), all mouse input goes to this window.
		/// </summary>
		internal Window CaptureWindow { get; set; }

		/// <summary>
		/// The window with input focus: the deepest active window under the root (or modal window).
		/// </summary>
		public Window FocusWindow
		{
			get
			{
				Window root = ModalTarget ?? GuiSheet;
				return root == null ? null : root.ActiveChild ?? root;
			}
		}

		/// <summary>
		/// Moves the cursor; raises OnMouseLeaves/OnMouseEnters when the window under it changes,
		/// then OnMouseMove on that window (going on up the parents until handled).
		/// </summary>
		public bool InjectMousePosition(float x, float y)
		{
			MouseCursor.Instance.Position = new PointF(x, y);
			Window target = TargetAt(MouseCursor.Instance.Position);
			if (target != mouseWindow)
			{
				Window old = mouseWindow;
				mouseWindow = target;
				if (old != null)
				{
					old.FireMouse(MouseInput.Leaves, Args(old, MouseButtons.None, 0));
				}
				if (target != null)
				{
					target.FireMouse(MouseInput.Enters, Args(target, MouseButtons.None, 0));
				}
			}
			return Route(target, MouseInput.Move, MouseButtons.None, 0);
		}

		/// <summary>
		/// Activates the deepest visible, enabled window under the cursor and raises
		/// OnMouseButtonDown on it (going on up the parents until handled).
		/// </summary>
		public bool InjectMouseButtonDown(MouseButtons button)
		{
			sysKeys |= ToSysKey(button);
			Window target = TargetAt(MouseCursor.Instance.Position);
			downWindow = target;
			if (target != null)
			{
				target.Activate();
			}
			return Route(target, MouseInput.Down, button, 0);
		}

		/// <summary>
		/// Raises OnMouseButtonUp on the window under the cursor, then OnMouseClicked when it is the
		/// window that got the button down (each going on up the parents until handled).
		/// </summary>
		public bool InjectMouseButtonUp(MouseButtons button)
		{
			sysKeys &= ~ToSysKey(button);
			Window target = TargetAt(MouseCursor.Instance.Position);
			bool handled = Route(target, MouseInput.Up, button, 0);
			if (target != null && target == downWindow && !target.IsDestroyed)
			{
				handled |= Route(target, MouseInput.Clicked, button, 0);
			}
			downWindow = null;
			return handled;
		}

		public bool InjectMouseWheelChange(int delta)
		{
			return Route(TargetAt(MouseCursor.Instance.Position), MouseInput.Wheel, MouseButtons.None, delta);
		}

		/// <summary>
		/// Raises OnKeyDown on the focus window (going on up the parents until handled).
		/// </summary>
		public bool InjectKeyDown(Keys key)
		{
			if (key == Keys.ShiftKey || key == Keys.LShiftKey || key == Keys.RShiftKey)
			{
				sysKeys |= SysKeys.SysKeyValueShift;
			}
			return RouteKey(key, '\0', false);
		}

		public bool InjectKeyUp(Keys key)
		{
			if (key == Keys.ShiftKey || key == Keys.LShiftKey || key == Keys.RShiftKey)
			{
				sysKeys &= ~SysKeys.SysKeyValueShift;
			}
			return RouteKey(key, '\0', true);
		}

		/// <summary>
		/// Raises OnCharacter on the focus window (going on up the parents until handled).
		/// </summary>
		public bool InjectChar(char c)
		{
			return RouteKey(Keys.None, c, false);
		}

		/// <summary>
		/// Clears the renderer's record and draws the root sheet's tree into it: each visible
		/// window's DrawSelf, parents before children, later and always-on-top siblings last.
		/// </summary>
		public void RenderGui()
		{
			Renderer.ClearDrawn();
			if (GuiSheet != null)
			{
				GuiSheet.Render(0f);
			}
		}

		Window TargetAt(PointF position)
		{
			if (CaptureWindow != null)
			{
				return CaptureWindow;
			}
			Window root = ModalTarget ?? GuiSheet;
			if (root == null)
			{
				return null;
			}
			return root.HitTest(position) ?? root;
		}

		MouseEventArgs Args(Window window, MouseButtons button, int delta)
		{
			MouseEventArgs e = new MouseEventArgs(window);
			e.Position = MouseCursor.Instance.Position;
			e.Button = button;
			e.SysKeys = sysKeys;
			e.WheelDelta = delta;
			return e;
		}

		bool Route(Window window, MouseInput input, MouseButtons button, int delta)
		{
			MouseEventArgs e = Args(window, button, delta);
			for (; window != null && !e.Handled; window = Next(window))
			{
				e.Window = window;
				window.FireMouse(input, e);
			}
			return e.Handled;
		}

		bool RouteKey(Keys key, char c, bool up)
		{
			Window window = FocusWindow;
			KeyEventArgs e = new KeyEventArgs(window);
			e.KeyCode = key;
			e.Character = c;
			e.SysKeys = sysKeys;
			for (; window != null && !e.Handled; window = Next(window))
			{
				e.Window = window;
				window.FireKey(c != '\0' ? KeyInput.Character : up ? KeyInput.Up : KeyInput.Down, e);
			}
			return e.Handled;
		}

		Window Next(Window window)
		{
			return window == ModalTarget ? null : window.Parent;
		}

		static SysKeys ToSysKey(MouseButtons button)
		{
			switch (button)
			{
				case MouseButtons.Left:
					return SysKeys.SysKeyValueLeftMouseDown;
				case MouseButtons.Right:
					return SysKeys.SysKeyValueRightMouseDown;
				case MouseButtons.Middle:
					return SysKeys.SysKeyValueMiddleMouseDown;
			}
			return SysKeys.None;
		}
	}

	public enum RenderedKind
	{
		Image,
		Text
	}

	/// <summary>
	/// One drawing call: an image (Name is the image name, Imageset its imageset's name, Texture
	/// the imageset's texture at the time) or a line of text (Name is the text).
	/// </summary>
	public class RenderedItem
	{
		public RenderedItem(RenderedKind kind, string name, string imageset, Texture texture, Rect rect, Rect clip, ColourRect colours)
		{
			Kind = kind;
			Name = name;
			Imageset = imageset;
			Texture = texture;
			Rect = rect;
			Clip = clip;
			Colours = colours;
		}

		public RenderedKind Kind { get; private set; }
		public string Name { get; private set; }
		public string Imageset { get; private set; }
		public Texture Texture { get; private set; }

		/// <summary>
		/// The destination in screen pixels.
		/// </summary>
		public Rect Rect { get; private set; }
		public Rect Clip { get; private set; }
		public ColourRect Colours { get; private set; }

		public override string ToString()
		{
			return string.Format("{0} '{1}'{2} at {3} clip {4} colour {5}", Kind, Name,
				Imageset == null ? string.Empty : " of " + Imageset, Rect, Clip, Colours);
		}
	}

	/// <summary>
	/// Records, in order, every image and text line drawn.
	/// </summary>
	public class Renderer
	{
		public Renderer(float width, float height)
		{
			Size = new SizeF(width, height);
			Drawn = new List<RenderedItem>();
		}

		public SizeF Size { get; private set; }
		public float Width { get { return Size.Width; } }
		public float Height { get { return Size.Height; } }
		public Rect Rect { get { return new Rect(0, 0, Size.Width, Size.Height); } }
		public List<RenderedItem> Drawn { get; private set; }

		public Texture CreateTexture()
		{
			return new Texture();
		}

		public void ClearDrawn()
		{
			Drawn.Clear();
		}

		internal void Add(RenderedItem item)
		{
			Drawn.Add(item);
		}
	}

	public class MouseCursor
	{
		public static MouseCursor Instance { get; internal set; } = new MouseCursor();

		/// <summary>
		/// The cursor position in screen pixels, as last injected.
		/// </summary>
		public PointF Position { get; internal set; }

		/// <summary>
		/// True while the system hand cursor is shown instead of the default arrow.
		/// </summary>
		public bool IsHand { get; private set; }

		public void SystemCursorHand()
		{
			IsHand = true;
		}

		public void SystemCusrorDefault()
		{
			IsHand = false;
		}
	}
}
