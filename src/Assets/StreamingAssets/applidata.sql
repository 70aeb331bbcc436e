-- The game's master data (applidata): no table is read on the way to the title.
PRAGMA user_version = 1;
