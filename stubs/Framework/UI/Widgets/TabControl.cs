// Stand-in for Sollano.Framework.UI.Widgets' TabControl and TabPane. Each tab is a window put in
// the content pane, with a TabButton (a child of the control) showing the window's text; selecting
// a tab shows its window and hides the others. The base layout puts the buttons in a row of
// TabHeight pixels along the top and the content pane below it.
using System.Collections.Generic;
using System.Drawing;

namespace Sollano.Framework.UI.Widgets
{
	public class TabPane : Window
	{
		public TabPane(string type, string name) : base(type, name)
		{
		}
	}

	public class TabControl : Window
	{
		protected float _relTabHeight;
		protected Window _tabContentPane;
		readonly List<Window> tabs = new List<Window>();
		readonly Dictionary<Window, TabButton> buttons = new Dictionary<Window, TabButton>();
		int selected = -1;
		int tabHeight;

		public TabControl(string type, string name) : base(type, name)
		{
		}

		/// <summary>
		/// The height of the button row in pixels.
		/// </summary>
		public int TabHeight
		{
			get { return tabHeight; }
			set
			{
				tabHeight = value;
				UpdateRelativeTabHeight();
				PerformChildWindowLayout();
			}
		}

		/// <summary>
		/// Pixels added on each side of a button's text by the base layout.
		/// </summary>
		public int TabTextPadding { get; set; }

		/// <summary>
		/// The index, in the order the tabs were added, of the selected tab (-1 before any).
		/// </summary>
		public int SelectedTabIndex { get { return selected; } }

		public override void Initialize()
		{
			base.Initialize();
			_tabContentPane = CreateTabContentPane(Name + "__auto_TabPane__");
			AddChild(_tabContentPane);
			PerformChildWindowLayout();
		}

		protected virtual TabButton CreateTabButton(string name)
		{
			return new TabButton(Type + "/TabButton", name);
		}

		protected virtual TabPane CreateTabContentPane(string name)
		{
			return new TabPane(Type + "/TabPane", name);
		}

		/// <summary>
		/// Adds the window as a tab. The first tab added is selected; later ones start hidden.
		/// </summary>
		public void AddTab(Window window)
		{
			TabButton button = CreateTabButton(Name + "__auto_btn__" + window.Name);
			button.Text = window.Text;
			button.Select = () => Select(tabs.IndexOf(window));
			window.TextChanged += (sender, e) => button.Text = window.Text;
			tabs.Add(window);
			buttons.Add(window, button);
			AddChild(button);
			_tabContentPane.AddChild(window);
			if (tabs.Count == 1)
			{
				Select(0);
			}
			else
			{
				window.Visible = false;
			}
			PerformChildWindowLayout();
		}

		public TabButton GetButtonForTabContents(Window window)
		{
			TabButton button;
			if (window == null || !buttons.TryGetValue(window, out button))
			{
				throw new UnknownObjectException("The window is not a tab of '{0}'.", new object[] { Name });
			}
			return button;
		}

		public Window GetTabContents(string name)
		{
			return _tabContentPane.GetChild(name);
		}

		public Window GetTabContentsAtIndex(int index)
		{
			return tabs[index];
		}

		/// <summary>
		/// Hides the tab's window and button.
		/// </summary>
		public void HideTab(string name)
		{
			Window window = GetTabContents(name);
			window.Visible = false;
			buttons[window].Visible = false;
		}

		public void SelectTab(string name)
		{
			Select(tabs.IndexOf(GetTabContents(name)));
		}

		/// <summary>
		/// Selects the tab whose window has this ID.
		/// </summary>
		public void SelectTab(int id)
		{
			int index = tabs.FindIndex(w => w.ID == id);
			if (index < 0)
			{
				throw new UnknownObjectException("'{0}' has no tab with ID {1}.", new object[] { Name, id });
			}
			Select(index);
		}

		public void SeletTabAtIndex(int index)
		{
			Select(index);
		}

		void Select(int index)
		{
			Window chosen = tabs[index];
			selected = index;
			foreach (Window tab in tabs)
			{
				tab.Visible = tab == chosen;
				buttons[tab].Selected = tab == chosen;
			}
		}

		void UpdateRelativeTabHeight()
		{
			_relTabHeight = AbsoluteHeight == 0 ? 0 : tabHeight / AbsoluteHeight;
		}

		protected override void OnSized(GuiEventArgs e)
		{
			UpdateRelativeTabHeight();
			base.OnSized(e);
		}

		/// <summary>
		/// Buttons left to right in a row TabHeight high, each as wide as its text plus padding,
		/// and the content pane filling the rest.
		/// </summary>
		public override void PerformChildWindowLayout()
		{
			if (_tabContentPane == null)
			{
				return;
			}
			_tabContentPane.RelativePosition = new PointF(0, _relTabHeight);
			_tabContentPane.RelativeSize = new SizeF(1, 1 - _relTabHeight);
			float x = 0;
			foreach (Window tab in tabs)
			{
				TabButton button = buttons[tab];
				float width = button.Font.GetTextExtent(button.Text) + 2 * TabTextPadding;
				button.AbsolutePosition = new PointF(x, 0);
				button.AbsoluteSize = new SizeF(width, tabHeight);
				x += width;
			}
		}
	}
}
