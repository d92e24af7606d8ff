/*
 * WBMBrowse is a full-screen host window that builds game screens from database rows describing
 * their controls. ShowForm loads a form's query results once into a Hashtable and passes it to
 * loaders for images, labels, graphs, stars, the manager bar, the action bar, inputs, lists and
 * news. Each loader adds its widgets through AddContent, so they are tracked in
 * fullscreenContents, and optionally in focusWindows, which sets tab order. The draft, scouting,
 * summer camp, sponsor, national team and player comparison screens build their own widgets and
 * action bar links and keep them in per-screen lists; all but scouting have a matching Dispose
 * method. Initialize creates the manager bar and action bar and must run before any method that
 * uses them. Clicks from children are forwarded through OnHyperlinkClicked to the HyperlinkClicked
 * event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using Sollano.Framework.Core;
using Sollano.Framework.IO;
using Sollano.Framework.UI;
using Sollano.Framework.UI.Widgets;
using Sollano.WBM.Data;
using Sollano.WBM.Data.DB;
using Sollano.Framework.Audio;
using System.Collections;

namespace Sollano.WBM.Controls {

    public class WBMBrowse : Window {

        public const int FIRST_ROUND_DRAFT_PICK = 21391;

        /// <summary>
        /// Created in Initialize and null before it. LoadManagerBar fills its fields from the
        /// screen initialisation row.
        /// </summary>
        private WBMManagerBar managerBar;
        /// <summary>
        /// Created in Initialize. Most methods use it without a null check, so they must not run
        /// before Initialize; SetContinueOnNewsActionBar and Clear are the only ones that check for
        /// null.
        /// </summary>
        private WBMActionBar _wbmActionBar;
        /// <summary>
        /// Prefix for file-based images in LoadImages. It is also passed to every list cell through
        /// AddCell.
        /// </summary>
        private string resourcePath;
        /// <summary>
        /// The "WBMImages" imageset fetched in Initialize. Its "ActionBar" image sets the action
        /// bar's height and vertical position.
        /// </summary>
        private Imageset imageSet;
        private WBMWidgetFactory wbmWidgetFactory;
        /// <summary>
        /// The param of the last ShowForm call. Filter procedures receive it as their argument, or
        /// in place of a control's value when no control has the parameter's name.
        /// </summary>
        private int paramID;
        /// <summary>
        /// The form shown by the last ShowForm call. DrawSelf uses it to decide whether and where
        /// the overlay is drawn.
        /// </summary>
        private int formID;
        /// <summary>
        /// Team ID passed to GetData when LoadNews fills query-backed news widgets.
        /// </summary>
        private int currentTeamID;
        /// <summary>
        /// Taken by LoadManagerBar from the second comma-separated item of the screen
        /// initialisation schedule. CreateSponsorsLabels uses it to look up the manager name.
        /// </summary>
        private int activeManagerID;
        /// <summary>
        /// Set by ShowDrafts and cleared by DisposeDrafts; while true, DrawSelf skips the overlay.
        /// </summary>
        private bool IsDrafting;
        /// <summary>
        /// Set by ShowSummerCampsForm and cleared by DisposeSummerCamp; while true, DrawSelf skips
        /// the overlay.
        /// </summary>
        private bool IsSummerCamp;
        private bool IsSponsors;
        /// <summary>
        /// Index into focusWindows of the control that last received focus. ClearFocusWindows sets
        /// it to -1, and the next SetNextFocusControl then moves it to 0.
        /// </summary>
        private int focusedControl;
        /// <summary>
        /// The player ID most recently passed to ShowPlayerAttributes. It is exposed read-only as
        /// SelectedDraftPlayer.
        /// </summary>
        public int _selectedDraftPlayer;
        private int teamID;
        public bool DraftRunning;
        public bool DraftExit;
        /// <summary>
        /// The draft state label created by CreateDraftStateHyperlink. It stays null until
        /// ShowDrafts runs, which is why ChangeDraftProcess checks it.
        /// </summary>
        private WBMHyperLink _hlDraftLabel;
        /// <summary>
        /// When non-empty, LoadScoutingLabels shows this text in the title label and leaves
        /// ScoutValues unused.
        /// </summary>
        public string ScoutMessage;
        /// <summary>
        /// Read by LoadScoutingLabels when ScoutMessage is empty. It must then be non-null and, if
        /// non-empty, hold all thirteen keys built from ICEConstants.CPlayer with 1 to 13.
        /// </summary>
        public Dictionary<string, object> ScoutValues;
        public int OtherID;
        /// <summary>
        /// Backing table for SummerCampDisplayResults. It must be set before ShowSummerCampsForm,
        /// which reads its rows.
        /// </summary>
        private DataTable resultTable;
        private WBMSummerCampsForm _summerCampsForm;
        /// <summary>
        /// The row passed to ShowSponsors; it may be null. When it is set, CreateSponsorsLabels
        /// fills the sponsor name, start date and caption from it.
        /// </summary>
        private DataRow foundation;
        /// <summary>
        /// Action bar visibility saved by ResetVisibilityAfterSponsors before it forces the bar
        /// visible. DisposeSponsors and ResetVisibilitySponsors restore it.
        /// </summary>
        private bool wbmVisible;
        private bool isDrawOverlayOnEveryForm;
        private float overlayAlpha;
        private string draftTeamCaption;
        /// <summary>
        /// Maps a filter procedure name to the label that shows that procedure's result. LoadLabels
        /// fills it from each label row's filter listener column, and ShowForm clears it first.
        /// </summary>
        private Dictionary<string, Window> filterListeners = new Dictionary<string, Window>();
        /// <summary>
        /// Maps a control name, parsed by ProcessFilters from a filter procedure's parameter list,
        /// to every filter procedure that takes that control's text as an argument.
        /// </summary>
        private Dictionary<string, List<string>> filterByStrings = new Dictionary<string, List<string>>();
        /// <summary>
        /// Every window added through AddContent, in insertion order. DisposeVisibleContentWindows,
        /// Clear, HideVisibleWindows and ResetVisibilityAfterNationalTeamSelection walk this list
        /// instead of all children, so the manager bar and action bar are never touched by them.
        /// </summary>
        private List<Window> fullscreenContents = new List<Window>();
        /// <summary>
        /// Ordered focus ring. SetNextFocusControl and SetPreviousFocusControl wrap around it, and
        /// a window's position here is its tab position.
        /// </summary>
        private List<Window> focusWindows = new List<Window>();
        /// <summary>
        /// Images that DrawSelf paints each frame, keyed by Image object, with the rectangle to
        /// draw into. Dictionary.Add throws on a key that is already present, which is why
        /// LoadImages calls ClearImage before loading.
        /// </summary>
        private Dictionary<Sollano.Framework.UI.Image, Rect> images = new Dictionary<Sollano.Framework.UI.Image, Rect>();
        private List<Window> draftSearchResultControls = new List<Window>();
        /// <summary>
        /// Rows shown by ShowDraftSearchResults. FillList reads every column named in columnNames
        /// by name, so each row must have all eight of them.
        /// </summary>
        private DataTable draftSearchResults = new DataTable();
        /// <summary>
        /// The draft result columns, read in this order. A column's position here becomes the cell
        /// index after the auto-number and multiselect offset.
        /// </summary>
        private string[] columnNames = new string[] {
            ICEConstants.DraftResultColumn1, ICEConstants.DraftResultColumn2, ICEConstants.DraftResultColumn3, ICEConstants.DraftResultColumn4,
            ICEConstants.DraftResultColumn5, ICEConstants.DraftResultColumn6, ICEConstants.DraftResultColumn7, ICEConstants.DraftResultColumn8 };
        private List<Window> draftPlayerFiltersControls = new List<Window>();
        private List<Window> draftControls = new List<Window>();
        /// <summary>
        /// Replaced by the result of DraftTeams in CreateDraftTeamNames and disposed in
        /// DisposeDrafts.
        /// </summary>
        public DataTable draftTeams = new DataTable();
        private List<WBMHyperLink> scoutingLabels = new List<WBMHyperLink>();
        private List<Window> summerCampControls = new List<Window>();
        private List<Window> sponsorsControls = new List<Window>();
        private DataTable nationalTeams = new DataTable();
        private List<Window> nationalTeamsControls = new List<Window>();

        /// <summary>
        /// Positions of the three search result headings. Only ID, X and Y are fixed;
        /// CreateSearchResultsResultTable writes the captions into this static array at run time,
        /// so they are shared by every instance.
        /// </summary>
        private static StaticLabelStruct[] SearchDraftResults = new StaticLabelStruct[] {
            new StaticLabelStruct((int)DraftFilterLabels.PLAYER_SEARCH, string.Empty, 0f, 72f, -1),
            new StaticLabelStruct((int)DraftFilterLabels.RESULTS, string.Empty, 0f, 136f, -1),
            new StaticLabelStruct((int)DraftFilterLabels.TOTAL_RESULTS, string.Empty, 0f, 184f, -1) };
        /// <summary>
        /// Positions of the filter screen headings. CreateDraftPlayerFilters fills captions for
        /// every entry except DRAFT_TEAM_NAME, which instead marks where the team caption label
        /// goes.
        /// </summary>
        private static StaticLabelStruct[] DraftPlayerFilters = new StaticLabelStruct[] {
            new StaticLabelStruct((int)DraftFilterLabels.DRAFT_TEAM_NAME, string.Empty, 0f, 160f, -1),
            new StaticLabelStruct((int)DraftFilterLabels.FILTERS, string.Empty, 0f, 136f, -1),
            new StaticLabelStruct((int)DraftFilterLabels.PLAYER_SEARCH, string.Empty, 0f, 72f, -1) };
        /// <summary>
        /// Caption label positions for the sponsor screen. CreateSponsorsLabels matches the IDs
        /// 21395 and 21396 to choose the text of each value label.
        /// </summary>
        private static StaticLabelStruct[] SponsorsListing = new StaticLabelStruct[] {
            new StaticLabelStruct(21395, ICEConstants.SponsorsCountCaption, 128f, 168f, -1),
            new StaticLabelStruct(21396, ICEConstants.OverallIncomeCaption, 128f, 192f, -1) };

        #region Public Methods
        /// <summary>
        /// Raised with the original sender and arguments for every click forwarded by
        /// OnHyperlinkClicked from manager bar, action bar, list rows, labels, news and national
        /// team links.
        /// </summary>
        public event GuiEventHandler HyperlinkClicked;
        /// <summary>
        /// Backs currentTeamID, which LoadNews passes to GetData.
        /// </summary>
        public int ActualTeamID {
            get { return currentTeamID; }
            set { currentTeamID = value; }
        }
        public string ResourcePath {
            get { return resourcePath; }
            set { resourcePath = value; }
        }
        public WBMManagerBar ManagerBar {
            get { return managerBar; }
        }
        public int ActiveManagerID {
            get { return activeManagerID; }
        }
        public Dictionary<WindowRegions, RectangleF> Regions = new Dictionary<WindowRegions, RectangleF>();

        /// <summary>
        /// Besides enabling the overlay in DrawSelf, this value is copied into each list's
        /// DrawOverlay when CreateList or LoadList creates a list. Changing it later does not
        /// update lists that already exist.
        /// </summary>
        public bool DrawOverlayOnEveryForm {
            get { return isDrawOverlayOnEveryForm; }
            set { isDrawOverlayOnEveryForm = value; }
        }
        /// <summary>
        /// Alpha passed to Helper.DrawRect when DrawSelf paints the overlay.
        /// </summary>
        public float OverlayAlpha {
            get { return overlayAlpha; }
            set { overlayAlpha = value; }
        }

        /// <summary>
        /// Passes the "WBMWidgets/StaticImage" look name to the base window. The child bars are not
        /// created until Initialize runs.
        /// </summary>
        public WBMBrowse(string name)
            : base("WBMWidgets/StaticImage", name) {
        }

        /// <summary>
        /// Form IDs for which DrawSelf never draws the overlay, in addition to form 1 and the draft
        /// and summer camp screens.
        /// </summary>
        public List<int> ExcludeFromOverlayForms = new List<int>();

        /// <summary>
        /// Tracks the window as full-screen content and adds it as a child. It is not added to the
        /// focus ring; use the two-argument overload for that.
        /// </summary>
        public void AddContent(Window window) {
            fullscreenContents.Add(window);
            AddChild(window);
        }

        /// <summary>
        /// Does nothing for windows that were not added through AddContent. It does not remove the
        /// window from focusWindows.
        /// </summary>
        public void RemoveContent(Window window) {
            if (fullscreenContents.Contains(window)) {
                fullscreenContents.Remove(window);
                RemoveChild(window);
            }
        }

        /// <summary>
        /// With AddFocus true, the window is also appended to the focus ring, so windows become tab
        /// stops in the order they are added.
        /// </summary>
        public void AddContent(Window window, bool AddFocus) {
            AddContent(window);
            if (AddFocus) {
                focusWindows.Add(window);
            }
        }

        /// <summary>
        /// Activates the first focus window and resets the focus index. It does nothing when the
        /// ring is empty.
        /// </summary>
        public void SetFocusOnFirstControl() {
            if (focusWindows.Count > 0) {
                focusWindows[0].Activate();
                focusedControl = 0;
            }
        }

        public void SetFocusOnLastControl() {
            if (focusWindows.Count > 0) {
                focusWindows[focusWindows.Count - 1].Activate();
                focusedControl = focusWindows.Count - 1;
            }
        }

        /// <summary>
        /// Returns null when no focus window is registered.
        /// </summary>
        public Window GetFirstFocusWindow() {
            if (focusWindows.Count > 0) {
                return focusWindows[0];
            }
            return null;
        }

        /// <summary>
        /// No bounds check: index must be a valid position in focusWindows. focusedControl is not
        /// changed here; the callers keep it in step.
        /// </summary>
        public void SetFocus(int index) {
            focusWindows[index].Activate();
        }

        /// <summary>
        /// Moves focus forward and wraps. With three windows, index 2 goes back to 0, and index -1
        /// (after ClearFocusWindows) goes to 0. If the index is past the end, neither branch runs
        /// and focus stays where it was.
        /// </summary>
        public void SetNextFocusControl() {
            if (focusWindows.Count > 0 && focusedControl < (focusWindows.Count - 1)) {
                SetFocus(++focusedControl);
            } else if (focusWindows.Count > 0 && focusedControl == (focusWindows.Count - 1)) {
                focusedControl = 0;
                SetFocus(focusedControl);
            }
        }

        /// <summary>
        /// Moves focus backward and wraps: index 0 goes to the last window. At index -1 neither
        /// branch matches, so nothing happens until focus is set some other way.
        /// </summary>
        public void SetPreviousFocusControl() {
            if (focusWindows.Count > 0 && focusedControl > 0) {
                SetFocus(--focusedControl);
            } else if (focusWindows.Count > 0 && focusedControl == 0) {
                focusedControl = focusWindows.Count - 1;
                SetFocus(focusedControl);
            }
        }

        /// <summary>
        /// Indexes focusWindows with focusedControl, so when the ring is non-empty the index must
        /// be in range; -1 there would throw.
        /// </summary>
        public bool IsFocusedWindowEditable {
            get {
                if (this.focusWindows.Count > 0 && this.focusWindows[focusedControl] is WBMUserInput) {
                    return true;
                } else {
                    return false;
                }
            }
        }

        /// <summary>
        /// Each file has an imageset of its own. Its texture is reloaded and its image redefined on
        /// each call, at the origin with the given size.
        /// </summary>
        public void LoadImage(string filename, SizeF size, Rect rect) {
            // The imageset name combines a prefix with the file name, so each file gets its own
            // imageset.
            string imagesetName = ICEConstants.BrowseImageset + filename;
            if (!ImagesetManager.Instance.IsImagesetPresent(imagesetName)) {
                // Created with an empty texture the first time this file is seen. Later calls
                // reuse it and load the file into its texture again.
                ImagesetManager.Instance.CreateImageset(imagesetName, GuiSystem.Instance.Renderer.CreateTexture());
            }
            Imageset imageset = ImagesetManager.Instance.GetImageset(imagesetName);
            imageset.Texture.LoadFromFile(filename);
            // The image is undefined before it is defined so that a reload replaces the previous
            // definition and size.
            imageset.UndefineImage(ICEConstants.BrowseImage);
            imageset.DefineImage(ICEConstants.BrowseImage, new PointF(0f, 0f), size, PointF.Empty);
            // Throws if this Image object is already registered. Callers clear images between
            // forms.
            images.Add(imageset.GetImage(ICEConstants.BrowseImage), rect);
        }

        /// <summary>
        /// Registers an image that is already defined in a loaded imageset. It does nothing when
        /// the imageset is not loaded or does not define the image.
        /// </summary>
        public void LoadImageFromImageset(string imagename, string imagesetName, Rect rect) {
            if (!ImagesetManager.Instance.IsImagesetPresent(imagesetName)) {
                return;
            }
            Imageset imageset = ImagesetManager.Instance.GetImageset(imagesetName);
            if (imageset.IsImageDefined(imagename)) {
                images.Add(imageset.GetImage(imagename), rect);
            }
        }

        /// <summary>
        /// For the window name "image" (any case), levels 0 to 5 map in pairs to the
        /// FacilityLevel1, FacilityLevel2 and FacilityLevel3 imagesets; level 3, for example, gives
        /// FacilityLevel2. Other levels and names use the imageset named after the window if it is
        /// loaded, otherwise the default key.
        /// </summary>
        private Imageset GetImageset(string windowName, int level, string defautlImagesetKey) {
            Imageset ret;

            if (windowName.ToLowerInvariant() == "image") {
                switch (level) {
                    case 0:
                    case 1:
                        return ImagesetManager.Instance.GetImageset("WBMWidgets/FacilityLevel1");
                    case 2:
                    case 3:
                        return ImagesetManager.Instance.GetImageset("WBMWidgets/FacilityLevel2");
                    case 4:
                    case 5:
                        return ImagesetManager.Instance.GetImageset("WBMWidgets/FacilityLevel3");
                }
            }
            ret = null;
            if (ImagesetManager.Instance.IsImagesetPresent(windowName)) {
                ret = ImagesetManager.Instance.GetImageset(windowName);
            }
            if (ret == null) {
                ret = ImagesetManager.Instance.GetImageset(defautlImagesetKey);
            }
            return ret;
        }

        /// <summary>
        /// Builds the facilities form from the form's facility rows, or, in refresh mode, clears
        /// and refills the one already added. Nothing happens without a president. Refresh mode
        /// needs a tracked window named ICEConstants.Facilities; if none is found, the null
        /// reference is caught and logged like any other failure here.
        /// </summary>
        public void LoadFacilities(IConfigurationService configuration, int formID, int param, Hashtable queryData, EventHandler<FacilityBuildingEventArgs> facilityClicked, bool refreshMode, List<AnimationPath> peoplesAnimationPaths) {
            IDataReader reader = null;
            try {
                if (WBMMainDbGateway.President == null) {
                    return;
                }

                WBMFacilitiesForm facilities = null;
                if (!refreshMode) {
                    facilities = new WBMFacilitiesForm(ICEConstants.Facilities, configuration);
                    facilities.MetricsMode = MetricsMode.Absolute;
                    facilities.Font = Font;
                    facilities.Size = Size;
                    facilities.FacilityBuildingClicked += facilityClicked;
                    facilities.PeoplesAnimationPaths = peoplesAnimationPaths;
                    AddContent(facilities);
                } else {
                    // Looked up by name among the tracked full-screen contents, ignoring case.
                    facilities = fullscreenContents.FirstOrDefault(s => s.Name.Equals(ICEConstants.Facilities, StringComparison.InvariantCultureIgnoreCase)) as WBMFacilitiesForm;
                    facilities.Clear();
                }

                reader = WBMMainDbGateway.GetFacilities(formID);

                while (reader.Read()) {
                    // Column 3 holds the facility type name. Enum.Parse throws on a name that is
                    // not a FacilityType member, and that ends the loop through the catch.
                    WBMFacility facility = new WBMFacility(string.Format(ICEConstants.FacilityFormat, reader[3]), (FacilityType)Enum.Parse(typeof(FacilityType), reader[3].ToString()));
                    // Column 5 is used as X and column 4 as Y.
                    facility.Position = new PointF(Convert.ToInt32(reader[5]), Convert.ToInt32(reader[4]));
                    facility.IsAnimatedFacility = Convert.ToBoolean(reader[ICEConstants.IsAnimatedFacilityIndex]);
                    facility.AnimationDelay = Convert.ToSingle(reader[ICEConstants.AnimationDelayIndex]);

                    string imageParam = string.Empty;
                    // A null or zero query ID leaves imageParam empty. The level parse below then
                    // finds no second segment and throws, so every facility row needs a query.
                    if (reader[ICEConstants.FacilityQueryID] == System.DBNull.Value || Convert.ToInt32(reader[ICEConstants.FacilityQueryID]) == 0) {
                        imageParam = string.Empty;
                    } else {
                        imageParam = imageParam + GetQueryData(queryData, Convert.ToInt32(reader[ICEConstants.FacilityQueryID]), param, Convert.ToInt32(reader[ICEConstants.Column]));
                    }

                    if (reader[ICEConstants.FacilityOpenForm] != System.DBNull.Value && Convert.ToInt32(reader[ICEConstants.FacilityOpenForm]) != 0) {
                        facility.OpenFormID = Convert.ToInt32(reader[ICEConstants.FacilityOpenFormID]);
                    }

                    // The level is the second '_'-separated segment once the rta marker is
                    // removed. For example, "Gym_2_A" gives segment "2" and level 2. A value with
                    // no underscore throws here and stops the remaining facilities.
                    string strippedParam = imageParam.Replace(ICEConstants.rta, string.Empty);
                    string levelParam = strippedParam.Split('_')[1];
                    int level = Convert.ToInt32(levelParam);
                    facility.Level = level;

                    // The facility type name selects the imageset together with the level; see
                    // GetImageset for the level buckets.
                    Imageset imageSet = GetImageset(reader[3].ToString(), level, ICEConstants.ImageSet);
                    // The image name is the query value's file name without extension, looked up
                    // in the chosen imageset.
                    facility.Image = imageSet.GetImage(Path.GetFileNameWithoutExtension(imageParam));

                    if (facility.IsAnimatedFacility) {
                        // Animation windows are added straight to the facilities form, not to this
                        // window's tracked content. A null result is skipped.
                        Window newAnimation = facility.InitializeAnimation(TryGetFacilityAnimation(facility.FacilityType, level));
                        if (newAnimation != null) {
                            facilities.AddChild(newAnimation);
                        }
                    }
                    // The upgrade state and days left come from the president for this facility
                    // type, which is why the early return requires a president.
                    facilities.AddFacility(facility, WBMMainDbGateway.President.InUpgradeStates(facility.FacilityType), WBMMainDbGateway.President.DaysToUpgrade(facility.FacilityType));
                }

                // Runs once after every facility row has been added, with the same refresh flag.
                facilities.LoadingCompleted(refreshMode);

            } catch (Exception ex) {
                LogManager.Exception(LogLevel.Error, ex);
            } finally {
                // The reader is closed on both success and failure. Callers see no exception, only
                // a log entry.
                if (reader != null) reader.Close();
            }
        }

        /// <summary>
        /// Returns the animation imagesets for a facility type and level and never returns null.
        /// Gym levels 1 to 5 each give two imagesets; level 1 uses the Level2 sets, and level 3,
        /// for example, gives the red and blond hairstyle sets. Shops get one set only at level 5.
        /// Every other type or level returns an empty list.
        /// </summary>
        public List<Imageset> TryGetFacilityAnimation(FacilityType facility, int level) {
            switch (facility) {
                case FacilityType.Gym:
                    switch (level) {
                        case 0:
                            return new List<Imageset>();
                        case 1: {
                                List<Imageset> animationCache = new List<Imageset>();
                                animationCache.Add(ImagesetManager.Instance.GetImageset("FacilityImagesG2/Gym_Level2_ClothRotate"));
                                animationCache.Add(ImagesetManager.Instance.GetImageset("FacilityImagesG2/Gym_Level2_PaperRotate"));
                                return animationCache;
                            }
                        case 2: {
                                List<Imageset> animationCache = new List<Imageset>();
                                animationCache.Add(ImagesetManager.Instance.GetImageset("FacilityImagesG2/Gym_Level3_ClothRotate"));
                                animationCache.Add(ImagesetManager.Instance.GetImageset("FacilityImagesG2/Gym_Level3_PaperRotate"));
                                return animationCache;
                            }
                        case 3: {
                                List<Imageset> animationCache = new List<Imageset>();
                                animationCache.Add(ImagesetManager.Instance.GetImageset("FacilityImagesG2/Gym_Level3_RedHairstyle"));
                                animationCache.Add(ImagesetManager.Instance.GetImageset("FacilityImagesG2/Gym_Level3_BlondHairstyle"));
                                return animationCache;
                            }
                        case 4: {
                                List<Imageset> animationCache = new List<Imageset>();
                                animationCache.Add(ImagesetManager.Instance.GetImageset("FacilityImagesG2/Gym_Level4_YellowCar"));
                                animationCache.Add(ImagesetManager.Instance.GetImageset("FacilityImagesG2/Gym_Level4_Car"));
                                return animationCache;
                            }
                        case 5: {
                                List<Imageset> animationCache = new List<Imageset>();
                                animationCache.Add(ImagesetManager.Instance.GetImageset("FacilityImagesG2/Gym_Level5_Car"));
                                animationCache.Add(ImagesetManager.Instance.GetImageset("FacilityImagesG2/Gym_Level5_BlueCar"));
                                return animationCache;
                            }
                    }
                    // Gym levels outside 0 to 5 break out of the switch and reach the empty-list
                    // return below.
                    break;
                case FacilityType.Shops:
                    switch (level) {
                        case 5: {
                                List<Imageset> animationCache = new List<Imageset>();
                                animationCache.Add(ImagesetManager.Instance.GetImageset("FacilityImagesG2/Shops_Level5_Cloth"));

                                return animationCache;
                            }
                        default:
                            return new List<Imageset>();
                    }
            }

            return new List<Imageset>();
        }


        /// <summary>
        /// Only removes the draw registrations. The imagesets created by LoadImage stay loaded in
        /// ImagesetManager.
        /// </summary>
        public void ClearImage() {
            images.Clear();
        }

        /// <summary>
        /// The overlay is skipped for excluded forms, form 1, and the draft and summer camp
        /// screens. Otherwise it covers this window's rectangle, starting 35 px lower unless the
        /// form is 100 and ending 31 px higher while the action bar is visible. For a 0–768
        /// rectangle on form 5 with the bar visible, it spans 35 to 737.
        /// </summary>
        protected override void DrawSelf(float z) {
            if (DrawOverlayOnEveryForm && 
                !ExcludeFromOverlayForms.Contains(formID) && 
                formID != 1 && 
                !IsDrafting && 
                !IsSummerCamp) {
                Rect r = Rect;
                if (formID != 100) {
                    r.Top = r.Top + 35f;
                }

                // Reads the action bar directly, so DrawSelf must not run before Initialize has
                // created it.
                if (_wbmActionBar.Visible) {
                    r.Bottom = r.Bottom - 31f;
                }
                Helper.DrawRect(r, new Colour(), this.OverlayAlpha, z);
            }
            // Registered images are drawn after the overlay, each into its own rectangle and
            // clipped to this window's pixel rectangle.
            if (images.Count > 0) {
                foreach (var item in images) {
                    item.Key.Draw(item.Value, z, this.PixelRect, ColourRect.White);
                }
            }
        }

        /// <summary>
        /// base.Initialize runs first, then the two bars are created and added as children. The
        /// manager bar sits at y 43 with a height of 36 across the full width. The action bar is as
        /// tall as the "ActionBar" image and flush with the bottom edge: a 31 px image on a 768 px
        /// window puts it at y 737.
        /// </summary>
        public override void Initialize() {
            base.Initialize();

            imageSet = ImagesetManager.Instance.GetImageset("WBMImages");
            wbmWidgetFactory = new WBMWidgetFactory();

            managerBar = new WBMManagerBar(ICEConstants.ManagerBar0);
            managerBar.MetricsMode = MetricsMode.Absolute;
            managerBar.Font = FontManager.Instance.GetFont(ICEConstants.TitleFont);
            managerBar.Position = new PointF(0f, 43f);
            managerBar.Size = new SizeF(Width, 36f);
            // Both bars forward their link clicks through OnHyperlinkClicked to this window's
            // HyperlinkClicked event.
            managerBar.HyperlinkClicked += new GuiEventHandler(OnHyperlinkClicked);

            _wbmActionBar = new WBMActionBar(ICEConstants.ActionBar0);
            _wbmActionBar.MetricsMode = MetricsMode.Absolute;
            _wbmActionBar.Size = new SizeF(Width, imageSet.GetImage("ActionBar").Height);
            _wbmActionBar.Position = new PointF(0f, Height - imageSet.GetImage("ActionBar").Height);
            _wbmActionBar.Font = WBMConstants.ActionBarSettings.Font;
            _wbmActionBar.HyperlinkClicked += new GuiEventHandler(OnHyperlinkClicked);

            AddChild(managerBar);
            AddChild(_wbmActionBar);
        }

        public void SetActionBarVisibility(bool visible) {
            _wbmActionBar.Visible = visible;
        }

        public void DisableActionBar() {
            _wbmActionBar.Disable();
        }

        public void EnableActionBar() {
            _wbmActionBar.Enable();
        }

        /// <summary>
        /// Clears the action bar and rebuilds it from the action bar queries of form 70 with param
        /// 0.
        /// </summary>
        public void SetContinueOnNewsActionBar() {
            if (_wbmActionBar != null) {
                _wbmActionBar.ClearChildern();
                LoadActionBar(70, 0);
            }
        }
        #endregion Public Methods

        #region Draft Public Methods
        public int SelectedDraftPlayer {
            get { return _selectedDraftPlayer; }
        }

        public int DraftTeamID {
            get { return teamID; }
            set { teamID = value; }
        }

        public string DraftTeamCaption {
            get { return draftTeamCaption; }
            set { draftTeamCaption = value; }
        }

        public DataTable DraftSearchResults {
            get { return draftSearchResults; }
            set { draftSearchResults = value; }
        }

        /// <summary>
        /// The order matters. Visible content and the action bar links are removed first, then the
        /// heading captions are fetched, the list and headings are built, and the open link is
        /// added last so it is not cleared. DraftSearchResults must be set beforehand.
        /// </summary>
        public void ShowDraftSearchResults() {
            DisposeVisibleContentWindows();
            CreateSearchResultsResultTable();
            CreateSearchResultsHyperLinks();
            ResetActionBarVisibilityAfterSearchResults();
        }

        /// <summary>
        /// Writes each heading's caption into the shared static array, looked up by its ID.
        /// </summary>
        private void CreateSearchResultsResultTable() {
            for (int i = 0; i < SearchDraftResults.Length; i++) {
                SearchDraftResults[i].Caption = WBMMainDbGateway.GetCaption(SearchDraftResults[i].ID,null);
            }
        }

        /// <summary>
        /// Adds the window without a focus slot and remembers it as part of the search results
        /// screen.
        /// </summary>
        private void AddSearchResultControl(Window window) {
            AddContent(window, false);
            draftSearchResultControls.Add(window);
        }
                
        /// <summary>
        /// Shows form 36's labels for one player: the form's queries run with the player ID as
        /// parameter, and only labels are loaded, with no images, lists or graphs. The action bar
        /// links are added after DisposeVisibleContentWindows has cleared the bar.
        /// </summary>
        public void ShowPlayerAttributes(int playerID) {
            _selectedDraftPlayer = playerID;
            DisposeVisibleContentWindows();
            DataTable dtQueries = WBMMainDbGateway.FormQueries(36);
            Hashtable queryData = WBMMainDbGateway.LoadFormQueries(dtQueries, playerID);
            LoadLabels(36, playerID, queryData);
            ResetActionBarVisibilityAfterPlayerAttributes();
        }

        /// <summary>
        /// Adds a transfer link and then a track-fewer link, each made of a link prefix, a caption
        /// and the separator.
        /// </summary>
        private void ResetActionBarVisibilityAfterPlayerAttributes() {
            string TrackFewerPlayers = ICEConstants.Hyperlink + WBMMainDbGateway.GetCaption(21393, ICEConstants.AActionBar) + ICEConstants.HyperlinkSeparator;
            string TransferPlayer = ICEConstants.TransferPlayerLink + WBMMainDbGateway.GetCaption(21388, ICEConstants.AActionBar) + ICEConstants.HyperlinkSeparator;
            _wbmActionBar.AddHypelinkControl(ICEConstants.QTransferPlayer, TransferPlayer);
            _wbmActionBar.AddHypelinkControl(ICEConstants.QTrackFewerPlayers, TrackFewerPlayers);
        }
                             
        /// <summary>
        /// The list comes from list definition 16 and holds one row per DraftSearchResults row.
        /// Each heading is 1024 px wide and centred from its X. The total heading replaces the
        /// player-count placeholder with the row count, so 42 rows gives a caption showing 42.
        /// </summary>
        private void CreateSearchResultsHyperLinks() {
            WBMList list = CreateList(16, 0);
            FillList(DraftSearchResults, list);
            AddSearchResultControl(list);
            for (int i = 0; i < SearchDraftResults.Length; i++) {
                WBMHyperLink hyperlink = new WBMHyperLink(string.Format(ICEConstants.SearchResultHyperLinkFormat, i));
                hyperlink.Initialize();
                hyperlink.MetricsMode = MetricsMode.Absolute;
                hyperlink.ID = Convert.ToInt32(SearchDraftResults[i].ID);
                hyperlink.HyperLinkText = SearchDraftResults[i].Caption;
                switch (hyperlink.ID) {
                    case (int)DraftFilterLabels.PLAYER_SEARCH:
                        hyperlink.Font = FontManager.Instance.GetFont(ICEConstants.Font); 
                        hyperlink.NormalTextColor = WBMConstants.ClickColor;
                        break;
                    case (int)DraftFilterLabels.RESULTS:
                        hyperlink.Font = FontManager.Instance.GetFont(ICEConstants.TitleFont); 
                        hyperlink.NormalTextColor = WBMConstants.ClickColor;
                        break;
                    case (int)DraftFilterLabels.TOTAL_RESULTS:
                        hyperlink.Font = FontManager.Instance.GetFont(ICEConstants.TitleFont); 
                        hyperlink.NormalTextColor = WBMConstants.NormalColor;
                        hyperlink.HyperLinkText = SearchDraftResults[i].Caption.Replace(
                            ICEConstants.TotalNumberOfPlayerString, DraftSearchResults.Rows.Count.ToString()); 
                        break;
                }
                // The height is one line of the chosen font.
                hyperlink.Size = new SizeF(1024f, hyperlink.Font.LineSpacing);
                hyperlink.Position = new PointF(SearchDraftResults[i].X, SearchDraftResults[i].Y);
                hyperlink.TextFormat = HorizontalTextFormat.Centered;
                AddContent(hyperlink);
            }
        }

        /// <summary>
        /// The link is tracked with the search result controls so the results screen owns it.
        /// </summary>
        private void ResetActionBarVisibilityAfterSearchResults() {
            string DraftLetter = ICEConstants.TransferListLink + WBMMainDbGateway.GetCaption(21394, null) + ICEConstants.HyperlinkSeparator;
            
            WBMHyperLink Open = (WBMHyperLink)_wbmActionBar.AddHypelinkControl(ICEConstants.QTransferOper, DraftLetter);            
            this.draftSearchResultControls.Add(Open);
        }

        /// <summary>
        /// Removes the results screen and rebuilds the filter screen from form 15.
        /// </summary>
        public void CloseSearchResultsForm() {
            DisposeVisibleContentWindows();
            ResetVisibilityAfterSearchResults();
        }

        /// <summary>
        /// Walks backward so that removing an item does not skip the next one. Only visible content
        /// is removed, so content hidden beforehand, such as the draft controls hidden by
        /// ShowDraftPlayerFilters, survives. Windows are taken out of children directly and are not
        /// destroyed. All action bar children are cleared as well.
        /// </summary>
        public void DisposeVisibleContentWindows() {
            for (int i = fullscreenContents.Count - 1; i >= 0; i--) {
                if (fullscreenContents[i].Visible) {
                    children.Remove(fullscreenContents[i]);
                    focusWindows.Remove(fullscreenContents[i]);
                    fullscreenContents.Remove(fullscreenContents[i]);
                }
            }
            _wbmActionBar.ClearChildern();
        }

        /// <summary>
        /// Reloads form 15's query list and shows the filter screen with it.
        /// </summary>
        public void ResetVisibilityAfterSearchResults() {
            DataTable queries = WBMMainDbGateway.FormQueries(15);
            ShowDraftPlayerFilters(queries);
        }

        /// <summary>
        /// The DRAFT_TEAM_NAME entry is not a caption ID. It marks where the draft team caption
        /// label goes.
        /// </summary>
        private void CreateDraftPlayerFilters() {
            for (int i = 0; i < DraftPlayerFilters.Length; i++) {
                if (DraftPlayerFilters[i].ID != (int)DraftFilterLabels.DRAFT_TEAM_NAME) {
                    DraftPlayerFilters[i].Caption = WBMMainDbGateway.GetCaption(DraftPlayerFilters[i].ID, null);
                } else {
                    WBMHyperLink captionLabel = new WBMHyperLink(ICEConstants.HyperLinkName);
                    captionLabel.Initialize();
                    captionLabel.MetricsMode = MetricsMode.Absolute;
                    captionLabel.ID = DraftPlayerFilters[i].ID;
                    captionLabel.Font = FontManager.Instance.GetFont(ICEConstants.Font);

                    captionLabel.HyperLinkText = DraftTeamCaption;

                    // The team caption label is placed at a fixed point; the X and Y in the array
                    // entry are not used for it.
                    captionLabel.HorizontalPosition = 255f;
                    captionLabel.VerticalPosition = 160f;
                    AddContent(captionLabel);
                }
            }
        }

        /// <summary>
        /// Draft controls are hidden rather than removed, so ResetVisibilityAfterFilterDrafts can
        /// show them again. ShowForm builds form 15, the links it loaded are hidden, and the filter
        /// search and open links are added. Finally every active manager's player search filters
        /// are reset.
        /// </summary>
        public void ShowDraftPlayerFilters(DataTable dtQueries) {
            foreach (var item in draftControls) {
                item.Hide();
            }

            ShowForm(15, 0, dtQueries);
            _wbmActionBar.HideHyperlinks();
            CreateDraftPlayerFilters();
            CreateDraftPlayerFilterHyperlinks();
            List<int> humanManagers = WBMMainDbGateway.ActiveManagers();
            foreach (int humanManagerID in humanManagers) {
                WBMMainDbGateway.ResetPlayerSearchFilters(humanManagerID);
            }
        }

        private void AddDraftPlayerFilterControl(Window window) {
            AddContent(window, false);
            draftPlayerFiltersControls.Add(window);
        }
        
        /// <summary>
        /// Builds the search and open filter links. They are tracked with the filter screen
        /// controls.
        /// </summary>
        private void CreateDraftPlayerFilterHyperlinks() {
            string SearchPlayer = ICEConstants.SearchPlayerLink + WBMMainDbGateway.GetString(911) + ICEConstants.HyperlinkSeparator;
            string OpenFilters = ICEConstants.OpenFiltersLink + WBMMainDbGateway.GetCaption(21390, null) + ICEConstants.HyperlinkSeparator;
            WBMHyperLink Search = (WBMHyperLink)_wbmActionBar.AddHypelinkControl(ICEConstants.QSearch, SearchPlayer);
            WBMHyperLink Open = (WBMHyperLink)_wbmActionBar.AddHypelinkControl(ICEConstants.QOpen, OpenFilters);
            draftPlayerFiltersControls.Add(Search);
            draftPlayerFiltersControls.Add(Open);
        }

        /// <summary>
        /// Exposes the base window's child list so the Dispose methods can test membership.
        /// </summary>
        public WindowList Children {
            get { return children; }
        }

        /// <summary>
        /// Adds a fresh pair of search and open links each time it is called, then shows every
        /// draft control again, including those links.
        /// </summary>
        public void ResetVisibilityAfterFilterDrafts() {
            ResetPreviousActionBarVisibilityAfterNewState();
            foreach (var item in draftControls) {
                item.Show();
            }
        }

        private void AddDraftControl(Window window) {
            AddContent(window, false);
            draftControls.Add(window);
        }

        /// <summary>
        /// Each draft control is removed from whichever parent holds it, this window or the action
        /// bar; controls in neither are skipped. The team table is disposed and the overlay is
        /// allowed again.
        /// </summary>
        public void DisposeDrafts() {
            foreach (var draftControl in draftControls) {
                if (Children.Contains(draftControl)) {
                    children.Remove(draftControl);
                } else if (_wbmActionBar.Children.Contains(draftControl)) {
                    _wbmActionBar.Children.Remove(draftControl);
                }
            }
            draftTeams.Dispose();
            IsDrafting = false;
        }

        /// <summary>
        /// Makes every action bar child visible, including links that HideHyperlinks hid.
        /// </summary>
        public void ResetVisibilityAfterDrafts() {
            for (int i = 0; i < _wbmActionBar.ChildCount; i++) {
                _wbmActionBar.GetChildAtIndex(i).Visible = true;
            }
        }

        /// <summary>
        /// Sets the drafting flag first so DrawSelf stops drawing the overlay, then builds the team
        /// names, the action bar links and the draft state label.
        /// </summary>
        public void ShowDrafts() {
            IsDrafting = true;
            CreateDraftTeamNames();
            ResetPreviousActionBarVisibilityAfterNewState();
            CreateDraftStateHyperlink();            
        }

        /// <summary>
        /// Hides the current action bar links and adds draft search and open links, which are
        /// tracked as draft controls, then forces the bar visible.
        /// </summary>
        private void ResetPreviousActionBarVisibilityAfterNewState() {
            _wbmActionBar.HideHyperlinks();
            string SearchPlayer = ICEConstants.DraftSearchLink + WBMMainDbGateway.GetCaption(21388, null) + ICEConstants.HyperlinkSeparator;
            string OpenFilters = ICEConstants.DraftOpenLink + WBMMainDbGateway.GetCaption(21387, null) + ICEConstants.HyperlinkSeparator;

            WBMHyperLink Search = (WBMHyperLink)_wbmActionBar.AddHypelinkControl(ICEConstants.QSearch1, SearchPlayer);
            WBMHyperLink Open = (WBMHyperLink)_wbmActionBar.AddHypelinkControl(ICEConstants.QOpen1, OpenFilters);
            draftControls.Add(Search);
            draftControls.Add(Open);
            _wbmActionBar.Visible = true;
        }

        /// <summary>
        /// Starts with empty text at a fixed position; ChangeDraftProcess fills it as picks are
        /// made.
        /// </summary>
        private void CreateDraftStateHyperlink() {
            _hlDraftLabel = new WBMHyperLink(ICEConstants.DraftStateLabel);
            _hlDraftLabel.Initialize();
            _hlDraftLabel.MetricsMode = MetricsMode.Absolute;
            _hlDraftLabel.Font = WBMConstants.MenuLabelsSettings.Font;
            _hlDraftLabel.HyperLinkText = string.Empty;
            _hlDraftLabel.NormalTextColor = WBMConstants.MenuLabelsSettings.NormalColor;
            _hlDraftLabel.Position = new PointF(250f, 650f);
            AddDraftControl(_hlDraftLabel);
        }

        /// <summary>
        /// Does nothing until ShowDrafts has created the label.
        /// </summary>
        public void ChangeDraftProcess(string sDraftPick) {
            if (_hlDraftLabel != null) {
                _hlDraftLabel.ChangeCaption(sDraftPick);
            }
        }

        /// <summary>
        /// Lays out one link per draft team, starting at (150, 136) and 32 px apart. When the next
        /// Y would pass Height - 180, it wraps to y 136 at x 560. On a 768 px window the limit is
        /// 588, so teams 1–15 fill the first column and team 16 starts the second. Every wrap goes
        /// to x 560, so there are at most two distinct columns.
        /// </summary>
        private void CreateDraftTeamNames() {
            draftTeams = WBMMainDbGateway.DraftTeams();

            float Xpos = 150f;
            float Ypos = 136f;
            int i = 0;
            foreach (DataRow row in draftTeams.Rows) {
                WBMHyperLink hyperlink = new WBMHyperLink(string.Format(ICEConstants.HyperLinkNameFormat, i));
                hyperlink.Initialize();
                hyperlink.MetricsMode = MetricsMode.Absolute;
                // The link ID is the team's draft ID, so a click handler can tell which team was
                // chosen.
                hyperlink.ID = Convert.ToInt32(row[ICEConstants.ToDraftTeamID]);
                hyperlink.Font = WBMConstants.TopBarSettings.Font;
                hyperlink.HyperLinkText = Convert.ToString(row[ICEConstants.ToTeamName]);
                hyperlink.NormalTextColor = WBMConstants.TitleColor;
                hyperlink.Position = new PointF(Xpos, Ypos);
                AddDraftControl(hyperlink);
                i++;
                Ypos = Ypos + 32f;

                if (Ypos > (Height - 180)) {
                    Ypos = 136f;
                    Xpos = 560f;
                }
            }
        }
        #endregion Draft Public Methods

        #region Scouting

        /// <summary>
        /// Builds the labels first, then appends the scouting links to the action bar.
        /// </summary>
        public void LoadScoutingForm() {
            LoadScoutingLabels();
            LoadScoutingActionBar();
        }

        public void LoadScoutingLabels() {
            if (scoutingLabels.Count > 0) {
                foreach (Window item in scoutingLabels) {
                    RemoveChild(item);
                }
                scoutingLabels.Clear();
            }

            WBMHyperLink FormTitle = new WBMHyperLink(ICEConstants.ScoutTitleLabel);
            FormTitle.Initialize();
            FormTitle.MetricsMode = MetricsMode.Absolute;
            FormTitle.ID = 0;
            FormTitle.Font = FontManager.Instance.GetFont(ICEConstants.Font);
            FormTitle.HyperLinkText = string.Empty;
            FormTitle.NormalTextColor = WBMConstants.MenuLabelsSettings.NormalColor;
            FormTitle.Position = new PointF(240f, 64f);
            FormTitle.HorizontalPosition = 240f;
            FormTitle.VerticalPosition = 64f;
            AddContent(FormTitle);
            scoutingLabels.Add(FormTitle);

            float Xpos = 240f;
            float Ypos = 200f;

            for (int i = 1; i <= 13; i++) {
                WBMHyperLink hyperlink = new WBMHyperLink(string.Format(ICEConstants.ScoutHyperLinkNameFormat, i));
                hyperlink.Initialize();
                hyperlink.MetricsMode = MetricsMode.Absolute;
                hyperlink.ID = i;
                hyperlink.Font = WBMConstants.ManagerBarSettings.Font;
                hyperlink.HyperLinkText = string.Empty;
                hyperlink.NormalTextColor = WBMConstants.MenuLabelsSettings.NormalColor;
                if (i == 4 || i == 10)
                    Ypos = Ypos + 50f;
                hyperlink.Position = new PointF(Xpos, Ypos);
                hyperlink.HorizontalPosition = Xpos;
                hyperlink.VerticalPosition = Ypos;
                AddContent(hyperlink);
                scoutingLabels.Add(hyperlink);
                Ypos = Ypos + hyperlink.Font.LineSpacing;
            }

            // Message mode: the title moves to x 0 and 160 px lower and shows the message, while
            // the thirteen lines stay empty.
            if (!string.IsNullOrEmpty(ScoutMessage)) {
                scoutingLabels[0].Position = new PointF(0, scoutingLabels[0].Position.Y + 160f);
                scoutingLabels[0].HyperLinkText = ScoutMessage;
            } else {
                // Reading a missing key from ScoutValues throws KeyNotFoundException, so when it
                // is non-empty all thirteen keys must be present.
                if (ScoutValues.Count > 0) {
                    // Value n is written to scout line n, scoutingLabels[n].
                    for (int i = 0; i <= 12; i++) {
                        scoutingLabels[i + 1].HyperLinkText = Convert.ToString(ScoutValues[string.Format(ICEConstants.CPlayer, i + 1)]);

                    }
                }
                
                scoutingLabels[4].NormalTextColor = WBMConstants.LinkColor;
                scoutingLabels[10].NormalTextColor = WBMConstants.LinkColor;
                scoutingLabels[12].NormalTextColor = WBMConstants.LinkColor;
                // Scout line 11 is placed 8 pixels to the right of scout line 10, on the same line.
                scoutingLabels[11].Position = new PointF(scoutingLabels[10].Position.X + scoutingLabels[10].Width + 8f, scoutingLabels[10].Position.Y);
            }
        }

        /// <summary>
        /// Adds the clear filters, add and scout links in that order, each built from a prefix, a
        /// caption and the separator, then shows the bar.
        /// </summary>
        public void LoadScoutingActionBar() {
            string scout = ICEConstants.ScoutLink + WBMMainDbGateway.GetCaption(1003, ICEConstants.ScoutingActionBar) + ICEConstants.HyperlinkSeparator;
            string add = ICEConstants.AddLink + WBMMainDbGateway.GetCaption(1004, ICEConstants.ScoutingActionBar) + ICEConstants.HyperlinkSeparator;
            string clearFilters = ICEConstants.ClearFiltersLink + WBMMainDbGateway.GetCaption(21387, null) + ICEConstants.HyperlinkSeparator;

            _wbmActionBar.AddHypelinkControl(ICEConstants.QClearFilters, clearFilters);

            _wbmActionBar.AddHypelinkControl(ICEConstants.QAdd, add);
            _wbmActionBar.AddHypelinkControl(ICEConstants.QScout, scout);
            _wbmActionBar.Show();
        }

        #endregion Scouting

        #region Summer Camps
        public DataTable SummerCampDisplayResults {
            get { return resultTable; }
            set { resultTable = value; }
        }

        /// <summary>
        /// Adds the window without a focus slot and tracks it as part of the summer camp screen.
        /// </summary>
        private void AddSummerCampControl(Window window) {
            AddContent(window, false);
            summerCampControls.Add(window);
        }

        /// <summary>
        /// Each summer camp control is removed from whichever parent holds it, and the overlay is
        /// allowed again. The windows are not disposed.
        /// </summary>
        public void DisposeSummerCamp() {
            foreach (var summerCampControl in summerCampControls) {
                if (Children.Contains(summerCampControl)) {
                    children.Remove(summerCampControl);
                } else if (_wbmActionBar.Children.Contains(summerCampControl)) {
                    _wbmActionBar.Children.Remove(summerCampControl);
                }
            }
            IsSummerCamp = false;
        }

        /// <summary>
        /// Adds the open link, tracks it with the summer camp controls and shows the bar.
        /// </summary>
        private void ResetVisibilityAfterSummerCamp() {
            string Open = ICEConstants.SummerCampOpenLink + WBMMainDbGateway.GetCaption(21387, null) + ICEConstants.HyperlinkSeparator;

            WBMHyperLink OpenLink = (WBMHyperLink)_wbmActionBar.AddHypelinkControl(ICEConstants.QOpen1, Open);
            summerCampControls.Add(OpenLink);
            _wbmActionBar.Show();
        }

        /// <summary>
        /// Null until ShowSummerCampsForm has created the form.
        /// </summary>
        public WBMSummerCamp SelectedSummerCamp {
            get { return _summerCampsForm != null ? _summerCampsForm.SelectedCamp : null; }
        }

        /// <summary>
        /// The form fills the window above the action bar and is populated from
        /// SummerCampDisplayResults, which must be non-null. The news panel is only created when
        /// there is at least one row, and its date comes from the first row's start date.
        /// </summary>
        public void ShowSummerCampsForm() {
            IsSummerCamp = true;

            _summerCampsForm = new WBMSummerCampsForm(ICEConstants.AWBMSummerCampsForm);
            _summerCampsForm.MetricsMode = MetricsMode.Absolute;
            _summerCampsForm.Size = new SizeF(Width, Height - _wbmActionBar.Height);
            _summerCampsForm.Position = new PointF(0, 0);
            _summerCampsForm.PopulateCamps(SummerCampDisplayResults);
          
            if (SummerCampDisplayResults.Rows.Count > 0) {
                _summerCampsForm.CreateNewsPanel(WBMMainDbGateway.GetStringTemplate(903).Replace(ICEConstants.CCaption, resultTable.Rows[0][ICEConstants.StartDateDatabaseName].ToString() + ICEConstants.DateSlash));
            }
        
            AddSummerCampControl(_summerCampsForm);
            ResetVisibilityAfterSummerCamp();
        }

        #endregion Summer Camps

        #region Sponsors
        /// <summary>
        /// Adds the window without a focus slot and tracks it as part of the sponsor screen.
        /// </summary>
        private void AddSponsorControl(Window window) {
            AddContent(window, false);
            sponsorsControls.Add(window);
        }

        /// <summary>
        /// Unlike the other Dispose methods, this one disposes each sponsor control after removing
        /// it and clears the list. It then restores the action bar visibility saved by
        /// ResetVisibilityAfterSponsors.
        /// </summary>
        public void DisposeSponsors() {
            foreach (var sponsorsControl in sponsorsControls) {
                if (Children.Contains(sponsorsControl)) {
                    children.Remove(sponsorsControl);
                    sponsorsControl.Dispose();
                } else if (_wbmActionBar.Children.Contains(sponsorsControl)) {
                    _wbmActionBar.Children.Remove(sponsorsControl);
                    sponsorsControl.Dispose();
                }
            }
            sponsorsControls.Clear();
            _wbmActionBar.Visible = wbmVisible;
            IsSponsors = false;
        }

        /// <summary>
        /// Makes every action bar child visible and restores the saved bar visibility.
        /// </summary>
        public void ResetVisibilitySponsors() {
            for (int i = 0; i < _wbmActionBar.ChildCount; i++) {
                _wbmActionBar.GetChildAtIndex(i).Visible = true;
            }
            _wbmActionBar.Visible = wbmVisible;
        }

        /// <summary>
        /// For each listing entry, a right-aligned caption label goes at the entry's X and a value
        /// label at x 288 on the same Y. The counter rises twice per entry, so the names end in 0,
        /// 1, 2 and 3, and the value label ID is the entry ID plus 10: 21405 and 21406. A 700×200
        /// news box at (288, 224) follows.
        /// </summary>
        private void CreateSponsorsLabels() {
            int i = 0;
            foreach (StaticLabelStruct sponsor in SponsorsListing) {
                WBMHyperLink hyperLink = new WBMHyperLink(string.Format(ICEConstants.LHyperLinkNameFormat, i));
                hyperLink.Initialize();
                hyperLink.MetricsMode = MetricsMode.Absolute;
                hyperLink.ID = sponsor.ID;
                hyperLink.Font = FontManager.Instance.GetFont(ICEConstants.TitleFont);
                hyperLink.HyperLinkText = sponsor.Caption;
                hyperLink.NormalTextColor = WBMConstants.NormalColor;
                hyperLink.TextFormat = HorizontalTextFormat.Right;
                hyperLink.Position = new PointF(sponsor.X, sponsor.Y);
                AddSponsorControl(hyperLink);
                i++;

                WBMHyperLink valueLink = new WBMHyperLink(string.Format(ICEConstants.LValueHyperLinkNameFormat, i));
                valueLink.Initialize();
                valueLink.MetricsMode = MetricsMode.Absolute;
                valueLink.ID = sponsor.ID + 10;
                valueLink.Font = FontManager.Instance.GetFont(ICEConstants.TitleFont);
                switch (hyperLink.ID) {
                    case 21395:
                        // The sponsors value is caption 21397. When a foundation row is set, its
                        // LastDay placeholder is replaced by the sponsor name looked up from the
                        // row's ID.
                        string sponsorsString = WBMMainDbGateway.GetCaption(21397, ICEConstants.AActionBar);
                        if (foundation != null)
                            sponsorsString = sponsorsString.Replace(ICEConstants.LastDay, WBMMainDbGateway.GetNameByID(ICEConstants.SponsorNameTable, Convert.ToInt32(foundation[ICEConstants.ToID])));
                        valueLink.HyperLinkText = !string.IsNullOrEmpty(sponsorsString) ? sponsorsString : string.Empty;
                        break;
                    case 21396:
                        valueLink.HyperLinkText = WBMMainDbGateway.GetHumanManagerName(activeManagerID);
                        break;
                }
                valueLink.NormalTextColor = WBMConstants.TitleColor;
                valueLink.Position = new PointF(288f, sponsor.Y);
                AddSponsorControl(valueLink);
                i++;
            }

            WBMNews news = new WBMNews(ICEConstants.WBMNewsName);
            news.Initialize();
            news.MetricsMode = MetricsMode.Absolute;
            news.Font = FontManager.Instance.GetFont(ICEConstants.TitleFont);
            news.Size = new SizeF(700f, 200f);
            news.Position = new PointF(288f, 224f);
            news.NormalColor = WBMConstants.NormalColor;
            // Without a foundation row, the news box still gets one item: an empty string.
            string foundationQuestion = string.Empty;
            if (foundation != null) {
                foundationQuestion = WBMMainDbGateway.GetStringTemplate(875);
                foundationQuestion = foundationQuestion.Replace(ICEConstants.CCaption, Convert.ToString(foundation[ICEConstants.FoundationStartDate]) + ICEConstants.DateSlash);
                foundationQuestion = foundationQuestion.Replace(ICEConstants.BName1, Convert.ToString(foundation[ICEConstants.ToCaption]));
            }

            List<string> newsList = new List<string>();
            newsList.Add(foundationQuestion);
            news.AddNews(newsList);
            AddSponsorControl(news);
        }

        /// <summary>
        /// The current visibility is saved before the bar is forced visible, so DisposeSponsors can
        /// put it back.
        /// </summary>
        private void ResetVisibilityAfterSponsors() {
            _wbmActionBar.HideHyperlinks();
            wbmVisible = _wbmActionBar.Visible;
            string Current = ICEConstants.CurrentSponsorsLink + WBMMainDbGateway.GetCaption(21403, null) + ICEConstants.HyperlinkSeparator;
            string ManageNow = ICEConstants.ManageSponsorsLink + WBMMainDbGateway.GetCaption(21404, null) + ICEConstants.HyperlinkSeparator;

            WBMHyperLink Curent = (WBMHyperLink)_wbmActionBar.AddHypelinkControl(ICEConstants.QCurent, Current);
            WBMHyperLink Manage = (WBMHyperLink)_wbmActionBar.AddHypelinkControl(ICEConstants.QManageNow, ManageNow);
            sponsorsControls.Add(Manage);
            sponsorsControls.Add(Curent);
            _wbmActionBar.Visible = true;
        }

        /// <summary>
        /// foundation must be set before CreateSponsorsLabels reads it, and the action bar state is
        /// saved after the labels exist.
        /// </summary>
        public void ShowSponsors(DataRow data) {
            IsSponsors = true;
            foundation = data;
            CreateSponsorsLabels();
            ResetVisibilityAfterSponsors();
        }
        #endregion Sponsors

        #region National Teams
        /// <summary>
        /// Adds the window without a focus slot and tracks it as part of the national team screen.
        /// </summary>
        private void AddNationalFeeControl(Window window) {
            AddContent(window, false);
            nationalTeamsControls.Add(window);
        }

        /// <summary>
        /// Removes each tracked control from whichever parent holds it, then drops all registered
        /// images, including the background loaded by LoadImages for form -8.
        /// </summary>
        public void DisposeNationalTeamSelection() {
            foreach (var item in nationalTeamsControls) {
                if (Children.Contains(item)) {
                    children.Remove(item);
                } else if (_wbmActionBar.Children.Contains(item)) {
                    _wbmActionBar.Children.Remove(item);
                }
            }
            ClearImage();
        }

        /// <summary>
        /// Hides every tracked content window without removing it.
        /// </summary>
        public void HideVisibleWindows() {
            foreach (var item in fullscreenContents) {
                item.Hide();
            }
        }

        /// <summary>
        /// Makes every action bar child and every tracked content window visible again.
        /// </summary>
        public void ResetVisibilityAfterNationalTeamSelection() {
            for (int i = 0; i < _wbmActionBar.ChildCount; i++) {
                _wbmActionBar.GetChildAtIndex(i).Visible = true;
            }
            foreach (var item in fullscreenContents) {
                item.Show();
            }
        }

        /// <summary>
        /// A centred 880×89 heading at (72, 32) showing caption 21405.
        /// </summary>
        private void CreateNationalTeamNameLabel() {
            WBMNews news = new WBMNews(ICEConstants.NationalTeamNewsName);
            news.Initialize();
            news.MetricsMode = MetricsMode.Absolute;
            news.Font = FontManager.Instance.GetFont(ICEConstants.TitleFont);
            news.Size = new SizeF(880f, 89f);
            news.Position = new PointF(72f, 32f);
            news.NormalColor = WBMConstants.NormalColor;
            news.HorizontalAlignment = HorizontalAlignment.Centered;
            string caption = WBMMainDbGateway.GetCaption(21405, null);
            news.AddCaption(caption , HorizontalTextFormat.FitE , HorizontalAlignment.Centered);
            AddNationalFeeControl(news);
        }

        /// <summary>
        /// Hides existing links and adds one manage link, tracked with the national team controls.
        /// </summary>
        private void ResetVisibilityAfterNationalTeams() {
            _wbmActionBar.HideHyperlinks();
            string Manage = ICEConstants.ManageNationalTeamLink + WBMMainDbGateway.GetCaption(21390, null) + ICEConstants.HyperlinkSeparator;
            WBMHyperLink Open = (WBMHyperLink)_wbmActionBar.AddHypelinkControl(ICEConstants.QTransferPlayer, Manage);            
            nationalTeamsControls.Add(Open);
        }

        /// <summary>
        /// Lays out teams in columns of 18, 33 px apart from y 128, with columns 170 px apart from
        /// x 16. Team 18 lands at y 689, and team 19 starts the second column at (186, 128). Each
        /// link text is built as link markup from the team's ID and caption.
        /// </summary>
        private void CreateNationalTeamNamesHyperlink() {
            int i = 0;
            int Xpos = 16;
            int Ypos = 128;
            foreach (DataRow row in nationalTeams.Rows) {
                WBMHyperLink hyperlink = new WBMHyperLink(string.Format(ICEConstants.TpHyperLoink, i));
                hyperlink.Initialize();
                hyperlink.MetricsMode = MetricsMode.Absolute;
                hyperlink.Font = FontManager.Instance.GetFont(ICEConstants.TitleFont);
                hyperlink.ID = Convert.ToInt32(row[ICEConstants.ToID]);
                hyperlink.HyperLinkText = ICEConstants.CaptionACaptionM + Convert.ToInt32(row[ICEConstants.ToID]) +
                    ICEConstants.UnderscoreM + Convert.ToString(row[ICEConstants.ToCaption]) + ICEConstants.HyperlinkSeparator;
                hyperlink.TextFormat = HorizontalTextFormat.Right;
                hyperlink.Position = new PointF(Xpos, Ypos);
                // The link forwards clicks to HyperlinkClicked; its ID is the team ID.
                hyperlink.Clicked += new GuiEventHandler(OnHyperlinkClicked);
                AddNationalFeeControl(hyperlink);
                i++;
                if (i % 18 == 0) {
                    Xpos = Xpos + 170;
                    Ypos = 128;
                } else {
                    Ypos = Ypos + 33;
                }
            }
        }

        /// <summary>
        /// The team table must be stored before the links are built. Images for form -8 load with
        /// null query data, so an image row for that form that names a query fails inside
        /// LoadImages' catch and is only logged.
        /// </summary>
        public void ShowNationalTeamSelectionForm(DataTable nationalTeams) {
            this.nationalTeams = nationalTeams;
            LoadImages(-8, 0, null);
            CreateNationalTeamNameLabel();
            ResetVisibilityAfterNationalTeams();
            CreateNationalTeamNamesHyperlink();
        }
        #endregion National Teams

        #region Form Loading
        /// <summary>
        /// The order of steps matters. Labels load before stars so stars can anchor to them.
        /// LoadLabels fills filterListeners before ProcessFilters reads it. Inputs and lists join
        /// the focus ring before LoadHandles focuses the first one. Graphs, stars and the manager
        /// bar are only loaded while the main database is open. Filter state from the previous form
        /// is cleared first.
        /// </summary>
        public void ShowForm(int formID, int param, DataTable dtQueries) {
            filterListeners.Clear();
            filterByStrings.Clear();
            paramID = param;
            this.formID = formID;
            
            // Every query of the form runs once with param. Loaders then read their values from
            // this table through GetQueryData instead of querying again.
            Hashtable queryData = WBMMainDbGateway.LoadFormQueries(dtQueries, param);

            LoadImages(formID, param, queryData);
            LoadLabels(formID, param, queryData);
            if (WBMDbGateway.IsMainDbOpen) {
                LoadAttributeGraph(formID, param, queryData);
                LoadBarGraphs(formID, param, queryData);
                LoadLineGraphs(formID, param, queryData);
                LoadStars(formID, param, queryData);
                LoadManagerBar(formID, param, queryData);
            }
            LoadActionBar(formID, param);
            LoadInputs(formID, param, queryData);
            LoadList(formID, param, queryData);
            LoadNews(formID, param, queryData);
            LoadHandles();
            if (filterListeners.Count > 0) {
                ProcessFilters();
            }
            // Form 107 fills two labels with match attendance and its income. Only the first
            // lookup is checked for null before both labels are written.
            if (formID == 107) {
                WBMHyperLink match_attendance = this.GetChild(14) as WBMHyperLink;
                WBMHyperLink match_attendance_price = this.GetChild(16) as WBMHyperLink;
                if (match_attendance != null) {
                    MatchAttendance ma = WBMMainDbGateway.GetMatchAttendance(param, true);
                    match_attendance.Text = ma.AttendanceToDisplay.ToString();
                    match_attendance_price.Text = String.Format(WBMConstants.MatchAttendanceIncome, (WBMMainDbGateway.GetMatchAttendanceIncome(ma.Attendance, ma.BestPrice, ma.UserPrice)).ToString());
                }
            }
        }

        /// <summary>
        /// For each filter procedure, the first row of its parameter schema gives PrmList. Only the
        /// part before the first ';' is used: HashSeparator is removed and the rest is split on
        /// commas. Each entry's key is the text before its last Parameter marker, trimmed; an entry
        /// without the marker makes Substring throw. A key collects every procedure whose
        /// parameters use it.
        /// </summary>
        private void ProcessFilters() {
            DataTable dtStateQueries;
            string strStates;
            string[] indivStates;
            string listToCombine;
            string[] States;
            List<string> queryCollection;

            foreach (string filterQuery in filterListeners.Keys) {
                dtStateQueries = DbHelper.GetSchema(ICEConstants.Filter, new string[] { null, null, filterQuery, null });

                strStates = dtStateQueries.DefaultView[0]["PrmList"].ToString();

                indivStates = strStates.Split(';');

                listToCombine = indivStates[0];
                listToCombine = listToCombine.Replace(ICEConstants.HashSeparator, string.Empty);
                listToCombine.Trim();

                States = listToCombine.Split(',');

                foreach (var state in States) {
                    if (!filterByStrings.ContainsKey(state.Substring(0, state.LastIndexOf(ICEConstants.Parameter)).Trim())) {
                        queryCollection = new List<string>();
                        queryCollection.Add(filterQuery);
                        filterByStrings.Add(state.Substring(0, state.LastIndexOf(ICEConstants.Parameter)).Trim(), queryCollection);
                    } else {
                        filterByStrings[state.Substring(0, state.LastIndexOf(ICEConstants.Parameter)).Trim()].Add(filterQuery);
                    }
                }
            }

            // Children whose names match a key get the parameter-aware handler. If none match,
            // every child gets the simple handler, which reruns all filters with paramID alone.
            bool listenerCollectionFound = false;
            foreach (string listenerName in filterByStrings.Keys) {
                Window listInstance = children[listenerName.Trim()];
                if (listInstance != null) {
                    listInstance.TextChanged += new WindowEventHandler(OnFilterByTextChangeWithExtraParams);
                    listenerCollectionFound = true;
                }
            }

            if (!listenerCollectionFound) {
                foreach (Window window in children) {
                    window.TextChanged += new WindowEventHandler(OnFilterByTextChange);
                }
            }
        }
       
        /// <summary>
        /// Reruns every filter procedure with paramID and shows the result in its label. The
        /// label's own handler is detached while the caption changes, so the update does not fire
        /// this handler again. Labels in filterListeners are WBMHyperLinks created by LoadLabels.
        /// </summary>
        void OnFilterByTextChange(object sender, WindowEventArgs e) {
            foreach (KeyValuePair<string, Window> filter in filterListeners) {
                List<object> paramList = new List<object>();

                paramList.Add(paramID);
                filter.Value.TextChanged -= OnFilterByTextChange;
                string text = WBMDbGateway.GetScalarStringFromProcedure(filter.Key, paramList.ToArray());
                (filter.Value as WBMHyperLink).ChangeCaption(text);
                filter.Value.TextChanged += OnFilterByTextChange;
            }
        }

        /// <summary>
        /// The sender's name must be a key of filterByStrings. For each procedure fed by the
        /// sender, the arguments are gathered in the order the dictionary enumerates its keys. A
        /// key naming a child adds that child's text as an int, which throws on non-numeric text;
        /// otherwise paramID is added. Nothing runs while the sender's text is empty.
        /// </summary>
        void OnFilterByTextChangeWithExtraParams(object sender, WindowEventArgs e) {
            Window senderWindow = sender as Window;
            if (senderWindow != null) {
                string windowName = senderWindow.Name;
                List<string> queries = filterByStrings[windowName];
                foreach (string query in queries) {
                    List<object> paramList = new List<object>();
                    Window queryWindow = filterListeners[query];
                    if (queryWindow != null) {
                        if (!string.IsNullOrEmpty(senderWindow.Text)) {
                            queryWindow.TextChanged -= OnFilterByTextChangeWithExtraParams;
                            foreach (string key in filterByStrings.Keys) {
                                if (filterByStrings[key].Contains(query)) {
                                    if (children[key] != null) {
                                        paramList.Add(Convert.ToInt32(children[key].Text));
                                    } else {
                                        paramList.Add(paramID);
                                    }
                                }
                            }
                            Dictionary<string, object> queryResult = DbHelper.ExecuteRow(query, CommandType.StoredProcedure, paramList.ToArray());
                            // A result other than NoResult goes into the target label. NoResult
                            // from a user input reverts that input to its previous text, with its
                            // handler detached so the revert does not run the filter again.
                            if (queryResult[ICEConstants.ResultColumn].ToString() != ICEConstants.NoResult) {
                                queryWindow.Text = queryResult["Caption"].ToString();
                            } else if (senderWindow is WBMUserInput) {
                                senderWindow.TextChanged -= OnFilterByTextChangeWithExtraParams;
                                senderWindow.Text = (senderWindow as WBMUserInput).PreviousText;
                                (senderWindow as WBMUserInput).ResetCaratPosition();
                                senderWindow.TextChanged += OnFilterByTextChangeWithExtraParams;
                            }
                            queryWindow.TextChanged += OnFilterByTextChangeWithExtraParams;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs after all inputs and lists exist, so the first focus window is the first one added.
        /// </summary>
        private void LoadHandles() {
            SetFocusOnFirstControl();
        }

        /// <summary>
        /// Removes and destroys every tracked window, empties the focus ring, then clears and hides
        /// the action bar. focusedControl is left as it was.
        /// </summary>
        public void Clear() {
            foreach (Window control in fullscreenContents) {
                RemoveChild(control);
                control.Destroy();
            }

            fullscreenContents.Clear();
            focusWindows.Clear();
            if (_wbmActionBar != null) {
                _wbmActionBar.ClearChildern();
                _wbmActionBar.Hide();
            }
        }

        public void SetManagerBarVisibility(bool visible) {
            if (managerBar != null) {
                managerBar.Visible = visible;
            }
        }

        /// <summary>
        /// One graph per row of the form's bar graphs, named from the row ID, always in Arial at
        /// the row's size and style. Bar data comes from the row's query, run with param. Any
        /// exception stops the remaining graphs and is only logged.
        /// </summary>
        private void LoadBarGraphs(int formID, int param, Hashtable controllersData) {
            try {
                DataTable barGraphs = WBMMainDbGateway.GetGraphs(formID);
                foreach (DataRow row in barGraphs.Rows) {
                    WBMGraph bar = new WBMGraph(string.Format(ICEConstants.BarHyperLinkNameFormat, row[ICEConstants.ToID]));
                    bar.Initialize();
                    bar.MetricsMode = MetricsMode.Absolute;
                    bar.Position = new PointF(Convert.ToSingle(row[ICEConstants.ToX]), Convert.ToSingle(row[ICEConstants.ToY]));
                    bar.Size = new SizeF(Convert.ToSingle(row[ICEConstants.ToWidth]), Convert.ToSingle(row[ICEConstants.ToHeight]));
                    bar.Title = Convert.ToString(row[ICEConstants.ToTitle]);
                    bar.CurrencySymbol = Convert.ToString(row[ICEConstants.ToCurrencySymbol]);
                    bar.Font = Helper.GetFont(ICEConstants.Arial, Convert.ToInt32(row[ICEConstants.ToFontSize]), (bool)row[ICEConstants.ToBold],
                        (bool)row[ICEConstants.ToItalic]);
                    bar.Reverse = Convert.ToBoolean(row[ICEConstants.ToReverseBars]);
                    if (row[ICEConstants.ToBarsQuery] != DBNull.Value) {
                        string queryName = WBMMainDbGateway.GetQueryName(Convert.ToInt32(row[ICEConstants.ToBarsQuery]));
                        IDataReader data = DbHelper.ExecuteReader(queryName, CommandType.StoredProcedure,
                            param);
                        bar.LoadData(data, 0, 0);
                    }
                    AddContent(bar, false);
                }
            } catch (Exception ex) {
                LogManager.Exception(LogLevel.Error, ex);
            }
        }

        /// <summary>
        /// Like LoadBarGraphs, but the font name comes from the row, and the data column and line
        /// colour from the row are passed to LoadData.
        /// </summary>
        private void LoadLineGraphs(int formID, int param, Hashtable controllersData) {
            try {
                DataTable lineGraphs = WBMMainDbGateway.GetLineGraphs(formID);
                foreach (DataRow row in lineGraphs.Rows) {
                    WBMLineGraph lineGraph = new WBMLineGraph(string.Format(ICEConstants.Graph, row[ICEConstants.ToID]));
                    lineGraph.Initialize();
                    lineGraph.MetricsMode = MetricsMode.Absolute;
                    lineGraph.Position = new PointF(Convert.ToSingle(row[ICEConstants.ToX]), Convert.ToSingle(row[ICEConstants.ToY]));
                    lineGraph.Size = new SizeF(Convert.ToSingle(row[ICEConstants.ToWidth]), Convert.ToSingle(row[ICEConstants.ToHeight]));
                    lineGraph.Title = Convert.ToString(row[ICEConstants.ToTitle]);
                    lineGraph.NoDataLabel = Convert.ToString(row[ICEConstants.ToNoDataLabel]);
                    lineGraph.Font = Helper.GetFont((string)row[ICEConstants.ToFontName], Convert.ToInt32(row[ICEConstants.ToFontSize]), (bool)row[ICEConstants.ToBold],
                        (bool)row[ICEConstants.ToItalic]);
                    if (row[ICEConstants.ToBarsQuery] != DBNull.Value) {
                        string queryName = WBMMainDbGateway.GetQueryName(Convert.ToInt32(row[ICEConstants.ToBarsQuery]));
                        IDataReader data = DbHelper.ExecuteReader(queryName, CommandType.StoredProcedure,
                            param);
                        lineGraph.LoadData(data, Convert.ToInt32(row[ICEConstants.ToDataColumn]), Convert.ToInt32(row[ICEConstants.ToLineColor]));
                    }
                    AddContent(lineGraph, false);
                }
            } catch (Exception ex) {
                LogManager.Exception(LogLevel.Error, ex);
            }
        }

        /// <summary>
        /// The star level is fixed in the row unless a query is named, in which case it comes from
        /// that query's 1-based column in the preloaded data. A failing anchor lookup is logged as
        /// a warning and the star is still added unanchored. Anchoring can only use windows already
        /// added, which is why labels load first.
        /// </summary>
        private void LoadStars(int formID, int param, Hashtable controllersData) {
            try {
                DataTable stars = WBMMainDbGateway.GetStars(formID);
                foreach (DataRow row in stars.Rows) {
                    int id = Convert.ToInt32(row[ICEConstants.ToControlID]);
                    WBMStars star = new WBMStars(string.Format(ICEConstants.StarHyperLinkNameFormat, id.ToString()));
                    star.Initialize();
                    star.MetricsMode = MetricsMode.Absolute;
                    star.ID = id;
                    star.Position = new PointF(Convert.ToSingle(row[ICEConstants.ToX]), Convert.ToSingle(row[ICEConstants.ToY]));
                    star.Size = new SizeF(Convert.ToSingle(row[ICEConstants.ToWidth]), Convert.ToSingle(row[ICEConstants.ToHeight]));
                    if (row[ICEConstants.ToBarsQuery] == DBNull.Value || Convert.ToInt32(row[ICEConstants.ToBarsQuery]) == 0) {
                        star.Level = Convert.ToSingle(row[ICEConstants.ToLevel]);
                    } else {
                        star.Level = Convert.ToSingle(GetQueryData(controllersData, Convert.ToInt32(row[ICEConstants.ToBarsQuery]), param, Convert.ToInt32(row[ICEConstants.Column])));
                    }
                    int anchorID = Convert.ToInt32(row[ICEConstants.ToAnchor]);
                    if (anchorID != 0) {
                        try {
                            Window anchor = this.GetChild(anchorID);
                            Helper.AdjustWindowPosition(star, anchor, (AnchorDirection)Convert.ToInt32(row[ICEConstants.ToAnchorOption]), Convert.ToSingle(row[ICEConstants.ToGap]));
                        } catch (Exception ex) {
                            LogManager.Exception(LogLevel.Warning, ex);
                        }
                    }
                    AddContent(star, false);
                }
            } catch (Exception ex) {
                LogManager.Exception(LogLevel.Error, ex);
            }
        }

        /// <summary>
        /// Uses only the first list definition for mode and names the list with suffix 1. Without
        /// any definition, a bare list is returned with no header and no overlay setting from a
        /// row.
        /// </summary>
        private WBMList CreateList(int mode, int param) {
            WBMList list = null;
            DataTable queryListData = WBMMainDbGateway.GetLists(mode);
            if (queryListData.Rows.Count > 0) {
                DataRow row = queryListData.Rows[0];
                list = wbmWidgetFactory.CreateFromRow(typeof(WBMList), string.Format(ICEConstants.List + "{0}", 1), row) as WBMList;

                int listID = Convert.ToInt32(row[ICEConstants.ToID]);
                if (list != null) {
                    FillList(listID, list.Font, list);
                }
            } else {
                list = new WBMList(ICEConstants.List);
            }
            list.DrawOverlay = this.DrawOverlayOnEveryForm;
            return list;
        }

        /// <summary>
        /// Lists are named List1, List2 and so on in row order, and join the focus ring. When the
        /// row names a search procedure present in the query data, the search string is that
        /// procedure's 1-based query column and the search column comes from the row. The header is
        /// built first, then RefreshList adds the rows, then the matched row is selected.
        /// </summary>
        private void LoadList(int mode, int param, Hashtable controllersData) {
            DataTable queryListData = WBMMainDbGateway.GetLists(mode);
            int i = 0;
            foreach (DataRow row in queryListData.Rows) {
                i++;
                WBMList list = wbmWidgetFactory.CreateFromRow(typeof(WBMList), string.Format(ICEConstants.List + "{0}", i), row) as WBMList;
                list.DrawOverlay = this.DrawOverlayOnEveryForm;
                AddContent(list, true);
                int listID = Convert.ToInt32(row[ICEConstants.ToID]);
                if (list != null) {
                    if (row[ICEConstants.ToFilterBySearchColumn] != DBNull.Value && row[ICEConstants.ToFilterBySearchProcedure] != DBNull.Value && controllersData.ContainsKey((int)row[ICEConstants.ToFilterBySearchProcedure])) {
                        QueryData qd = (QueryData)controllersData[(int)row[ICEConstants.ToFilterBySearchProcedure]];
                        list.SearchString = qd.fieldData[(int)row[ICEConstants.ToQueryColumn] - 1];
                        list.ColToSearchIn = (int)row[ICEConstants.ToFilterBySearchColumn];
                    }
                    FillList(listID, list.Font, list);
                    RefreshList(Convert.ToInt32(row[ICEConstants.ToOpenFormInformation]), param, list, mode);
                    if (list.ActiveIndex > 0) {
                        list.SetCurrentRowIndex(list.ActiveIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Each list column row yields a header cell from the factory and a template cell with the
        /// caption, description, X, alignment and selected image set. A column with
        /// FilterCellByIndex becomes an image cell. With no column rows, the list becomes a News
        /// list and has no header.
        /// </summary>
        private void FillList(int queryListID, Sollano.Framework.UI.Font font, WBMList list) {
            DataTable listQueries = WBMMainDbGateway.GetListRows(queryListID);

            if (listQueries.Rows.Count > 0) {
                list.ListType = ListType.Simple;
                int j = 0;
                WBMListRow simpleRow = list.CreateHeader();
                list.AddRow(simpleRow);
                foreach (DataRow queryRow in listQueries.Rows) {
                    WBMListCell cell = wbmWidgetFactory.CreateFromRow(typeof(WBMListCell), string.Format(ICEConstants.ListCell + "{0}", j), queryRow) as WBMListCell;
                    cell.IsHyperLink = true;

                    simpleRow.AddCell(cell);

                    WBMListCell cellT = new WBMListCell(string.Format(ICEConstants.ListColumn + "{0}", j));
                    cellT.IsHyperLink = true;
                    cellT.MetricsMode = MetricsMode.Absolute;
                    cellT.Font = simpleRow.Font;
                    cellT.HyperLinkText = Convert.ToString(queryRow["Caption"]);
                    cellT.Description = Convert.ToString(queryRow["Description"]);
                    cellT.HorizontalPosition = Convert.ToInt32(queryRow[ICEConstants.ToX]);
                    cellT.VerticalPosition = 0f;
                    cellT.HorizontalAlignment = Helper.GetHorizontalAlignment(Convert.ToInt32(queryRow["Alignment"]));
                    cellT.ImagesetName = Convert.ToString(queryRow[ICEConstants.ToSelectedImage]);
                    cellT.CellType = Convert.ToBoolean(queryRow["FilterCellByIndex"]) ? CellType.ImageCell : cellT.CellType;
                    list.AddTemplateCell(simpleRow, cellT);
                    j++;
                }
            } else {
                list.ListType = ListType.News;
            }
        }

        /// <summary>
        /// Header and template cells share one counter that rises twice per header, so the names go
        /// HeaderCell0, ListColumn1, HeaderCell2 and so on. Cells are placed at each header's X and
        /// Y.
        /// </summary>
        private void CreateListHeader(WBMList list, StaticLabelStruct[] listHeader) {
            if (listHeader.Length > 0) {
                list.ListType = ListType.Simple;
                int j = 0;
                WBMListRow simpleRow = list.CreateHeader();
                list.AddRow(simpleRow);
                foreach (StaticLabelStruct header in listHeader) {
                    WBMListCell cell = new WBMListCell(string.Format(ICEConstants.HeaderCell + "{0}", j));
                    cell.MetricsMode = MetricsMode.Absolute;
                    cell.IsHyperLink = true;
                    cell.Font = list.Font;
                    cell.HyperLinkText = header.Caption;
                    cell.Description = header.Caption;
                    cell.VerticalPosition = 0f;
                    cell.NormalTextColor = WBMConstants.TitleColor;
                    cell.HorizontalPosition = header.X;
                    cell.Position = new PointF(header.X, header.Y);
                    simpleRow.AddCell(cell);
                    j++;

                    //Template cell
                    WBMListCell cellT = new WBMListCell(string.Format(ICEConstants.ListColumn + "{0}", j));
                    cellT.MetricsMode = MetricsMode.Absolute;
                    cellT.IsHyperLink = true;
                    cellT.Font = simpleRow.Font;
                    cellT.HyperLinkText = header.Caption;
                    cellT.Description = header.Caption;
                    cellT.VerticalPosition = 0f;
                    cell.NormalTextColor = WBMConstants.TitleColor;
                    cellT.Position = new PointF(header.X, header.Y);
                    cellT.HorizontalPosition = header.X;
                    list.AddTemplateCell(simpleRow, cellT);
                    j++;
                }
            }
        }

        /// <summary>
        /// Each data row becomes a row of the list's type, stacked at LastRenderedY, with its
        /// clicks forwarded. Cells are added from columnNames in order.
        /// </summary>
        private void FillList(DataTable listData, WBMList list) {
            int i = 0;
            foreach (DataRow row in listData.Rows) {
                WBMListRow simpleRow = new WBMListRow(string.Format(ICEConstants.ListHyperLink + "{0}", i));
                simpleRow.MetricsMode = MetricsMode.Absolute;
                simpleRow.Font = list.Font;
                simpleRow.RowType = list.ListType == ListType.Simple ? RowType.SimpleRow : RowType.News;
                simpleRow.Size = new SizeF((int)list.Width, list.RowHeight);
                simpleRow.Position = new Point(0, list.LastRenderedY);
                simpleRow.HyperlinkClicked += new GuiEventHandler(OnHyperlinkClicked);
                list.AddRow(simpleRow);

                // The first data column shifts right by one for an auto-number column and by one
                // more for a multiselect column, as in RefreshList.
                int count = list.AutoNumber ? list.MultiselectList ? 2 : 1 : list.MultiselectList ? 1 : 0;
                foreach (string column in columnNames) {
                    string columnData = Convert.ToString(row[column]);
                    // Only the QueryName column, compared in lower case under en-US, is rewritten,
                    // and only when wrapped in OpenHyperlink and HyperlinkSeparator. Two
                    // characters are cut from each end and the rest is split into at most four
                    // comma parts. The first part is dropped, and parts 2–4 are joined with
                    // Bracket into an OpenForm link. Fewer than four parts throws.
                    if (column.ToLower(new CultureInfo(ICEConstants.en_us, false)) == ICEConstants.QueryName && columnData.StartsWith(ICEConstants.OpenHyperlink) && columnData.EndsWith(ICEConstants.HyperlinkSeparator)) {
                        string rowData = columnData.Substring(2, columnData.Length - 4);
                        string[] items = rowData.Split(new char[] { ',' }, 4);

                        columnData = ICEConstants.OpenForm + items[1] + ICEConstants.Bracket + items[2] + ICEConstants.Bracket + items[3] + ICEConstants.HyperlinkSeparator;
                    }
                    simpleRow.AddCell(columnData, string.Empty, count, i, resourcePath);
                    count++;
                }
                i++;
            }
        }

        /// <summary>
        /// List mode 7020 first takes a leading cell from its first open-form query, prefixed with
        /// string 35 and Parameter. Its second query, if any, then replaces listOpenMode. The rows
        /// come from the query named by listOpenMode, run with param. With no open-form query name,
        /// nothing is added.
        /// </summary>
        private void RefreshList(int listOpenMode, int param, WBMList list, int mode) {
            string firstCell = string.Empty;
            if (listOpenMode == 7020) {
                List<string> cells = new List<string>();
                List<int> listQueries = WBMMainDbGateway.OpenFormQueries(listOpenMode);
                if (listQueries.Count > 0) {
                    cells = WBMMainDbGateway.GetData(null, listQueries[0], param, -1, -1);
                    if (cells.Count > 0) {
                        firstCell = cells[0];
                    }
                }

                if (cells.Count > 0) {
                    firstCell = WBMMainDbGateway.GetString(35) + ICEConstants.Parameter + firstCell;
                }
                if (listQueries.Count > 1) {
                    listOpenMode = listQueries[1];
                }
            }

            string query = WBMMainDbGateway.GetQueryName(listOpenMode);
            if (!string.IsNullOrEmpty(query)) {
                DataTable queryRefreshData = WBMMainDbGateway.GetQueryData(query, new object[] { param });
                // The loop starts at -1 when the query returns no rows, so the leading cell can
                // still be shown as the only row. Without a leading cell it stops at once. When
                // rows exist, index 0 uses the leading cell in place of the query's first row.
                for (int i = (queryRefreshData.Rows.Count == 0) ? -1 : 0; i < queryRefreshData.Rows.Count; i++) {
                    if (i == -1 && string.IsNullOrEmpty(firstCell)) {
                        break;
                    }
                    WBMListRow simpleRow = new WBMListRow(string.Format(ICEConstants.ListHyperLink + "{0}", i));
                    simpleRow.MetricsMode = MetricsMode.Absolute;
                    simpleRow.Font = list.Font;
                    if (list.ListType == ListType.Simple) {
                        simpleRow.RowType = RowType.SimpleRow;
                    } else {
                        simpleRow.RowType = RowType.News;
                    }
                    string dataRow;
                    if (i <= 0 && !string.IsNullOrEmpty(firstCell)) {
                        dataRow = firstCell;
                    } else {
                        dataRow = queryRefreshData.Rows[i][0].ToString();
                    }
                    // A simple row splits on '^'. Both parts lose their first character and split
                    // on '|' into cell values and link texts, paired by position, so a row without
                    // '^' throws on items[1]. News rows keep the whole first part, and mode 18
                    // appends the ClubMatchTimes token when it is absent.
                    string[] items = dataRow.Split('^');
                    List<string> dataCollection = new List<string>();
                    List<string> dataCollectionHyperLinkText = new List<string>();

                    string cell = string.Empty;
                    if (simpleRow.RowType != RowType.News) {
                        cell = items[0].Remove(0, 1);
                        dataCollection.AddRange(cell.Split('|'));
                        dataCollectionHyperLinkText.AddRange(items[1].Remove(0, 1).Split('|'));
                    } else {
                        cell = items[0];
                        
                        if (mode == 18 && !cell.Contains("ClubMatchTimes")) {
                            cell += string.Format(" <{0}>", ResourceStrings.GetString("ClubMatchTimes"));
                        }
                        simpleRow.ParseText(cell);
                        dataCollection.AddRange(cell.Split('|'));
                    }

                    // A growing row's line count uses integer division: 1500 px of cells in a 600
                    // px list gives 1500/600 + 1 = 3 lines, three row heights tall.
                    if (simpleRow.CanGrow) {
                        simpleRow.Lines = simpleRow.RenderedCellsWidth / (int)list.Width + 1;
                        simpleRow.Size = new SizeF((int)list.Width, simpleRow.Lines * list.RowHeight);
                    } else {
                        simpleRow.Size = new SizeF((int)list.Width, list.RowHeight);
                    }

                    simpleRow.Position = new Point(0, list.LastRenderedY);
                    simpleRow.HyperlinkClicked += new GuiEventHandler(OnHyperlinkClicked);
                    list.AddRow(simpleRow);
                    // When this row's 1-based search column equals the list's search string,
                    // ActiveIndex becomes the row index minus one. A later match overwrites an
                    // earlier one.
                    if (list.ColToSearchIn > 0 && dataCollection.Count >= list.ColToSearchIn && dataCollection[list.ColToSearchIn -1].Equals(list.SearchString)) {
                        list.ActiveIndex = simpleRow.RowIndex - 1;
                    }
                    // Cells shift right by one for auto-numbering and by one more for multiselect,
                    // matching FillList.
                    int count = list.AutoNumber ? list.MultiselectList ? 2 : 1 : list.MultiselectList ? 1 : 0;
                    for (int j = 0; j < dataCollection.Count; j++) {
                        if (dataCollectionHyperLinkText.Count > 0 && j < dataCollectionHyperLinkText.Count) {
                            simpleRow.AddCell(Convert.ToString(dataCollection[j]), Convert.ToString(dataCollectionHyperLinkText[j]), count, i, resourcePath);
                        } else {
                            simpleRow.AddCell(Convert.ToString(dataCollection[j]), string.Empty, count, i, resourcePath);
                        }
                        count++;
                    }
                }
                // Run once after all rows are added, so the list's total height covers every row.
                list.RecomputeTotalRowsHeight();
            }
        }

        /// <summary>
        /// The name comes from Description, or InputControl plus the row index when it is null.
        /// Text comes from the row's query at its 1-based column, falling back to the default text
        /// when empty, with the caret at the end. Inputs without query data keep whatever the
        /// factory set. Each input joins the focus ring.
        /// </summary>
        private void LoadInputs(int formID, int param, Hashtable controllersData) {
            DataTable queryInputControlData = WBMMainDbGateway.GetInputControls(formID);
            int i = 0;
            foreach (DataRow queryRow in queryInputControlData.Rows) {
                string name = queryRow["Description"] == DBNull.Value ? string.Format(ICEConstants.InputControl + "{0}", i) : Convert.ToString(queryRow["Description"]);
                WBMUserInput input = wbmWidgetFactory.CreateFromRow(typeof(WBMUserInput), name, queryRow) as WBMUserInput;
                if (queryRow[ICEConstants.ToQueryID] != DBNull.Value && controllersData.ContainsKey(Convert.ToInt32(queryRow[ICEConstants.ToQueryID]))) {
                    string inputText = ((QueryData)controllersData[queryRow[ICEConstants.ToQueryID]]).fieldData[Convert.ToInt32(queryRow[ICEConstants.Column]) - 1];
                    if (input != null) {
                        input.Text = (inputText == string.Empty) ? Convert.ToString(queryRow[ICEConstants.ToDefaultText]) : inputText;
                        input.CaratIndex = input.Text.Length;
                    }
                }
                AddContent(input, true);
                i++;
            }
        }

        /// <summary>
        /// Form 100 gets no labels. Each label is named from its row ID, which GetLabel relies on,
        /// and carries the control ID. Its text is the caption, or the query value when the row
        /// names a query. Hyperlink labels take the normal link colour and forward clicks; others
        /// take the plain colour. Colours are OLE values.
        /// </summary>
        private void LoadLabels(int formID, int param, Hashtable controllersData) {
            if (formID != 100) {
                DataTable queryData = WBMMainDbGateway.GetLabels(formID);
                foreach (DataRow row in queryData.Rows) {
                    int id = Convert.ToInt32(row[ICEConstants.ToControlID]);
                    int queryID = Convert.ToInt32(row[ICEConstants.ToID]);
                    WBMHyperLink label = new WBMHyperLink(string.Format(ICEConstants.LabelHyperLinkNameFormat, queryID.ToString()));
                    label.Initialize();
                    label.MetricsMode = MetricsMode.Absolute;
                    label.ID = id;
                    label.Font = Helper.GetFont((string)row[ICEConstants.ToFontName], (int)row[ICEConstants.ToFontSize], (bool)row[ICEConstants.ToBold],
                        (bool)row[ICEConstants.ToItalic]);
                    if ((int)row[ICEConstants.ToBarsQuery] == 0) {
                        label.HyperLinkText = row["Caption"].ToString();
                    } else {
                        label.HyperLinkText = GetQueryData(controllersData, (int)row[ICEConstants.ToBarsQuery], param, (int)row[ICEConstants.Column]);
                    }
                    if (label.IsHyperLink) {
                        label.NormalTextColor = Helper.ColourFromOle((int)row[ICEConstants.ToTextColorNormal]);
                        label.Clicked += new GuiEventHandler(OnHyperlinkClicked);
                    } else {
                        label.NormalTextColor = Helper.ColourFromOle((int)row[ICEConstants.ToTextColor]);
                    }
                    label.HoverTextColor = Helper.ColourFromOle((int)row[ICEConstants.ToTextColorHover]);
                    label.PushedTextColor = Helper.ColourFromOle((int)row[ICEConstants.ToTextColorPushed]);
                    // The row size is applied only when automatic sizing is not suppressed.
                    if (!(bool)row[ICEConstants.ToDoNotAutoSetSize]) {
                        label.Size = new Size((int)row[ICEConstants.ToWidth], (int)row[ICEConstants.ToHeight]);
                    }
                    label.HorizontalPosition = Convert.ToSingle(row[ICEConstants.ToX]);
                    label.VerticalPosition = Convert.ToSingle(row[ICEConstants.ToY]);
                    label.HorizontalAlignment = Helper.GetHorizontalAlignment(Convert.ToInt32(row["Alignment"]));
                    // The anchor is searched among windows already added, so only earlier labels
                    // or content loaded before labels can be anchors.
                    int anchorID = Convert.ToInt32(row[ICEConstants.ToAnchor]);
                    if (anchorID != 0) {
                        label.AnchorDirection = Helper.GetAnchorDirection(Convert.ToInt32(row[ICEConstants.ToAnchorOption]));
                        label.AnchorWindow = ResolveAnchor(anchorID, label, label.AnchorDirection);
                        label.AnchorGap = Convert.ToSingle(row[ICEConstants.ToGap]);
                    }
                    if (row[ICEConstants.ToQMouseEventArgs] != DBNull.Value) {
                        Convert.ToInt32(row[ICEConstants.ToQMouseEventArgs]);
                    }
                    // Dictionary.Add throws on a duplicate name, so two labels in one form cannot
                    // listen to the same filter procedure. The exception is not caught here and
                    // leaves ShowForm.
                    string filterListener = row[ICEConstants.ToFilterListener] == DBNull.Value ? string.Empty : Convert.ToString(row[ICEConstants.ToFilterListener]);
                    if (!string.IsNullOrEmpty(filterListener)) {
                        filterListeners.Add(filterListener, label);
                    }
                    AddContent(label, false);
                }
            }
        }

        /// <summary>
        /// The sign factor is 1 when the direction's numeric value is 1, and -1 when it is 0. The
        /// anchor must have the same ID, lie on the side the direction names, and be within 3
        /// pixels vertically. When nothing matches, null is returned and the window keeps its own
        /// place.
        /// </summary>
        private Window ResolveAnchor(int anchorID, Window window, AnchorDirection direction) {
            // Direction value 1 gives +1, so the anchor must be at or to the right; value 0 gives
            // -1, so it must be at or to the left.
            int which = (int)direction * 2 - 1;

            foreach (Window item in children) {
                if (item.ID == anchorID) {
                    // Example: a window at (300, 100) with direction 0 and an anchor at (200, 101)
                    // gives -1 × (200 - 300) = 100 ≥ 0 and a vertical gap of 1 < 3, so it matches.
                    if (which * (item.X - window.X) >= 0 && Math.Abs(item.Y - window.Y) < 3) {
                        return item;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// One row of the screen initialisation procedure fills the five manager bar fields in a
        /// fixed order: date, next match, team name, and two more. The manager ID is the second
        /// comma-separated item of the schedule value, so "3,7" gives 7. On any failure the error
        /// is logged and the previous manager ID is kept.
        /// </summary>
        private void LoadManagerBar(int formID, int param, Hashtable controllersData) {
            try {
                Dictionary<string, Object> screenInitData = DbHelper.ExecuteRow(ICEConstants.ScreenInit, CommandType.StoredProcedure, null);
                List<string> strings = new List<string>();
                strings.Add(Convert.ToString(screenInitData[ICEConstants.OGStringDate]));
                strings.Add(Convert.ToString(screenInitData[ICEConstants.StedfNextMatch]));
                strings.Add(Convert.ToString(screenInitData[ICEConstants.ToTeamName]));
                strings.Add(Convert.ToString(screenInitData[ICEConstants.Aktdm]));
                strings.Add(Convert.ToString(screenInitData[ICEConstants.Facilities]));
                managerBar.SetFields(strings);

                string[] schedule = Convert.ToString(screenInitData[ICEConstants.AKTTM]).Split(',');
                activeManagerID = Convert.ToInt32(schedule[1]);
            } catch (Exception ex) {
                LogManager.Exception(LogLevel.Error, ex);
            }
        }

        /// <summary>
        /// Previous images are dropped, then each row draws into its own rectangle. Rows with an
        /// imageset name use a named image from that imageset, unwrapped when it is a link.
        /// Otherwise a file path is built under resourcePath from the default path or the query
        /// value. Any exception stops the remaining rows; the reader is always closed.
        /// </summary>
        private void LoadImages(int formID, int param, Hashtable controllersData) {
            IDataReader queryImagesData = null;
            try {
                queryImagesData = WBMMainDbGateway.GetImages(formID);
                ClearImage();
                while (queryImagesData.Read()) {
                    Rect area = new Rect();
                    area.Position = new PointF(Convert.ToSingle(queryImagesData[ICEConstants.ToX]), Convert.ToSingle(queryImagesData[ICEConstants.ToY]));
                    area.Size = new SizeF(Convert.ToSingle(queryImagesData[ICEConstants.ToWidth]), Convert.ToSingle(queryImagesData[ICEConstants.ToHeight]));
                    string imagesetName = Convert.ToString(queryImagesData[ICEConstants.ToImageName]);
                    if (!string.IsNullOrWhiteSpace(imagesetName)) {
                        string imageName = string.Empty;
                        if (queryImagesData[ICEConstants.ToBarsQuery] == DBNull.Value || Convert.ToInt32(queryImagesData[ICEConstants.ToBarsQuery]) == 0) {
                            imageName += Convert.ToString(queryImagesData[ICEConstants.ToDefaultImagePath]);
                        } else {
                            imageName = imageName + GetQueryData(controllersData, Convert.ToInt32(queryImagesData[ICEConstants.ToBarsQuery]), param, Convert.ToInt32(queryImagesData[ICEConstants.Column]));
                        }
                        if (Helper.IsHyperlink(imageName)) {
                            imageName = Helper.GetParam(imageName).ToString();
                        }

                        LoadImageFromImageset(imageName, imagesetName, area);
                        continue;
                    }

                    string imagePath = resourcePath + ICEConstants.ImageSetSeparater;
                    if (queryImagesData[ICEConstants.ToBarsQuery] == DBNull.Value || Convert.ToInt32(queryImagesData[ICEConstants.ToBarsQuery]) == 0) {
                        imagePath += Convert.ToString(queryImagesData[ICEConstants.ToDefaultImagePath]);
                    } else {
                        imagePath += GetQueryData(controllersData, Convert.ToInt32(queryImagesData[ICEConstants.ToBarsQuery]), param, Convert.ToInt32(queryImagesData[ICEConstants.Column]));
                    }

                    // Everything before the Export marker is dropped, and the marker is replaced
                    // with the WEBIM folder under the user's personal folder.
                    if (imagePath.Contains(ICEConstants.Export)) {
                        imagePath = imagePath.Substring(imagePath.IndexOf(ICEConstants.Export));
                        imagePath = imagePath.Replace(ICEConstants.Export, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ICEConstants.WEBIM));
                    }

                    // The rta version of the file is preferred and png is tried when it is
                    // missing. If both are missing and the row is a default image with an
                    // alternate, the alternate under resourcePath is used without checking that it
                    // exists.
                    string rtaPath = Path.ChangeExtension(imagePath, ICEConstants.rta);
                    bool exists = IceFX.ServiceProvider.GetService<IVFSService>().FileExists(rtaPath, false);

                    if (!exists) {
                        rtaPath = rtaPath.Replace(ICEConstants.rta, ICEConstants.png);
                    }

                    exists = IceFX.ServiceProvider.GetService<IVFSService>().FileExists(rtaPath, false);

                    if (!exists && Convert.ToBoolean(queryImagesData["DefaultImage"]) && queryImagesData["AlternateDefaultImage"] != DBNull.Value) {
                        rtaPath = resourcePath + ICEConstants.ImageSetSeparater + Convert.ToString(queryImagesData["AlternateDefaultImage"]);
                        exists = true;
                    }

                    if (exists) {
                        LoadImage(rtaPath, area.Size, area);
                    }
                    
                }
            } catch (Exception ex) {
                LogManager.Exception(LogLevel.Error, ex);
            } finally {
                if (queryImagesData != null) queryImagesData.Close();
            }
        }

        /// <summary>
        /// New link names continue from the current child count, so they do not collide with links
        /// already on the bar. With no action bar rows, the bar is hidden and existing links
        /// remain. Each row's procedure runs with param, and its non-empty column values become
        /// links from the last column to the first. Two existing links and values A, empty and C
        /// give C the suffix 3 and A the suffix 4.
        /// </summary>
        public void LoadActionBar(int formID, int param) {
            int count = _wbmActionBar.ChildCount;
            DataTable queryData = WBMMainDbGateway.GetActionBarQueries(formID);
            if (queryData.Rows.Count == 0) {
                _wbmActionBar.Visible = false;
                return;
            }
            foreach (DataRow row in queryData.Rows) {
                string procedureName = row[ICEConstants.ToQueryCaption].ToString();
                Dictionary<string, object> queryActionBarData = WBMMainDbGateway.GetQueryRowData(procedureName, param);
                if (queryActionBarData != null) {
                    object[] columnActionBarData = new object[queryActionBarData.Values.Count];
                    queryActionBarData.Values.CopyTo(columnActionBarData, 0);
                    for (int i = columnActionBarData.Length - 1; i >= 0; i--) {
                        if (!string.IsNullOrEmpty(Convert.ToString(columnActionBarData[i]))) {
                            count++;
                            string hyperLinkString = string.Format(ICEConstants.navigationbar + "{0}", count);
                            _wbmActionBar.AddHypelinkControl(hyperLinkString, columnActionBarData[i].ToString());
                            _wbmActionBar.Visible = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// News widgets are named WbmNews1, WbmNews2 and so on and forward clicks. A widget with a
        /// query gets lines from GetData using the row's column and currentTeamID; otherwise its
        /// own caption is the single line. The widget is added before the null check, so a failed
        /// factory cast is still added.
        /// </summary>
        private void LoadNews(int formID, int param, Hashtable controllersData) {
            DataTable queryNewsData = WBMMainDbGateway.GetNews(formID);
            int i = 0;
            foreach (DataRow row in queryNewsData.Rows) {
                i++;
                WBMNews news = wbmWidgetFactory.CreateFromRow(typeof(WBMNews), string.Format(ICEConstants.WbmNews + "{0}", i), row) as WBMNews;
                AddContent(news, false);
                if (news != null) {
                    news.HyperlinkClicked += new GuiEventHandler(OnHyperlinkClicked);
                    if (news.QueryID != 0) {
                        news.AddNews(WBMMainDbGateway.GetData(controllersData, news.QueryID, param, Convert.ToInt32(row[ICEConstants.Column]), currentTeamID));
                    } else {
                        List<string> newsList = new List<string>();
                        newsList.Add(news.Caption);
                        news.AddNews(newsList);
                    }
                }
            }
        }

        /// <summary>
        /// column is 1-based: column 3 reads fieldData[2]. An empty string comes back when the
        /// query is absent, has no field data, or has fewer fields. Column 0 gives index -1 and
        /// throws, and a null table throws on Contains.
        /// </summary>
        private string GetQueryData(Hashtable querysData, int queryID, int param, int column) {
            if (querysData.Contains(queryID)) {
                QueryData qd = (QueryData)querysData[queryID];
                if (qd.fieldData != null && column - 1 < qd.fieldData.Length) {
                    return qd.fieldData[column - 1];
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Forwards the original sender and arguments; nothing happens without a subscriber.
        /// </summary>
        private void OnHyperlinkClicked(object sender, GuiEventArgs e) {
            if (this.HyperlinkClicked != null) {
                this.HyperlinkClicked(sender, e);
            }
        }

        /// <summary>
        /// focusedControl becomes -1, so the next SetNextFocusControl activates the first window
        /// and SetPreviousFocusControl does nothing.
        /// </summary>
        public void ClearFocusWindows() {
            focusWindows.Clear();
            focusedControl = -1;
        }

        /// <summary>
        /// Appends in list order, after any windows already in the ring.
        /// </summary>
        public void AddFocusWindows(List<Window> windows) {
            focusWindows.AddRange(windows);
        }

        /// <summary>
        /// Each attributes graph gets exactly five bars. Captions come from the row's five label
        /// columns, values from columns 1–5 of the row's query in the preloaded data, and an empty
        /// value becomes 0. Failures stop the remaining graphs and are logged.
        /// </summary>
        private void LoadAttributeGraph(int formID, int param, Hashtable controllersData) {
            try {
                DataTable barGraphs = WBMMainDbGateway.GetAttributeGraphs(formID);
                foreach (DataRow row in barGraphs.Rows) {
                    WBMAttributesGraph bar = new WBMAttributesGraph(string.Format(ICEConstants.Attribute, row[ICEConstants.ToID]));
                    bar.Initialize();
                    bar.MetricsMode = MetricsMode.Absolute;
                    bar.Position = new PointF(Convert.ToSingle(row[ICEConstants.ToX]), Convert.ToSingle(row[ICEConstants.ToY]));
                    bar.Size = new SizeF(Convert.ToSingle(row[ICEConstants.ToWidth]), Convert.ToSingle(row[ICEConstants.ToHeight]));
                    bar.Title = Convert.ToString(row[ICEConstants.ToTitle]);
                    bar.Font = Helper.GetFont(ICEConstants.Arial, Convert.ToInt32(row[ICEConstants.ToFontSize]), (bool)row[ICEConstants.ToBold],
                        (bool)row[ICEConstants.ToItalic]);
                    int bars = Convert.ToInt32(row[ICEConstants.ToBarsQuery]);
                    for (int i = 0; i < 5; i++) {
                        string caption = Convert.ToString(row[string.Format(ICEConstants.LabelString, i)]);
                        object val = GetQueryData(controllersData, bars, param, i + 1);
                        float value = val.ToString() != string.Empty ? WBMDbGateway.ConvertToSingle(val) : 0;
                        bar.AddBar(caption, value);
                    }
                    AddContent(bar, false);
                }
            } catch (Exception ex) {
                LogManager.Exception(LogLevel.Error, ex);
            }
        }

        /// <summary>
        /// Labels are found by the name LoadLabels gives them, so labelID is the label's row ID,
        /// not its control ID. A missing label returns null, and the callers dereference it
        /// directly.
        /// </summary>
        private WBMHyperLink GetLabel(int labelID) {
            return GetChild(string.Format(ICEConstants.LabelHyperLinkNameFormat, labelID)) as WBMHyperLink;
        }

        /// <summary>
        /// labelIDs[0] gets the height to two decimals and the other 18 IDs get the remaining
        /// attributes in the order of values, so 19 IDs are needed.
        /// </summary>
        private void ShowPlayerValues(PlayerAttributes player, int[] labelIDs) {
            GetLabel(labelIDs[0]).Text = player.Height.ToString("0.00");
            object[] values = new object[] {
                player.Jump, player.Quickness, player.Speed, player.Power, player.Stamina, player.P3Shoot,
                player.P2Shoot, player.P2Inside, player.DriveScoring, player.FreeThrows, player.BallHandling, player.Passing,
                player.Marking, player.Stealing, player.Blocking, player.DefensiveRebounding, player.OffensiveRebounding, player.Experience };
            for (int i = 0; i < values.Length; i++) {
                GetLabel(labelIDs[i + 1]).Text = values[i].ToString();
            }
        }

        /// <summary>
        /// Returns 18 values, height first. Their order matches the valueLabels and markerLabels
        /// arrays in BindComparePlayersForm; experience is not compared.
        /// </summary>
        private float[] GetComparedValues(PlayerAttributes player) {
            return new float[] {
                player.Height, player.Jump, player.Quickness, player.Speed, player.Power, player.Stamina,
                player.P3Shoot, player.P2Shoot, player.P2Inside, player.DriveScoring, player.FreeThrows, player.BallHandling,
                player.Passing, player.Marking, player.Stealing, player.Blocking, player.DefensiveRebounding, player.OffensiveRebounding };
        }

        /// <summary>
        /// The shown value is the absolute difference rounded to 2 decimals; a null format uses
        /// default formatting. Kinds 1, 2 and 3 pick the colour of the leading player, while 0 (tie
        /// at the top) and -1 (all equal) use the even colour. The marker label gets the same
        /// colour.
        /// </summary>
        private void ShowComparison(ComparisonResult result, int valueLabelID, int markerLabelID, string format, Colour first, Colour second, Colour third, Colour even) {
            WBMHyperLink valueLabel = GetLabel(valueLabelID);
            valueLabel.Text = Math.Round(Math.Abs(result.GetDifference()), 2).ToString(format);
            Colour colour;
            switch (result.GetKind()) {
                case 1:
                    colour = first;
                    break;
                case 2:
                    colour = second;
                    break;
                case 3:
                    colour = third;
                    break;
                default:
                    colour = even;
                    break;
            }
            valueLabel.NormalTextColor = colour;
            GetLabel(markerLabelID).NormalTextColor = colour;
        }

        /// <summary>
        /// Fills the comparison form for two players, plus a third when its ID is positive. The
        /// compare row is closed once the IDs are read, and the method returns early when there is
        /// no row. Each player's reader is read once and kept open until the end, because the name,
        /// nickname and compare field are read from it later.
        /// </summary>
        public void BindComparePlayersForm() {
            IDataReader CompareData = WBMMainDbGateway.GetPlayerToCompare();

            if (!CompareData.Read()) { CompareData.Close(); return; }

            IDataReader dataAttributesP1 = WBMMainDbGateway.GetPlayerAttributes(Convert.ToInt32(CompareData[ICEConstants.PlayerID1]));
            IDataReader dataAttributesP2 = WBMMainDbGateway.GetPlayerAttributes(Convert.ToInt32(CompareData[ICEConstants.PlayerID2]));
            dataAttributesP1.Read();
            dataAttributesP2.Read();

            PlayerAttributes attributesP1 = WBMMainDbGateway.LoadPlayerAttributes(dataAttributesP1);
            PlayerAttributes attributesP2 = WBMMainDbGateway.LoadPlayerAttributes(dataAttributesP2);
            PlayerAttributes attributesP3 = null;
            IDataReader dataAttributesP3 = null;

            if (CompareData[ICEConstants.PlayerID3] != DBNull.Value && Convert.ToInt32(CompareData[ICEConstants.PlayerID3]) > 0) {
                dataAttributesP3 = WBMMainDbGateway.GetPlayerAttributes(Convert.ToInt32(CompareData[ICEConstants.PlayerID3]));
                dataAttributesP3.Read();
                attributesP3 = WBMMainDbGateway.LoadPlayerAttributes(dataAttributesP3);
            }
            CompareData.Close();

            // The three players' name labels use red, white and green, the same colours used for
            // comparison kinds 1, 2 and 3.
            Colour RedColour = Colour.RedColour;
            Colour WhiteColour = Colour.WhiteColour;
            Colour GreenColour = new Colour(Color.Green.ToArgb());
            Colour YellowColour = new Colour(Color.Yellow.ToArgb());

            GetLabel(21572).NormalTextColor = RedColour;
            GetLabel(21727).NormalTextColor = RedColour;
            GetLabel(21625).NormalTextColor = WhiteColour;
            GetLabel(21728).NormalTextColor = WhiteColour;
            GetLabel(21733).NormalTextColor = GreenColour;
            GetLabel(21777).NormalTextColor = GreenColour;

            // player 1
            GetLabel(21572).HyperLinkText = dataAttributesP1[ICEConstants.CFullname].ToString();
            GetLabel(21727).HyperLinkText = dataAttributesP1[ICEConstants.NickName].ToString();
            ShowPlayerValues(attributesP1, new int[] { 21584, 21577, 21581, 21585, 21589, 21592, 21597, 21601, 21603, 21605, 21607, 21608, 21611, 21613, 21615, 21617, 21619, 21620, 21623 });

            // player 2
            GetLabel(21625).HyperLinkText = dataAttributesP2[ICEConstants.CFullname].ToString();
            GetLabel(21728).HyperLinkText = dataAttributesP2[ICEConstants.NickName].ToString();
            ShowPlayerValues(attributesP2, new int[] { 21631, 21641, 21643, 21645, 21647, 21648, 21651, 21653, 21655, 21657, 21659, 21660, 21663, 21665, 21667, 21669, 21671, 21672, 21675 });

            // player 3
            if (attributesP3 != null) {
                GetLabel(21733).HyperLinkText = dataAttributesP3[ICEConstants.CFullname].ToString();
                GetLabel(21777).HyperLinkText = dataAttributesP3[ICEConstants.NickName].ToString();
                ShowPlayerValues(attributesP3, new int[] { 21744, 21737, 21741, 21745, 21747, 21748, 21751, 21753, 21755, 21757, 21759, 21760, 21763, 21765, 21767, 21769, 21771, 21772, 21775 });
            } else {
                GetLabel(21733).HyperLinkText = string.Empty;
                GetLabel(21777).HyperLinkText = string.Empty;
                int[] emptyLabels = new int[] {
                    21744, 21737, 21741, 21745, 21747, 21748, 21751, 21753, 21755, 21757, 21759, 21760, 21763, 21765, 21767, 21769, 21771, 21772,
                    21743, 21736, 21740, 21742, 21746, 21749, 21750, 21752, 21754, 21756, 21758, 21761, 21762, 21764, 21766, 21768, 21770, 21773, 21774, 21775 };
                foreach (int labelID in emptyLabels) {
                    GetLabel(labelID).Text = string.Empty;
                }
            }

            // This label shows Blank in yellow, the colour used for ties.
            GetLabel(21676).Text = ICEConstants.Blank;
            GetLabel(21676).NormalTextColor = YellowColour;

            int[] valueLabels = new int[] { 21682, 21692, 21694, 21696, 21698, 21699, 21702, 21704, 21706, 21708, 21710, 21711, 21714, 21716, 21718, 21720, 21722, 21723 };
            int[] markerLabels = new int[] { 21681, 21691, 21693, 21695, 21697, 21700, 21701, 21703, 21705, 21707, 21709, 21712, 21713, 21715, 21717, 21719, 21721, 21724 };
            float[] values1 = GetComparedValues(attributesP1);
            float[] values2 = GetComparedValues(attributesP2);
            // Without a third player, its values are all 0 and take part in the comparison as a
            // real player. For example, 5, 3 and 0 gives kind 1 with a difference of 2.
            float[] values3 = attributesP3 != null ? GetComparedValues(attributesP3) : new float[values1.Length];

            for (int i = 0; i < valueLabels.Length; i++) {
                ComparisonResult result = ProcessComparisonResult(values1[i], values2[i], values3[i]);
                // The first row is height and uses two decimals; the others use default
                // formatting.
                ShowComparison(result, valueLabels[i], markerLabels[i], i == 0 ? "0.00" : null, RedColour, WhiteColour, GreenColour, YellowColour);
            }

            // A final comparison uses the CompareField column of each player, with 0 for an absent
            // third player.
            ComparisonResult lastResult = ProcessComparisonResult(
                Convert.ToSingle(dataAttributesP1[ICEConstants.CompareField]),
                Convert.ToSingle(dataAttributesP2[ICEConstants.CompareField]),
                attributesP3 != null ? Convert.ToSingle(dataAttributesP3[ICEConstants.CompareField]) : 0f);
            ShowComparison(lastResult, 21726, 21725, null, RedColour, WhiteColour, GreenColour, YellowColour);

            dataAttributesP1.Close();
            dataAttributesP2.Close();
            if (dataAttributesP3 != null) dataAttributesP3.Close();
        }

        /// <summary>
        /// Kind -1 means all three are equal, 1, 2 or 3 names the single leader, and 0 is a tie for
        /// the top. The difference is the leader minus the runner-up, or 0 for ties. Example: 9, 5,
        /// 7 gives kind 1 with difference 2.
        /// </summary>
        private ComparisonResult ProcessComparisonResult(float p1, float p2, float p3) {
            ComparisonResult result = null;

            if (p1 == p2 && p2 == p3) {
                result = new ComparisonResult();
                result.SetKind(-1);
                result.SetDifference(0);

                return result;
            }

            // p1 is strictly greater than p2 here. When p1 also beats p3, p1 leads and the
            // runner-up is the larger of p2 and p3; 9, 5, 5 gives difference 4.
            if (p1 > p2) {
                if (p1 > p3) {
                    if (p2 > p3) {
                        result = new ComparisonResult();
                        result.SetKind(1);
                        result.SetDifference(p1 - p2);

                        return result;
                    }

                    result = new ComparisonResult();
                    result.SetKind(1);
                    result.SetDifference(p1 - p3);

                    return result;
                }

                // p1 equals p3 and both beat p2, so the top is tied.
                if (p1 == p3) {
                    result = new ComparisonResult();
                    result.SetKind(0);
                    result.SetDifference(0);

                    return result;
                }

                // p3 beats p1, which beats p2: kind 3, with p1 as runner-up. For example, 7, 2, 10
                // gives 3.
                result = new ComparisonResult();
                result.SetKind(3); 
                result.SetDifference(p3 - p1);
                return result;
            }

            // From here p2 is at least p1. Because the all-equal case has already returned, p2 >
            // p3 makes p2 the leader, or ties it with p1 for the top when p1 == p2.
            if (p2 > p3) {
                // The runner-up is whichever of p1 and p3 is larger. Example: 6, 9, 2 gives kind 2
                // with difference 3, and 9, 9, 2 gives kind 0 with difference 0.
                if (p1 > p3) {
                    result = new ComparisonResult();
                    result.SetKind(p1 == p2 ? 0 : 2);
                    result.SetDifference(p2 - p1);

                    return result;
                }

                result = new ComparisonResult();
                result.SetKind(2);
                result.SetDifference(p2 - p3);

                return result;
            }

            // Here p1 ≤ p2 ≤ p3 and not all are equal, so p2 == p3 is a tie for the top.
            if (p2 == p3) {
                result = new ComparisonResult();
                result.SetKind(0);
                result.SetDifference(0);
                return result;
            }

            // p3 beats p2, which is at least p1, so p3 leads with p2 as runner-up. For example, 4,
            // 6, 10 gives 4.
            result = new ComparisonResult();
            result.SetKind(3);
            result.SetDifference(p3 - p2);
            return result;

        }
        #endregion Form Loading

        /// <summary>
        /// Holds the kind and difference produced by ProcessComparisonResult for ShowComparison. A
        /// new instance starts at kind 0 and difference 0.
        /// </summary>
        internal sealed class ComparisonResult {
            private int kind;
            private float difference;

            internal int GetKind() {
                return kind;
            }

            internal void SetKind(int value) {
                kind = value;
            }

            internal float GetDifference() {
                return difference;
            }

            internal void SetDifference(float value) {
                difference = value;
            }
        }
    }
}
