-- Stand-in schema for the game's database (Sollano.WBM.Data.DB over SQLite): the form-definition tables WBMBrowse reads,
-- the named queries, strings, and the few game tables the gateway reads. Columns the code unboxes with (int)/(bool)
-- are declared INT/BOOLEAN so they come back as Int32/Boolean. Query IDs with FIELD_NUMBER (1-based) pick a value from
-- the first row of a form query; a QUERY_ID of 0 means none (NULL in BarGraphs and LineGraphs). Colours are OLE
-- colours (0x00BBGGRR).

-- Named queries ("stored procedures"): Sql is run with the caller's arguments bound as @p0, @p1, ...
-- PrmList names the input controls feeding a filter procedure: "Control TYPE,Control TYPE".
CREATE TABLE Queries (QueryID INT PRIMARY KEY, Name TEXT NOT NULL UNIQUE, Sql TEXT NOT NULL, PrmList TEXT);
CREATE TABLE FormQueries (FormID INT NOT NULL, QueryID INT NOT NULL);
CREATE TABLE OpenFormQueries (ListOpenMode INT NOT NULL, QueryID INT NOT NULL, Position INT DEFAULT 0);

CREATE TABLE Labels (FormID INT NOT NULL, ID INT NOT NULL, ControlID INT DEFAULT 0, PosX INT DEFAULT 0, PosY INT DEFAULT 0,
	Width INT DEFAULT 0, Height INT DEFAULT 0, DoNotAutoSetSize BOOLEAN DEFAULT 1, FontFace TEXT DEFAULT 'Arial',
	FontSize INT DEFAULT 12, FontBold BOOLEAN DEFAULT 0, FontItalic BOOLEAN DEFAULT 0, Caption TEXT DEFAULT '',
	QUERY_ID INT DEFAULT 0, FIELD_NUMBER INT DEFAULT 1, TextColor INT DEFAULT 16777215, TextColorNormal INT DEFAULT 65535,
	TextColorHover INT DEFAULT 255, TextColorPushed INT DEFAULT 255, Alignment INT DEFAULT 0, Anchor INT DEFAULT 0,
	AnchorOption INT DEFAULT 0, Gap REAL DEFAULT 0, QMouseEventArgs INT, FilterListener TEXT);
CREATE TABLE InputControls (FormID INT NOT NULL, Description TEXT, PosX INT DEFAULT 0, PosY INT DEFAULT 0,
	Width INT DEFAULT 100, Height INT DEFAULT 20, FontFace TEXT DEFAULT 'Arial', FontSize INT DEFAULT 12,
	FontBold BOOLEAN DEFAULT 0, FontItalic BOOLEAN DEFAULT 0, MaxTxtLength INT DEFAULT 32, NormalColor INT DEFAULT 16777215,
	EmptyValue BOOLEAN DEFAULT 1, DefaultText TEXT, JUSTIFY INT DEFAULT 0, INPUT_TYPE INT DEFAULT 2, MAX_INPUT INT DEFAULT 0,
	CAPTION_ID INT DEFAULT 0, ANCHOR_DIRECTION INT DEFAULT 0, ANCHOR_GAP REAL DEFAULT 0, QUERY_ID INT DEFAULT 0,
	FIELD_NUMBER INT DEFAULT 1);
-- OpenFormInformation is the query ID of the list's rows; FilterBySearchProcedure/QueryColumn pick the value that
-- preselects the row whose FilterBySearchColumn (1-based) equals it.
CREATE TABLE Lists (FormID INT NOT NULL, ID INT NOT NULL, PosX INT DEFAULT 0, PosY INT DEFAULT 0, Width INT DEFAULT 400,
	Height INT DEFAULT 300, FontFace TEXT DEFAULT 'Arial', FontSize INT DEFAULT 12, FontBold BOOLEAN DEFAULT 0,
	FontItalic BOOLEAN DEFAULT 0, DefaultText TEXT, R_CLICK_COLOR INT DEFAULT 255, R_DATA_COLOR INT DEFAULT 16777215,
	R_HOVER_COLOR INT DEFAULT 65535, R_NORMAL_COLOR INT DEFAULT 16777215, T_CLICK_COLOR INT DEFAULT 255,
	T_DATA_COLOR INT DEFAULT 16777215, T_HOVER_COLOR INT DEFAULT 65535, T_NORMAL_COLOR INT DEFAULT 16777215,
	AUTO_NUMBER BOOLEAN DEFAULT 0, IMAGE_VISIBLE BOOLEAN DEFAULT 0, LINE_VISIBLE BOOLEAN DEFAULT 1,
	MULTISELECT_LIST BOOLEAN DEFAULT 0, MAX_SELECTED_ROWS INT, FilterBySearchColumn INT, FilterBySearchProcedure INT,
	QueryColumn INT, OpenFormInformation INT DEFAULT 0);
CREATE TABLE ListColumns (ListID INT NOT NULL, CAPTION TEXT DEFAULT '', Description TEXT DEFAULT '', DefaultText TEXT,
	PosX INT DEFAULT 0, JUSTIFY INT DEFAULT 0, Alignment INT DEFAULT 0, IMAGESET_NAME TEXT, AUTO_NUMBER BOOLEAN DEFAULT 0,
	FilterCellByIndex BOOLEAN DEFAULT 0);
CREATE TABLE News (FormID INT NOT NULL, PosX INT DEFAULT 0, PosY INT DEFAULT 0, Width INT DEFAULT 400, Height INT DEFAULT 200,
	FontFace TEXT DEFAULT 'Arial', FontSize INT DEFAULT 12, FontBold BOOLEAN DEFAULT 0, FontItalic BOOLEAN DEFAULT 0,
	DefaultText TEXT, CAPTION TEXT DEFAULT '', LINKCOLOR INT DEFAULT 65535, NormalColor INT DEFAULT 16777215,
	HOVERCOLOR INT DEFAULT 255, CLICKCOLOR INT DEFAULT 255, TitleColor INT DEFAULT 16777215, TITLE_COLOR INT DEFAULT 0,
	SHADOWOFFSET INT DEFAULT 0, LINE_VISIBLE BOOLEAN DEFAULT 0, InternalAnchorGap INT DEFAULT 0, QUERY_ID INT DEFAULT 0,
	ANCHOR_GAP INT DEFAULT 0, CAPTION_ID INT DEFAULT 0, FIELD_NUMBER INT DEFAULT 1, ANCHOR_DIRECTION INT DEFAULT 0);
-- ImageName is an imageset name (the image name is the query value or DefaultImagePath); blank means a file image.
CREATE TABLE Images (FormID INT NOT NULL, PosX INT DEFAULT 0, PosY INT DEFAULT 0, Width INT DEFAULT 0, Height INT DEFAULT 0,
	ImageName TEXT, QUERY_ID INT DEFAULT 0, FIELD_NUMBER INT DEFAULT 1, DefaultImagePath TEXT DEFAULT '',
	DefaultImage BOOLEAN DEFAULT 0, AlternateDefaultImage TEXT);
-- QueryCaption names a query whose first row's values are the action-bar links.
CREATE TABLE ActionBarQueries (FormID INT NOT NULL, QueryCaption TEXT NOT NULL);
CREATE TABLE BarGraphs (FormID INT NOT NULL, ID INT NOT NULL, PosX INT DEFAULT 0, PosY INT DEFAULT 0, Width INT DEFAULT 300,
	Height INT DEFAULT 200, Title TEXT DEFAULT '', CurrencySymbol TEXT DEFAULT '', FontSize INT DEFAULT 10,
	FontBold BOOLEAN DEFAULT 0, FontItalic BOOLEAN DEFAULT 0, ReverseBars BOOLEAN DEFAULT 0, QUERY_ID INT);
-- DataColumn and LineColor are the X and Y field ordinals of the query's rows.
CREATE TABLE LineGraphs (FormID INT NOT NULL, ID INT NOT NULL, PosX INT DEFAULT 0, PosY INT DEFAULT 0, Width INT DEFAULT 300,
	Height INT DEFAULT 200, Title TEXT DEFAULT '', NoDataLabel TEXT DEFAULT '', FontFace TEXT DEFAULT 'Arial',
	FontSize INT DEFAULT 10, FontBold BOOLEAN DEFAULT 0, FontItalic BOOLEAN DEFAULT 0, QUERY_ID INT,
	DataColumn INT DEFAULT 0, LineColor INT DEFAULT 1);
CREATE TABLE Stars (FormID INT NOT NULL, ControlID INT NOT NULL, PosX INT DEFAULT 0, PosY INT DEFAULT 0, Width INT DEFAULT 80,
	Height INT DEFAULT 16, QUERY_ID INT DEFAULT 0, FIELD_NUMBER INT DEFAULT 1, Level REAL DEFAULT 0, Anchor INT DEFAULT 0,
	AnchorOption INT DEFAULT 0, Gap REAL DEFAULT 0);
-- The five bar values are fields 1..5 of QUERY_ID; Label0..Label4 are their captions.
CREATE TABLE AttributeGraphs (FormID INT NOT NULL, ID INT NOT NULL, PosX INT DEFAULT 0, PosY INT DEFAULT 0,
	Width INT DEFAULT 300, Height INT DEFAULT 150, Title TEXT DEFAULT '', FontSize INT DEFAULT 10, FontBold BOOLEAN DEFAULT 0,
	FontItalic BOOLEAN DEFAULT 0, QUERY_ID INT DEFAULT 0, Label0 TEXT, Label1 TEXT, Label2 TEXT, Label3 TEXT, Label4 TEXT);
-- Read partly by ordinal: [3] FacilityType name, [4] PosY, [5] PosX, [6] IsAnimated, [7] AnimationDelay. The query value
-- is "<Type>_<level>[.rta]"; OpenFormID is the form a click opens when OpenForm is not 0.
CREATE TABLE Facilities (FormID INT NOT NULL, ID INT NOT NULL, Caption TEXT, FacilityType TEXT NOT NULL, PosY INT DEFAULT 0,
	PosX INT DEFAULT 0, IsAnimated BOOLEAN DEFAULT 0, AnimationDelay REAL DEFAULT 0, QUERY_ID INT DEFAULT 0,
	FIELD_NUMBER INT DEFAULT 1, OpenForm INT DEFAULT 0, OpenFormID INT DEFAULT 0);

CREATE TABLE Captions (CaptionID INT NOT NULL, Section TEXT NOT NULL DEFAULT '', Text TEXT NOT NULL);
CREATE TABLE Strings (ID INT PRIMARY KEY, Text TEXT NOT NULL);
CREATE TABLE StringTemplates (ID INT PRIMARY KEY, Text TEXT NOT NULL);

-- Game data.
CREATE TABLE Managers (ID INT PRIMARY KEY, Name TEXT NOT NULL, IsHuman BOOLEAN DEFAULT 0);
CREATE TABLE PlayerSearchFilters (ManagerID INT NOT NULL, Filter TEXT NOT NULL, Value TEXT);
CREATE TABLE Teams (TeamID INT PRIMARY KEY, TeamName TEXT NOT NULL, DraftPick INT DEFAULT 0);
CREATE TABLE Sponsors (ID INT PRIMARY KEY, Name TEXT NOT NULL);
CREATE TABLE Players (PlayerID INT PRIMARY KEY, FullName TEXT, NickName TEXT, Height REAL, Jump REAL, Quickness REAL,
	Speed REAL, Power REAL, Stamina REAL, P3Shoot REAL, P2Shoot REAL, P2Inside REAL, DriveScoring REAL, FreeThrows REAL,
	BallHandling REAL, Passing REAL, Marking REAL, Stealing REAL, Blocking REAL, DefensiveRebounding REAL,
	OffensiveRebounding REAL, Experience REAL);
CREATE TABLE PlayerCompare (PlayerID1 INT NOT NULL, PlayerID2 INT NOT NULL, PlayerID3 INT DEFAULT 0);
CREATE TABLE MatchAttendance (MatchID INT PRIMARY KEY, Attendance INT NOT NULL, BestPrice REAL, UserPrice REAL);
CREATE TABLE FacilityUpgrades (FacilityType TEXT PRIMARY KEY, DaysToUpgrade INT NOT NULL);
CREATE TABLE PopupMenuLabels (FormID INT NOT NULL, Label TEXT NOT NULL);
