-- Seed of the old save database (Gamedata_Manager copies it to GameData.db). Rebuild GameData.bytes:
-- cd Resources/DataFiles && rm -f GameData.bytes && python3 -c "import sqlite3; sqlite3.connect('GameData.bytes').executescript(open('GameData.sql').read())"
-- Column order follows the reader indexes of "select *" in GameDataManager.cs; id always equals the row's own key.

CREATE TABLE mode_manager (id INTEGER PRIMARY KEY, mode_id INTEGER, mode_name TEXT, best_score INTEGER DEFAULT 0,
	best_time REAL DEFAULT 0, total_attempt INTEGER DEFAULT 0, success_attempt INTEGER DEFAULT 0, status INTEGER DEFAULT 0,
	unlocked_type TEXT, date_unlocked TEXT);
-- status 1 = unlocked, 0 = locked; only Guillotine is open at first (the others unlock by score, coins, social or 24 hours).
INSERT INTO mode_manager (id, mode_id, mode_name, status) VALUES
	(1, 1, 'Guillotine', 1), (2, 2, 'Saw', 0), (3, 3, 'Wreckless', 0), (4, 4, 'Survival', 0),
	(5, 5, 'RapidFire', 0), (6, 6, 'Transformer', 0), (7, 7, 'BeAKiller', 0);

-- Nothing tells the starting coins or ads flag: 0 (plainest). Character 1 is the current one.
CREATE TABLE game_data (id INTEGER PRIMARY KEY, current_currency INTEGER, current_character INTEGER, remove_ads INTEGER);
INSERT INTO game_data VALUES (1, 0, 1, 0);

-- status > 0 = owned; character 1 is owned and free. Prices as GameDataManager.cs sets them for ids 2..21.
-- Nothing tells the characters' stored health: 2 for all (plainest; the game adds 1, giving 3).
CREATE TABLE character_manager (id INTEGER PRIMARY KEY, ch_id INTEGER, health INTEGER, unlock_value INTEGER, status INTEGER);
INSERT INTO character_manager VALUES
	(1, 1, 2, 0, 1), (2, 2, 2, 5000, 0), (3, 3, 2, 5000, 0), (4, 4, 2, 4000, 0), (5, 5, 2, 4000, 0),
	(6, 6, 2, 4500, 0), (7, 7, 2, 3000, 0), (8, 8, 2, 3500, 0), (9, 9, 2, 4000, 0), (10, 10, 2, 2500, 0),
	(11, 11, 2, 2500, 0), (12, 12, 2, 3000, 0), (13, 13, 2, 3000, 0), (14, 14, 2, 2500, 0), (15, 15, 2, 1500, 0),
	(16, 16, 2, 2000, 0), (17, 17, 2, 2500, 0), (18, 18, 2, 1500, 0), (19, 19, 2, 1500, 0), (20, 20, 2, 1000, 0),
	(21, 21, 2, 1500, 0);

-- type 0 = helmet (ids 1-4), type 1 = life (ids 5-8); none owned. Prices as GameDataManager.cs sets them;
-- health as wrecklessMode.cs uses it (helmet hits 3/4/5/6, extra lives +2/+3/+6/+8).
CREATE TABLE power_manager (id INTEGER PRIMARY KEY, power_id INTEGER, type INTEGER, unlock_value INTEGER,
	status INTEGER DEFAULT 0, used_count INTEGER DEFAULT 0, health INTEGER);
INSERT INTO power_manager (id, power_id, type, unlock_value, health) VALUES
	(1, 1, 0, 500, 3), (2, 2, 0, 1500, 4), (3, 3, 0, 3000, 5), (4, 4, 0, 5000, 6),
	(5, 1, 1, 750, 2), (6, 2, 1, 1500, 3), (7, 3, 1, 3000, 6), (8, 4, 1, 5000, 8);
