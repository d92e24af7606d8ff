namespace Sollano.WBM.Controls
{
    /// <summary>
    /// Window types, the control imageset with its image names, child window names and the input
    /// validation expressions shared by the skinned controls.
    /// </summary>
    public static class Consts
    {
        #region Window types

        public const string WBM_USERINPUT = "WBMWidgets/UserInput";
        public const string WBM_VERTICAL_SCROLLBAR = "WBMWidgets/VerticalScrollbar";
        public const string WBM_VERTICAL_SCROLLBAR_THUMB = "WBMWidgets/VerticalScrollbarThumb";
        public const string WBM_VIDEO_PLAYER = "WBMWidgets/VideoPlayer";

        #endregion

        #region Child window names

        public const string WBM_SCROLLBAR_PEDAL_TOP = "ScrollbarPedalTop";
        public const string WBM_SCROLLBAR_PEDAL_BOTTOM = "ScrollbarPedalBottom";
        public const string WBM_SCROLLBAR_THUMB = "ScrollbarThumb";

        #endregion

        #region Images

        /// <summary>
        /// The imageset holding every image below.
        /// </summary>
        public const string WBM_CONTROL_NAME = "WBMControls";

        public const string IMG_LEFT = "InputLeft";
        public const string IMG_REPEAT_LEFT = "InputRepeatLeft";
        public const string IMG_RIGHT = "InputRight";
        public const string IMG_TOP_LEFT = "InputTopLeft";
        public const string IMG_TOP = "InputTop";
        public const string IMG_TOP_RIGHT = "InputTopRight";
        public const string IMG_BOTTOM_LEFT = "InputBottomLeft";
        public const string IMG_BOTTOM = "InputBottom";
        public const string IMG_SCROLLBAR_TOP = "ScrollbarTop";
        public const string IMG_SCROLLBAR_BOTTOM = "ScrollbarBottom";
        public const string IMG_SCROLLBAR_VERT = "ScrollbarVert";
        public const string IMG_SCROLLBAR_THUMB_TOP = "ScrollbarThumbTop";
        public const string IMG_SCROLLBAR_THUMB_BOTTOM = "ScrollbarThumbBottom";
        public const string IMG_SCROLLBAR_THUMB_VERT = "ScrollbarThumbVert";

        #endregion

        #region Validation

        // Each expression must match the whole text, the empty text included, so that a field
        // can be typed into one character at a time.
        public const string TEXT_REGEX = @"^[\p{L} ]*$";
        public const string ALL_REGEX = @"^.*$";
        public const string MONEY_REGEX = @"^[0-9]*$";
        public const string AGE_REGEX = @"^[0-9]{0,2}$";

        #endregion
    }
}
