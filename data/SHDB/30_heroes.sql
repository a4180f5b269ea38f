-- SHDB.db, heroes (InventoryManager): what 00_base.sql's hero tables lack for the hero screens.
-- Runs after 00_base.sql. It agrees with the game server stand-in's hero rules
-- (stubs/GameServer/Heroes.cs): evolution 51 -> 1, 53 -> 11, 55 -> 178 for 500 gold, hero stats
-- HP + (lv-1) * max(1, HP/20), and a level's exp span level * 100.

-- stats at the hero's max level (stats grow evenly from level 1 to the max level)
ALTER TABLE TB_MST_HERO ADD COLUMN MAX_HP INTEGER NOT NULL DEFAULT 0;
ALTER TABLE TB_MST_HERO ADD COLUMN MAX_ATK INTEGER NOT NULL DEFAULT 0;
ALTER TABLE TB_MST_HERO ADD COLUMN MAX_HEAL INTEGER NOT NULL DEFAULT 0;
UPDATE TB_MST_HERO SET
    MAX_HP = HP + (MAX_LV - 1) * MAX(1, HP / 20),
    MAX_ATK = ATK + (MAX_LV - 1) * MAX(1, ATK / 20),
    MAX_HEAL = HEAL + (MAX_LV - 1) * MAX(1, HEAL / 20);

-- evolution: the form it becomes (EVO_SQ), its price, and the hero it uses up (EVO_1_HRO_SQ)
UPDATE TB_MST_HERO SET EVO_SQ = 1, EVO_COST = 500, EVO_1_HRO_SQ = 53 WHERE HRO_SQ = 51;
UPDATE TB_MST_HERO SET EVO_SQ = 11, EVO_COST = 500, EVO_1_HRO_SQ = 55 WHERE HRO_SQ = 53;
UPDATE TB_MST_HERO SET EVO_SQ = 178, EVO_COST = 500, EVO_1_HRO_SQ = 51 WHERE HRO_SQ = 55;

-- hero level-up table: the exp from level LV to LV + 1 for each level-up type (the server gives
-- LV * 100 for every type)
CREATE TABLE TB_MST_HERO_EXP (
    LV_UP_TYPE_NO TEXT NOT NULL,
    LV INTEGER NOT NULL,
    NEED_EXP INTEGER NOT NULL,
    PRIMARY KEY (LV_UP_TYPE_NO, LV)
);
WITH RECURSIVE L(LV) AS (SELECT 1 UNION ALL SELECT LV + 1 FROM L WHERE LV < 99)
INSERT INTO TB_MST_HERO_EXP (LV_UP_TYPE_NO, LV, NEED_EXP)
    SELECT T.TYPE_NO, L.LV, L.LV * 100 FROM L, (SELECT '1' AS TYPE_NO UNION SELECT '2' UNION SELECT '3') T;
