/*
 * Orders windows by the top edge of Rect and then by its left edge, so a sort reads them row by
 * row.
 */
using System.Collections;
using Sollano.Framework.UI;

namespace Sollano.WBM.Controls
{
    public class WindowComparer : System.Collections.Generic.IComparer<Window>
    {
        public WindowComparer()
        {
        }

        public int Compare(Window x, Window y)
        {
            if (x == y)
                return 0;

            if (x.Rect.Top < y.Rect.Top)
                return -1;
            else if (x.Rect.Top == y.Rect.Top)
            {
                if (x.Rect.Left < y.Rect.Left)
                {
                    return -1;
                }
            }    
            
            // Any pair not settled above returns 1; for example, tops of 20 and 10 give 1.
            return 1;
        }
    }
}
