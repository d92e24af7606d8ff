// Stand-in for Sollano.WBM.Data's ICEConstants: the names and markup WBMBrowse uses. Column names equal those of
// schema.sql (and the literal names WBMWidgetFactory reads from the same rows); name formats take {0}.
// Link markup is "<#type,param,id,label#>". Type 1 opens form id with param; type 2 is an action-bar command whose
// id is the caption (or string) ID of its label. Each ...Link prefix + label + HyperlinkSeparator is a whole link.
namespace Sollano.WBM.Data
{
	public static class ICEConstants
	{
		// Link markup
		public const string OpenHyperlink = "<#";
		public const string HyperlinkSeparator = "#>";
		public const string Bracket = ",";
		public const string OpenForm = "<#1,";
		public const string Hyperlink = "<#2,0,21393,";
		public const string TransferPlayerLink = "<#2,0,21388,";
		public const string TransferListLink = "<#2,0,21394,";
		public const string SearchPlayerLink = "<#2,0,911,";
		public const string OpenFiltersLink = "<#2,0,21390,";
		public const string DraftSearchLink = "<#2,0,21388,";
		public const string DraftOpenLink = "<#2,0,21387,";
		public const string ScoutLink = "<#2,0,1003,";
		public const string AddLink = "<#2,0,1004,";
		public const string ClearFiltersLink = "<#2,0,21387,";
		public const string SummerCampOpenLink = "<#2,0,21387,";
		public const string CurrentSponsorsLink = "<#2,0,21403,";
		public const string ManageSponsorsLink = "<#2,0,21404,";
		public const string ManageNationalTeamLink = "<#2,0,21390,";
		// National team link: CaptionACaptionM + team ID + UnderscoreM + name + HyperlinkSeparator.
		public const string CaptionACaptionM = "<#2,";
		public const string UnderscoreM = ",21405,";

		// Form-definition columns
		public const string ToID = "ID";
		public const string ToControlID = "ControlID";
		public const string ToX = "PosX";
		public const string ToY = "PosY";
		public const string ToWidth = "Width";
		public const string ToHeight = "Height";
		public const string ToFontName = "FontFace";
		public const string ToFontSize = "FontSize";
		public const string ToBold = "FontBold";
		public const string ToItalic = "FontItalic";
		public const string ToBarsQuery = "QUERY_ID";
		public const string ToQueryID = "QUERY_ID";
		public const string Column = "FIELD_NUMBER";
		public const string ToTitle = "Title";
		public const string ToCurrencySymbol = "CurrencySymbol";
		public const string ToReverseBars = "ReverseBars";
		public const string ToNoDataLabel = "NoDataLabel";
		public const string ToDataColumn = "DataColumn";
		public const string ToLineColor = "LineColor";
		public const string ToLevel = "Level";
		public const string ToAnchor = "Anchor";
		public const string ToAnchorOption = "AnchorOption";
		public const string ToGap = "Gap";
		public const string ToTextColor = "TextColor";
		public const string ToTextColorNormal = "TextColorNormal";
		public const string ToTextColorHover = "TextColorHover";
		public const string ToTextColorPushed = "TextColorPushed";
		public const string ToDoNotAutoSetSize = "DoNotAutoSetSize";
		public const string ToQMouseEventArgs = "QMouseEventArgs";
		public const string ToFilterListener = "FilterListener";
		public const string ToFilterBySearchColumn = "FilterBySearchColumn";
		public const string ToFilterBySearchProcedure = "FilterBySearchProcedure";
		public const string ToQueryColumn = "QueryColumn";
		public const string ToOpenFormInformation = "OpenFormInformation";
		public const string ToSelectedImage = "IMAGESET_NAME";
		public const string ToDefaultText = "DefaultText";
		public const string ToImageName = "ImageName";
		public const string ToDefaultImagePath = "DefaultImagePath";
		public const string ToQueryCaption = "QueryCaption";
		public const string LabelString = "Label{0}";
		public const int IsAnimatedFacilityIndex = 6;
		public const int AnimationDelayIndex = 7;
		public const string FacilityQueryID = "QUERY_ID";
		public const string FacilityOpenForm = "OpenForm";
		public const string FacilityOpenFormID = "OpenFormID";

		// Columns of other result sets and of tables the host supplies
		public const string ToDraftTeamID = "TeamID";
		public const string ToTeamName = "TeamName";
		public const string OGStringDate = "OGStringDate";
		public const string StedfNextMatch = "StedfNextMatch";
		public const string Aktdm = "Aktdm";
		public const string Facilities = "Facilities";
		public const string AKTTM = "AKTTM";
		public const string ResultColumn = "Result";
		public const string NoResult = "0";
		public const string PlayerID1 = "PlayerID1";
		public const string PlayerID2 = "PlayerID2";
		public const string PlayerID3 = "PlayerID3";
		public const string CFullname = "FullName";
		public const string NickName = "NickName";
		public const string CompareField = "Experience";
		public const string DraftResultColumn1 = "Column1";
		public const string DraftResultColumn2 = "Column2";
		public const string DraftResultColumn3 = "Column3";
		public const string DraftResultColumn4 = "Column4";
		public const string DraftResultColumn5 = "Column5";
		public const string DraftResultColumn6 = "Column6";
		public const string DraftResultColumn7 = "Column7";
		public const string DraftResultColumn8 = "Column8";
		public const string QueryName = "column1";
		public const string StartDateDatabaseName = "StartDate";
		public const string FoundationStartDate = "StartDate";
		public const string ToCaption = "Caption";

		// Query, table and section names
		public const string ScreenInit = "ScreenInit";
		public const string Filter = "Queries";
		public const string SponsorNameTable = "Sponsors";
		public const string AActionBar = "ActionBar";
		public const string ScoutingActionBar = "ScoutingActionBar";

		// Placeholders and glue text
		public const string CCaption = "%Date%";
		public const string BName1 = "%Name%";
		public const string LastDay = "%Sponsor%";
		public const string TotalNumberOfPlayerString = "%Count%";
		public const string DateSlash = "/";
		public const string Blank = "";
		public const string Parameter = " ";
		public const string HashSeparator = "#";
		public const string SponsorsCountCaption = "Sponsors";
		public const string OverallIncomeCaption = "Overall income";

		// Action-bar link names
		public const string QTransferPlayer = "QTransferPlayer";
		public const string QTrackFewerPlayers = "QTrackFewerPlayers";
		public const string QTransferOper = "QTransferOper";
		public const string QSearch = "QSearch";
		public const string QOpen = "QOpen";
		public const string QSearch1 = "QSearch1";
		public const string QOpen1 = "QOpen1";
		public const string QClearFilters = "QClearFilters";
		public const string QAdd = "QAdd";
		public const string QScout = "QScout";
		public const string QCurent = "QCurent";
		public const string QManageNow = "QManageNow";

		// Window, font and imageset names
		public const string ManagerBar0 = "ManagerBar";
		public const string ActionBar0 = "ActionBar";
		public const string TitleFont = "WBMTitle";
		public const string Font = "WBM";
		public const string Arial = "Arial";
		public const string BrowseImageset = "BrowseImages";
		public const string BrowseImage = "BrowseImage";
		public const string AWBMSummerCampsForm = "SummerCampsForm";
		public const string WBMNewsName = "SponsorsNews";
		public const string NationalTeamNewsName = "NationalTeamNews";
		public const string DraftStateLabel = "DraftState";
		public const string ScoutTitleLabel = "ScoutTitle";
		public const string HyperLinkName = "DraftTeamCaption";
		public const string ImageSet = "FacilityImages";
		public const string FacilityFormat = "Facility{0}";
		public const string BarHyperLinkNameFormat = "BarGraph{0}";
		public const string Graph = "LineGraph{0}";
		public const string Attribute = "AttributeGraph{0}";
		public const string StarHyperLinkNameFormat = "Star{0}";
		public const string LabelHyperLinkNameFormat = "Label{0}";
		public const string HyperLinkNameFormat = "DraftTeam{0}";
		public const string ScoutHyperLinkNameFormat = "Scout{0}";
		public const string SearchResultHyperLinkFormat = "SearchResult{0}";
		public const string LHyperLinkNameFormat = "SponsorCaption{0}";
		public const string LValueHyperLinkNameFormat = "SponsorValue{0}";
		public const string TpHyperLoink = "NationalTeam{0}";
		public const string CPlayer = "Player{0}";
		public const string List = "List";
		public const string ListCell = "ListCell";
		public const string ListColumn = "ListColumn";
		public const string ListHyperLink = "ListRow";
		public const string HeaderCell = "HeaderCell";
		public const string InputControl = "Input";
		public const string WbmNews = "News";
		public const string navigationbar = "navigationbar";

		// Files and culture
		public const string ImageSetSeparater = "/";
		public const string Export = "Export";
		public const string WEBIM = "WBM";
		public const string en_us = "en-US";
		public const string rta = ".rta";
		public const string png = ".png";
	}
}
