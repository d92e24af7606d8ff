-- The example's own data: a team screen (form 10) with labels, an input, a three-column list of
-- players, a news box and an action bar, shown for team 1.
INSERT INTO Teams (TeamID, TeamName) VALUES (1, 'Lions'), (2, 'Bears'), (3, 'Owls');
INSERT INTO Players (PlayerID, FullName, Height, Experience) VALUES
	(1, 'Ann Smith', 1.98, 3), (2, 'Bo Li', 2.05, 11), (3, 'Cy Moss', 1.91, 7), (4, 'Di Park', 2.11, 5);
INSERT INTO Queries VALUES
	(1, 'TeamInfo', 'SELECT TeamName FROM Teams WHERE TeamID = @p0', NULL),
	(2, 'TeamPlayers', 'SELECT ''#<#3,'' || PlayerID || '',20,'' || FullName || ''#>|'' || Height || ''|'' || CAST(Experience AS INT)
		|| ''^#'' || FullName || ''|'' || Height || ''|'' || CAST(Experience AS INT) FROM Players ORDER BY PlayerID', NULL),
	(3, 'TeamNews', 'SELECT ''The '' || TeamName || '' sign a new coach.'' FROM Teams WHERE TeamID <> @p0 ORDER BY TeamID', NULL),
	(4, 'TeamActions', 'SELECT ''<#1,'' || TeamID || '',12,Training#>'' AS A, ''<#1,'' || TeamID || '',13,Finances#>'' AS B
		FROM Teams WHERE TeamID = @p0', NULL),
	(5, 'ScreenInit', 'SELECT ''1 October'' AS OGStringDate, ''Next: Bears'' AS StedfNextMatch, ''Lions'' AS TeamName,
		'''' AS Aktdm, ''<#1,0,60,Facilities#>'' AS Facilities, ''0,1'' AS AKTTM', NULL);
INSERT INTO FormQueries VALUES (10, 1);
INSERT INTO Labels (FormID, ID, ControlID, PosX, PosY, Caption) VALUES (10, 1, 1, 20, 60, 'Team:');
INSERT INTO Labels (FormID, ID, ControlID, PosX, PosY, QUERY_ID, FIELD_NUMBER) VALUES (10, 2, 2, 80, 60, 1, 1);
INSERT INTO Labels (FormID, ID, ControlID, PosX, PosY, Caption) VALUES (10, 3, 3, 20, 90, '<#2,1,30,Club history#>');
INSERT INTO InputControls (FormID, Description, PosX, PosY, DefaultText, INPUT_TYPE, MAX_INPUT)
	VALUES (10, 'TicketPrice', 300, 90, '20', 3, 100);
INSERT INTO Lists (FormID, ID, PosX, PosY, Width, Height, OpenFormInformation) VALUES (10, 50, 20, 130, 500, 200, 2);
INSERT INTO ListColumns (ListID, CAPTION, PosX) VALUES (50, 'Name', 0), (50, 'Height', 250), (50, 'Seasons', 380);
INSERT INTO News (FormID, PosX, PosY, Width, Height, QUERY_ID, FIELD_NUMBER) VALUES (10, 560, 130, 400, 200, 3, 1);
INSERT INTO ActionBarQueries VALUES (10, 'TeamActions');
