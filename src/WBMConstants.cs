/*
 * Holds process-wide UI settings in static fields: text colours, per-bar control settings, an
 * imageset name, input element ids and a table of position names. Each property is a plain get/set
 * pair except PositionNames, and values stay at their defaults until assigned elsewhere, apart
 * from the three input ids.
 */
using System.Collections;
using Sollano.Framework.UI;

namespace Sollano.WBM.Controls
{
    public class WBMConstants
    {
        #region Colors on UI

        /// <summary>
        /// Shared colour slots; reading one before it is set returns the default value of Colour.
        /// </summary>
        private static Colour normalColor;

        private static Colour linkColor;

        private static Colour overColor;

        private static Colour clickColor;

        private static Colour titleColor;

        private static Colour shadowColor;

        /// <summary>
        /// Settings for the top, manager and action bars and the menu labels, each left at its
        /// default until assigned.
        /// </summary>
        private static WBMControlSettings topBarSettings;

        private static WBMControlSettings managerBarSettings;

        private static WBMControlSettings actionBarSettings;

        private static WBMControlSettings menuLabelsSettings;

        private static Hashtable positionNames;

        private static string imageset;

        /// <summary>
        /// The three input ids start with fixed defaults; a setter replaces the value for every
        /// reader at once.
        /// </summary>
        private static string nameInputId = "NameInput";

        private static string passwordInputId = "PasswordInput";

        private static string confirmPasswordInputId = "ConfirmPasswordInput";

        private static string matchAttendanceIncome;

        #endregion

        /// <summary>
        /// The constructor ignores name and sets nothing; all state is static, so every instance,
        /// and code holding none, sees the same values.
        /// </summary>
        public WBMConstants(string name)
        {
        }

        public static Colour NormalColor
        {
            get { return normalColor; }
            set { normalColor = value; }
        }

        public static Colour LinkColor
        {
            get { return linkColor; }
            set { linkColor = value; }
        }

        public static Colour OverColor
        {
            get { return overColor; }
            set { overColor = value; }
        }

        public static Colour ClickColor
        {
            get { return clickColor; }
            set { clickColor = value; }
        }

        public static Colour TitleColor
        {
            get { return titleColor; }
            set { titleColor = value; }
        }

        public static Colour ShadowColor
        {
            get { return shadowColor; }
            set { shadowColor = value; }
        }

        public static WBMControlSettings TopBarSettings
        {
            get { return topBarSettings; }
            set { topBarSettings = value; }
        }

        public static WBMControlSettings ManagerBarSettings
        {
            get { return managerBarSettings; }
            set { managerBarSettings = value; }
        }

        public static WBMControlSettings ActionBarSettings
        {
            get { return actionBarSettings; }
            set { actionBarSettings = value; }
        }

        public static WBMControlSettings MenuLabelsSettings
        {
            get { return menuLabelsSettings; }
            set { menuLabelsSettings = value; }
        }

        public static string Imageset
        {
            get { return imageset; }
            set { imageset = value; }
        }

        public static string NameInputId
        {
            get { return nameInputId; }
            set { nameInputId = value; }
        }

        public static string PasswordInputId
        {
            get { return passwordInputId; }
            set { passwordInputId = value; }
        }

        public static string ConfirmPasswordInputId
        {
            get { return confirmPasswordInputId; }
            set { confirmPasswordInputId = value; }
        }

        public static string MatchAttendanceIncome
        {
            get { return matchAttendanceIncome; }
            set { matchAttendanceIncome = value; }
        }

        /// <summary>
        /// Never returns null: the first read, or the first read after null is assigned, creates an
        /// empty Hashtable and keeps it, so callers can add entries straight away. Assigning a
        /// table replaces it for every reader.
        /// </summary>
        public static Hashtable PositionNames
        {
            get
            {
                if (positionNames == null)
                {
                    positionNames = new Hashtable();
                }
                return positionNames;
            }
            set { positionNames = value; }
        }
    }
}
