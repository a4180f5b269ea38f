-- SHDB.db, heroes (InventoryManager): what 00_base.sql's hero tables lack for the hero screens.
-- Runs after 00_base.sql. The master rows agree with the game server stand-in's hero table
-- (stubs/GameServer/Heroes.cs): same HRO_SQ, stats, class, evolution; the rules below are the
-- server's (level-up exp, mix cost, evolve cost, sell price).

-- stats at the hero's max level (stats grow evenly from level 1: HP + (lv-1) * max(1, HP/20))
ALTER TABLE TB_MST_HERO ADD COLUMN MAX_HP INTEGER NOT NULL DEFAULT 0;
ALTER TABLE TB_MST_HERO ADD COLUMN MAX_ATK INTEGER NOT NULL DEFAULT 0;
ALTER TABLE TB_MST_HERO ADD COLUMN MAX_HEAL INTEGER NOT NULL DEFAULT 0;

-- the evolved forms and the rest of the server's table
INSERT OR IGNORE INTO TB_MST_HERO (HRO_SQ, HRO_ID, HRO_NM_SQ, ATTR, CLS_LV, TRIBE_TYPE, TENDENCY_TYPE, COST, BSC_SKL_SQ, LDR_SKL_SQ, MAX_LV, HP, ATK, HEAL, HRO_SEX, ATLAS_NM) VALUES
    (2, 'F_ceasar_02_T3', 100001, 'F', 3, 'H', 'ATK', 6, 1, 0, 30, 98, 63, 16, 'M', 'hero_atlas_01'),
    (12, 'W_william_02_T3', 100011, 'W', 3, 'H', 'HP', 6, 2, 69, 30, 93, 63, 16, 'M', 'hero_atlas_01'),
    (179, 'T_robin_02_T4', 100178, 'T', 3, 'H', 'REC', 6, 3, 0, 30, 93, 63, 16, 'F', 'hero_atlas_02'),
    (52, 'F_dongdong_02_T4', 100051, 'F', 2, 'A', 'ATK', 3, 0, 0, 20, 58, 63, 13, 'M', 'hero_atlas_02'),
    (54, 'W_dongdong_02_T4', 100053, 'W', 2, 'A', 'HP', 3, 0, 0, 20, 106, 54, 16, 'M', 'hero_atlas_02'),
    (56, 'T_dongdong_02_T4', 100055, 'T', 2, 'A', 'HP', 3, 0, 0, 20, 106, 54, 16, 'M', 'hero_atlas_02'),
    (57, 'L_dongdong_01_T4', 100056, 'L', 1, 'A', 'SRC', 2, 0, 0, 10, 93, 93, 10, 'M', 'hero_atlas_02'),
    (58, 'L_dongdong_02_T4', 100057, 'L', 2, 'A', 'SRC', 3, 0, 0, 20, 139, 139, 15, 'M', 'hero_atlas_02'),
    (59, 'D_dongdong_01_T4', 100058, 'D', 1, 'A', 'ATK', 2, 0, 0, 10, 41, 43, 8, 'M', 'hero_atlas_02'),
    (60, 'D_dongdong_02_T4', 100059, 'D', 2, 'A', 'ATK', 3, 0, 0, 20, 61, 64, 12, 'M', 'hero_atlas_02');

-- evolution: the form it becomes (EVO_SQ) and the heroes it uses up (EVO_1..5_HRO_SQ)
UPDATE TB_MST_HERO SET EVO_SQ = 2, EVO_1_HRO_SQ = 51, EVO_2_HRO_SQ = 51 WHERE HRO_SQ = 1;
UPDATE TB_MST_HERO SET EVO_SQ = 12, EVO_1_HRO_SQ = 53, EVO_2_HRO_SQ = 53 WHERE HRO_SQ = 11;
UPDATE TB_MST_HERO SET EVO_SQ = 179, EVO_1_HRO_SQ = 55, EVO_2_HRO_SQ = 55 WHERE HRO_SQ = 178;
UPDATE TB_MST_HERO SET EVO_SQ = HRO_SQ + 1, EVO_1_HRO_SQ = 57 WHERE HRO_SQ IN (51, 53, 55, 59);
UPDATE TB_MST_HERO SET EVO_SQ = 58, EVO_1_HRO_SQ = 59 WHERE HRO_SQ = 57;

-- the server's rules: level-up exp type = class, a fuel gives 100 exp a class, the level-up costs
-- 100 gold a level a fuel, evolving 500 gold a class, a hero sells for 50 gold a class a level
UPDATE TB_MST_HERO SET
    LV_UP_TYPE_NO = CAST(CLS_LV AS TEXT),
    LV_UP_MIX_EXP = 100 * CLS_LV,
    LV_UP_MIX_COST = 100,
    EVO_COST = CASE WHEN EVO_SQ = 0 THEN 0 ELSE 500 * CLS_LV END,
    SELL_MONEY = 50 * CLS_LV,
    MAX_HP = HP + (MAX_LV - 1) * MAX(1, HP / 20),
    MAX_ATK = ATK + (MAX_LV - 1) * MAX(1, ATK / 20),
    MAX_HEAL = HEAL + (MAX_LV - 1) * MAX(1, HEAL / 20);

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

-- names of the heroes added above
INSERT OR IGNORE INTO TB_MST_TEXT (TEXT_SQ, KOR, TAI) VALUES
    (100001, 'Ceasar+', 'Ceasar+'),
    (100011, 'William+', 'William+'),
    (100178, 'Robin+', 'Robin+'),
    (100051, 'Fire Dongdong+', 'Fire Dongdong+'),
    (100053, 'Water Dongdong+', 'Water Dongdong+'),
    (100055, 'Tree Dongdong+', 'Tree Dongdong+'),
    (100056, 'Light Dongdong', 'Light Dongdong'),
    (100057, 'Light Dongdong+', 'Light Dongdong+'),
    (100058, 'Dark Dongdong', 'Dark Dongdong'),
    (100059, 'Dark Dongdong+', 'Dark Dongdong+');
