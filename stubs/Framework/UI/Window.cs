// Stand-in for Sollano.Framework.UI's Window, WindowList and GuiSheet: a real window tree with
// geometry, state and the virtual On.../DrawSelf members the project overrides. Each window keeps
// its area both in pixels (absArea, relative to the parent) and as fractions of the parent's
// pixel size; its MetricsMode says which one Position/Size/X/Y/Width/Height/Rect speak and which
// one is kept when the parent is resized. A window with no parent measures against the screen.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Sollano.Framework.UI
{
	internal enum MouseInput
	{
		Enters,
		Leaves,
		Move,
		Down,
		Up,
		Clicked,
		Wheel
	}

	internal enum KeyInput
	{
		Down,
		Up,
		Character
	}

	public class WindowList : List<Window>
	{
		/// <summary>
		/// The first window of that name, or null.
		/// </summary>
		public Window this[string name]
		{
			get { return Find(w => w.Name == name); }
		}
	}

	public class GuiSheet : Window
	{
		/// <summary>
		/// A sheet fills its parent (relative area 0,0,1,1) until told otherwise.
		/// </summary>
		public GuiSheet(string type, string name) : base(type, name)
		{
			RelativeSize = new SizeF(1f, 1f);
		}
	}

	public class Window : IDisposable
	{
		public WindowList children = new WindowList();
		protected internal Window parent;
		protected string name;
		protected string text = string.Empty;
		protected Font font;
		protected Rect absArea;
		Rect relArea;
		MetricsMode metricsMode = MetricsMode.Relative;
		HorizontalAlignment horizontalAlignment;
		Colour normalTextColor = Colour.WhiteColour;
		bool disabled;
		bool active;
		bool disposed;

		public Window(string type, string name)
		{
			Type = type;
			this.name = name;
		}

		public event WindowEventHandler TextChanged;
		public event MouseEventHandler MouseClicked;

		#region State

		public string Type { get; private set; }
		public string Name { get { return name; } }
		public Window Parent { get { return parent; } }
		public int ID { get; set; }
		public object UserData { get; set; }
		public float Alpha { get; set; } = 1f;
		public bool AlwaysOnTop { get; set; }
		public bool IsDestroyed { get; private set; }

		/// <summary>
		/// Setting it raises OnTextChanged (also when the text is the same).
		/// </summary>
		public string Text
		{
			get { return text; }
			set
			{
				text = value;
				OnTextChanged(new WindowEventArgs(this));
			}
		}

		/// <summary>
		/// The window's own font, or the system's default font when it has none.
		/// </summary>
		public Font Font
		{
			get { return font ?? (GuiSystem.Instance == null ? null : GuiSystem.Instance.DefaultFont); }
			set { font = value; }
		}

		public virtual Colour NormalTextColor
		{
			get { return normalTextColor; }
			set { normalTextColor = value; }
		}

		/// <summary>
		/// Setting a different value raises OnHorizontalAlignmentChanged. The window's area does not
		/// depend on it.
		/// </summary>
		public HorizontalAlignment HorizontalAlignment
		{
			get { return horizontalAlignment; }
			set
			{
				if (horizontalAlignment != value)
				{
					horizontalAlignment = value;
					OnHorizontalAlignmentChanged(new GuiEventArgs());
				}
			}
		}

		/// <summary>
		/// The window's own flag; a hidden window and its children are neither drawn nor hit.
		/// </summary>
		public bool Visible { get; set; } = true;

		public void Show()
		{
			Visible = true;
		}

		public void Hide()
		{
			Visible = false;
		}

		/// <summary>
		/// True when this window or one of its parents is disabled.
		/// </summary>
		public bool IsDisabled
		{
			get { return disabled || (parent != null && parent.IsDisabled); }
			set { disabled = value; }
		}

		public void Enable()
		{
			disabled = false;
		}

		public void Disable()
		{
			disabled = true;
		}

		/// <summary>
		/// Alpha multiplied by the parents' alpha.
		/// </summary>
		protected float EffectiveAlpha
		{
			get { return parent == null ? Alpha : Alpha * parent.EffectiveAlpha; }
		}

		public bool IsActive { get { return active; } }

		/// <summary>
		/// The deepest active window at or below this one, or null when this one is not active.
		/// </summary>
		public Window ActiveChild
		{
			get
			{
				if (!active)
				{
					return null;
				}
				foreach (Window child in children)
				{
					if (child.active)
					{
						return child.ActiveChild;
					}
				}
				return this;
			}
		}

		/// <summary>
		/// Makes this window the deepest active one: it and its parents become active, and the
		/// windows that were active below it or beside them are deactivated (OnDeactivated).
		/// </summary>
		public void Activate()
		{
			foreach (Window child in children.ToArray())
			{
				child.Deactivate();
			}
			for (Window w = this; w != null; w = w.parent)
			{
				if (w.parent != null)
				{
					foreach (Window sibling in w.parent.children.ToArray())
					{
						if (sibling != w)
						{
							sibling.Deactivate();
						}
					}
				}
				w.active = true;
			}
		}

		void Deactivate()
		{
			if (!active)
			{
				return;
			}
			foreach (Window child in children.ToArray())
			{
				child.Deactivate();
			}
			active = false;
			OnDeactivated(new WindowEventArgs(this));
		}

		/// <summary>
		/// Activates the window and moves it last among its siblings, so it is drawn over them.
		/// </summary>
		public void MoveToFront()
		{
			Activate();
			if (parent != null)
			{
				parent.children.Remove(this);
				parent.children.Add(this);
			}
		}

		/// <summary>
		/// While true, input outside this window goes to it.
		/// </summary>
		public bool ModalState
		{
			get { return GuiSystem.Instance != null && GuiSystem.Instance.ModalTarget == this; }
			set
			{
				if (value)
				{
					Activate();
					GuiSystem.Instance.ModalTarget = this;
				}
				else if (ModalState)
				{
					GuiSystem.Instance.ModalTarget = null;
				}
			}
		}

		public void RequestRedraw()
		{
		}

		#endregion

		#region Tree

		public int ChildCount { get { return children.Count; } }

		/// <summary>
		/// Adds the window as the last child (taking it from its old parent) and raises
		/// OnChildAdded.
		/// </summary>
		public void AddChild(Window window)
		{
			if (window.parent != null)
			{
				window.parent.RemoveChild(window);
			}
			children.Add(window);
			window.parent = this;
			window.ParentSized();
			OnChildAdded(new WindowEventArgs(window));
		}

		public void RemoveChild(Window window)
		{
			if (children.Remove(window))
			{
				window.parent = null;
				window.ParentSized();
			}
		}

		protected void TryRemoveChild(string name)
		{
			Window child;
			if (TryGetChild(name, out child))
			{
				RemoveChild(child);
			}
		}

		public Window GetChildAtIndex(int index)
		{
			return children[index];
		}

		/// <summary>
		/// The first child of that name; throws UnknownObjectException when there is none.
		/// </summary>
		public Window GetChild(string name)
		{
			Window child;
			if (!TryGetChild(name, out child))
			{
				throw new UnknownObjectException("The window '{0}' has no child named '{1}'.", new object[] { this.name, name });
			}
			return child;
		}

		/// <summary>
		/// The first child with that ID; throws UnknownObjectException when there is none.
		/// </summary>
		public Window GetChild(int id)
		{
			Window child = children.Find(w => w.ID == id);
			if (child == null)
			{
				throw new UnknownObjectException("The window '{0}' has no child with ID {1}.", new object[] { name, id });
			}
			return child;
		}

		public bool TryGetChild(string name, out Window child)
		{
			child = children[name];
			return child != null;
		}

		public bool IsChild(string name)
		{
			return children[name] != null;
		}

		public bool IsChild(int id)
		{
			return children.Exists(w => w.ID == id);
		}

		/// <summary>
		/// Children in drawing order: always-on-top ones after the others.
		/// </summary>
		IEnumerable<Window> DrawOrder
		{
			get { return children.Where(w => !w.AlwaysOnTop).Concat(children.Where(w => w.AlwaysOnTop)).ToArray(); }
		}

		internal void Render(float z)
		{
			if (!Visible)
			{
				return;
			}
			DrawSelf(z);
			foreach (Window child in DrawOrder)
			{
				child.Render(z);
			}
		}

		/// <summary>
		/// The deepest visible, enabled window at the point, topmost first, or null.
		/// </summary>
		internal Window HitTest(PointF point)
		{
			if (!Visible || disabled)
			{
				return null;
			}
			foreach (Window child in DrawOrder.Reverse())
			{
				Window hit = child.HitTest(point);
				if (hit != null)
				{
					return hit;
				}
			}
			return PixelRect.IsPointInRect(point) ? this : null;
		}

		public virtual void Initialize()
		{
		}

		/// <summary>
		/// Raises OnDestructionStarted, destroys the children, takes the window from its parent and
		/// disposes it. Later calls do nothing.
		/// </summary>
		public void Destroy()
		{
			if (IsDestroyed)
			{
				return;
			}
			IsDestroyed = true;
			OnDestructionStarted(new GuiEventArgs());
			foreach (Window child in children.ToArray())
			{
				child.Destroy();
			}
			if (parent != null)
			{
				parent.RemoveChild(this);
			}
			ModalState = false;
			Dispose();
		}

		public void Dispose()
		{
			if (!disposed)
			{
				disposed = true;
				Dispose(true);
				GC.SuppressFinalize(this);
			}
		}

		protected virtual void Dispose(bool disposeManagedResources)
		{
		}

		#endregion

		#region Geometry

		public MetricsMode MetricsMode
		{
			get { return metricsMode; }
			set { metricsMode = value; }
		}

		bool IsRelative { get { return metricsMode == MetricsMode.Relative; } }

		SizeF ParentPixelSize
		{
			get
			{
				if (parent != null)
				{
					return parent.absArea.Size;
				}
				return GuiSystem.Instance == null ? SizeF.Empty : GuiSystem.Instance.Renderer.Size;
			}
		}

		Rect ToAbsolute(Rect r)
		{
			SizeF s = ParentPixelSize;
			return new Rect(r.Left * s.Width, r.Top * s.Height, r.Right * s.Width, r.Bottom * s.Height);
		}

		Rect ToRelative(Rect r)
		{
			SizeF s = ParentPixelSize;
			float w = s.Width == 0 ? 0 : 1 / s.Width;
			float h = s.Height == 0 ? 0 : 1 / s.Height;
			return new Rect(r.Left * w, r.Top * h, r.Right * w, r.Bottom * h);
		}

		void SetArea(Rect area, bool relative)
		{
			Rect old = absArea;
			absArea = relative ? ToAbsolute(area) : area;
			relArea = relative ? area : ToRelative(area);
			AreaChanged(old);
		}

		void AreaChanged(Rect old)
		{
			if (old.Size != absArea.Size)
			{
				foreach (Window child in children.ToArray())
				{
					child.ParentSized();
				}
				OnSized(new GuiEventArgs());
			}
		}

		/// <summary>
		/// Keeps the area in the window's own metrics when the parent's size (or the parent) changes.
		/// </summary>
		void ParentSized()
		{
			if (IsRelative)
			{
				Rect old = absArea;
				absArea = ToAbsolute(relArea);
				AreaChanged(old);
			}
			else
			{
				relArea = ToRelative(absArea);
			}
		}

		/// <summary>
		/// The area in the parent, in the window's metrics mode.
		/// </summary>
		public Rect Rect
		{
			get { return IsRelative ? relArea : absArea; }
		}

		public PointF Position
		{
			get { return Rect.Position; }
			set
			{
				Rect r = Rect;
				r.Position = value;
				SetArea(r, IsRelative);
			}
		}

		public SizeF Size
		{
			get { return Rect.Size; }
			set
			{
				Rect r = Rect;
				r.Size = value;
				SetArea(r, IsRelative);
			}
		}

		public float X
		{
			get { return Rect.Left; }
			set { Position = new PointF(value, Y); }
		}

		public float Y
		{
			get { return Rect.Top; }
			set { Position = new PointF(X, value); }
		}

		public float Width
		{
			get { return Rect.Width; }
			set { Size = new SizeF(value, Height); }
		}

		public float Height
		{
			get { return Rect.Height; }
			set { Size = new SizeF(Width, value); }
		}

		public PointF AbsolutePosition
		{
			get { return absArea.Position; }
			set
			{
				Rect r = absArea;
				r.Position = value;
				SetArea(r, false);
			}
		}

		public SizeF AbsoluteSize
		{
			get { return absArea.Size; }
			set
			{
				Rect r = absArea;
				r.Size = value;
				SetArea(r, false);
			}
		}

		public float AbsoluteWidth
		{
			get { return absArea.Width; }
			set { AbsoluteSize = new SizeF(value, absArea.Height); }
		}

		public float AbsoluteHeight
		{
			get { return absArea.Height; }
			set { AbsoluteSize = new SizeF(absArea.Width, value); }
		}

		public PointF RelativePosition
		{
			get { return relArea.Position; }
			set
			{
				Rect r = relArea;
				r.Position = value;
				SetArea(r, true);
			}
		}

		public SizeF RelativeSize
		{
			get { return relArea.Size; }
			set
			{
				Rect r = relArea;
				r.Size = value;
				SetArea(r, true);
			}
		}

		public float RelativeWidth
		{
			get { return relArea.Width; }
			set { RelativeSize = new SizeF(value, relArea.Height); }
		}

		/// <summary>
		/// The window's area in screen pixels.
		/// </summary>
		protected Rect UnclippedPixelRect
		{
			get
			{
				Rect r = absArea;
				if (parent != null)
				{
					r.Offset(parent.UnclippedPixelRect.Position);
				}
				return r;
			}
		}

		/// <summary>
		/// The screen-pixel area clipped by the parent's (by the screen for the root).
		/// </summary>
		public Rect PixelRect
		{
			get
			{
				Rect clipper = parent != null ? parent.PixelRect
					: GuiSystem.Instance == null ? UnclippedPixelRect : GuiSystem.Instance.Renderer.Rect;
				return UnclippedPixelRect.GetIntersection(clipper);
			}
		}

		public Rect InnerRect { get { return PixelRect; } }
		public Rect UnclippedInnerRect { get { return UnclippedPixelRect; } }

		protected SizeF AbsoluteToRelative(SizeF size)
		{
			return new SizeF(AbsoluteToRelativeX(size.Width), AbsoluteToRelativeY(size.Height));
		}

		/// <summary>
		/// Pixels to a fraction of this window's width.
		/// </summary>
		protected float AbsoluteToRelativeX(float x)
		{
			return absArea.Width == 0 ? 0 : x / absArea.Width;
		}

		protected float AbsoluteToRelativeY(float y)
		{
			return absArea.Height == 0 ? 0 : y / absArea.Height;
		}

		protected float RelativeToAbsoluteX(float x)
		{
			return x * absArea.Width;
		}

		/// <summary>
		/// A screen X as an offset from the window's left edge, in its metrics mode.
		/// </summary>
		protected float ScreenToWindowX(float x)
		{
			x -= UnclippedPixelRect.Left;
			return IsRelative ? AbsoluteToRelativeX(x) : x;
		}

		public virtual void PerformChildWindowLayout()
		{
		}

		#endregion

		#region Events

		internal void FireMouse(MouseInput input, MouseEventArgs e)
		{
			switch (input)
			{
				case MouseInput.Enters:
					OnMouseEnters(e);
					break;
				case MouseInput.Leaves:
					OnMouseLeaves(e);
					break;
				case MouseInput.Move:
					OnMouseMove(e);
					break;
				case MouseInput.Down:
					OnMouseButtonDown(e);
					break;
				case MouseInput.Up:
					OnMouseButtonUp(e);
					break;
				case MouseInput.Clicked:
					OnMouseClicked(e);
					break;
				case MouseInput.Wheel:
					OnMouseWheel(e);
					break;
			}
		}

		internal void FireKey(KeyInput input, KeyEventArgs e)
		{
			switch (input)
			{
				case KeyInput.Down:
					OnKeyDown(e);
					break;
				case KeyInput.Up:
					OnKeyUp(e);
					break;
				case KeyInput.Character:
					OnCharacter(e);
					break;
			}
		}

		protected virtual void DrawSelf(float z)
		{
		}

		protected virtual void OnMouseClicked(MouseEventArgs e)
		{
			if (MouseClicked != null)
			{
				MouseClicked(this, e);
			}
		}

		protected virtual void OnMouseMove(MouseEventArgs e)
		{
		}

		protected virtual void OnMouseButtonUp(MouseEventArgs e)
		{
		}

		protected virtual void OnMouseButtonDown(MouseEventArgs e)
		{
		}

		protected virtual void OnMouseEnters(MouseEventArgs e)
		{
		}

		protected virtual void OnMouseLeaves(MouseEventArgs e)
		{
		}

		protected virtual void OnMouseWheel(MouseEventArgs e)
		{
		}

		protected virtual void OnKeyUp(KeyEventArgs e)
		{
		}

		protected virtual void OnKeyDown(KeyEventArgs e)
		{
		}

		protected virtual void OnCharacter(KeyEventArgs e)
		{
		}

		protected virtual void OnTextChanged(WindowEventArgs e)
		{
			if (TextChanged != null)
			{
				TextChanged(this, e);
			}
		}

		protected virtual void OnChildAdded(WindowEventArgs e)
		{
		}

		protected virtual void OnDeactivated(WindowEventArgs e)
		{
		}

		/// <summary>
		/// Raised when the pixel size changes; lays the children out.
		/// </summary>
		protected virtual void OnSized(GuiEventArgs e)
		{
			PerformChildWindowLayout();
		}

		protected virtual void OnHorizontalAlignmentChanged(GuiEventArgs e)
		{
		}

		protected virtual void OnDestructionStarted(GuiEventArgs e)
		{
		}

		#endregion
	}
}
