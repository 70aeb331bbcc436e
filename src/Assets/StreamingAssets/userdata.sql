-- The player's own records (userdata): SAUtil_DataRecorder moves them to PlayerPrefs once; a fresh install has none.
CREATE TABLE RECORD_TBL (RECORD_KEY TEXT PRIMARY KEY, RECORD_VALUE TEXT);
CREATE TABLE WATCHED_BATTLE_TBL (BATTLE_ID TEXT PRIMARY KEY);
