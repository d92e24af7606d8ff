/*
 * Sets up a tab control with the TaharezLook/TabPane look, creates ImageTabButton tabs and plain
 * TabPane content pages, draws nothing of its own, and lays the content pane out below the tab
 * row.
 */
using System.Drawing;

using Sollano.Framework.UI;
using Sollano.Framework.UI.Widgets;


namespace Sollano.WBM.Controls
{
    public class TeamTabControl : TabControl
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public TeamTabControl(string name)
            : base("TaharezLook/TabPane", name)
        {

        }


        /// <summary>
        /// Leitet zu TabPage
        /// </summary>
        internal TabButton FindTabButtonByName(string pane)
        {
            // An unknown page name throws UnknownObjectException instead of returning a null
            // button.
            if (!_tabContentPane.IsChild(pane))
            {
                throw new UnknownObjectException("TeamTabControl did not look like expected.", new object[0]);
            }

            return this.GetButtonForTabContents(_tabContentPane.GetChild(pane));
        }

        /// <summary>
        /// Relative wird eingestellt für die Seiten des Tabs
        /// </summary>
        public override void PerformChildWindowLayout()
        {
            if (_tabContentPane != null)
            {
                // The sizes are relative: with _relTabHeight at 0.1, the pane starts at 10% of the
                // control's height and fills the remaining 90%.
                _tabContentPane.RelativeSize = new SizeF(1, 1 - _relTabHeight);
                _tabContentPane.RelativePosition = new PointF(0.0f, _relTabHeight);
            }

        }

        protected override void DrawSelf(float z)
        {

        }

        protected override TabButton CreateTabButton(string name)
        {
            return new ImageTabButton(name);

        }

        protected override TabPane CreateTabContentPane(string name)
        {
            return new TabPane("TaharezLook/TabPane", name);
        }

    }
}
