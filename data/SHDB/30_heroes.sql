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

-- texts of the hero screens as their callers use them: the label of a hero's max level (a
-- thumbnail at its max level, Page_HeroInfo, Page_Levelup), the hero list box's help for a party
-- member and for the base hero of a level-up (Page_HeroListBox.SetHeroBoxInfo), its unprotect
-- button (ReplaceTextBtn), the popup after a sale (Receive_SellHeroList) and the
-- warning of a crystal gacha without 3 crystals (Page_Gacha.Click_StartCrystalGacha, whose OK
-- goes to the shop)
UPDATE TB_MST_TEXT SET KOR = 'Max Lv', TAI = 'Max Lv' WHERE TEXT_SQ = 90011;
UPDATE TB_MST_TEXT SET KOR = 'Choose a hero for the party.', TAI = 'Choose a hero for the party.' WHERE TEXT_SQ = 92020;
UPDATE TB_MST_TEXT SET KOR = 'Choose the hero to level up.', TAI = 'Choose the hero to level up.' WHERE TEXT_SQ = 92021;
UPDATE TB_MST_TEXT SET KOR = 'Unprotect', TAI = 'Unprotect' WHERE TEXT_SQ = 91028;
UPDATE TB_MST_TEXT SET KOR = 'The heroes were sold.', TAI = 'The heroes were sold.' WHERE TEXT_SQ = 92217;
UPDATE TB_MST_TEXT SET KOR = 'Not enough Crystals: a summon takes 3.\nBuy Crystals in the shop.', TAI = 'Not enough Crystals: a summon takes 3.\nBuy Crystals in the shop.' WHERE TEXT_SQ = 92292;
