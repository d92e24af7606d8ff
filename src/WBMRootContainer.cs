/*
 * Root window that draws a full-size background image and keeps a list of open pop-up menus as its
 * children. AddPopup links each new menu to the ones already open. When the active child sits
 * inside a menu, AddPopup first tears down that menu's earlier sub-menus. The list and the child
 * tree are updated together on every add and remove. IsPopupArea tells callers whether a point
 * lands on any open menu, and ClearPopups or ClearContent close them all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sollano.Framework.UI;
using System.Drawing;
using Image = Sollano.Framework.UI.Image;

namespace Sollano.WBM.Controls
{
    public class WBMRootContainer : Window
    {
        /// <summary>
        /// Loaded in the constructor and drawn stretched over the whole pixel rect; the setter can
        /// swap it at any time.
        /// </summary>
        private Image background;
        /// <summary>
        /// Open pop-up menus in the order they were added; each is also a child window, and the
        /// methods below change both together.
        /// </summary>
        private List<WBMPopUpMenu> popups = new List<WBMPopUpMenu>();

        public WBMRootContainer(string name)
            : base("WBMButton", name)
        {
            Imageset imageset = ImagesetManager.Instance.GetImageset("WBMWindow");
            this.background = imageset.GetImage("WBMWindow");
        }

        public Image Background
        {
            get { return background; }
            set { background = value; }
        }

        public int PopUpCount
        {
            get { return popups.Count; }
        }

        /// <summary>
        /// With no open popups the menu is simply appended. Otherwise, if the active child's parent
        /// is a menu, that menu's earlier sub-menus are closed, so opening a sibling replaces the
        /// previous branch. Then every still-open menu records the new one as a child popup.
        /// </summary>
        public void AddPopup(WBMPopUpMenu pop)
        {
            if (popups.Count > 0)
            {
                // ActiveChild must be set whenever popups exist, since its Parent is read
                // directly.
                WBMPopUpMenu parentPopup = (this.ActiveChild.Parent as WBMPopUpMenu);

                if (parentPopup != null)
                {
                    foreach (WBMPopUpMenu childPopup in parentPopup.GetPopupChilds())
                    {
                        popups.Remove(childPopup);
                        RemoveChild(childPopup);
                        childPopup.Destroy();
                    }

                    // The parent's own record is emptied after the loop, so that collection is not
                    // changed while it is being walked.
                    parentPopup.ClearPopupChilds();
                }

                foreach (WBMPopUpMenu popup in popups)
                {
                    popup.AddChildPopup(pop);
                }
            }

            popups.Add(pop);
            AddChild(pop);
        }

        /// <summary>
        /// Removes the window and inserts it at Count, which puts it after all other children.
        /// </summary>
        public void MoveChildLast(Window window)
        {
            children.Remove(window);
            children.Insert(children.Count, window);
        }

        /// <summary>
        /// Removes and destroys each menu, then empties the list after the loop rather than during
        /// it, which would break the enumeration.
        /// </summary>
        public void ClearPopups()
        {
            foreach (WBMPopUpMenu pop in popups)
            {
                RemoveChild(pop);
                pop.Destroy();
            }

            popups.Clear();
        }

        public void ClearContent()
        {
            foreach (Window content in popups)
            {
                RemoveChild(content);
                content.Destroy();
            }

            popups.Clear();
        }

        /// <summary>
        /// Tests the point against each popup's Rect; with no popups it returns false.
        /// </summary>
        public bool IsPopupArea(PointF point)
        {
            foreach (Window win in popups)
            {
                if (win.Rect.IsPointInRect(point))
                {
                    return true;
                }
            }

            return false;
        }

        protected override void DrawSelf(float z)
        {
            this.background.Draw(PixelRect, z, PixelRect, new ColourRect());
        }
    }
}
