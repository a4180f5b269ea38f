-- SHDB.db: the game's local database (schema and a small seed). Built by the player (and tests)
-- from data/SHDB/*.sql in name order; this file runs first.

-- version of the patch files the client holds (LoadingControl compares it with the server's)
CREATE TABLE TB_PATCH_VERSION (PATCH_VER TEXT NOT NULL);
INSERT INTO TB_PATCH_VERSION VALUES ('1.0');

-- asset bundles loaded at start (FIRST_LOAD 'Y': instantiated in the loading scene)
CREATE TABLE TB_RESOURCE_LIST (
    RES_SQ INTEGER PRIMARY KEY AUTOINCREMENT,
    FILE_NAME TEXT NOT NULL UNIQUE,
    FIRST_LOAD TEXT NOT NULL DEFAULT 'N'
);

-- options (one row)
CREATE TABLE TBMB_OPTION (
    SOUND_BG TEXT NOT NULL DEFAULT 'Y',
    SOUND_EFFECT TEXT NOT NULL DEFAULT 'Y',
    AUTO_SKILL TEXT NOT NULL DEFAULT 'N',
    MENU_TUTO TEXT NOT NULL DEFAULT 'Y',
    GAME_TUTO TEXT NOT NULL DEFAULT 'Y',
    GAME_CLAUSE TEXT NOT NULL DEFAULT 'N'
);
INSERT INTO TBMB_OPTION VALUES ('Y', 'Y', 'N', 'Y', 'Y', 'N');

-- the player's member row (one row); mem_data keys are these names in lower case
CREATE TABLE TBMB_MEMBER (
    MEM_CD TEXT NOT NULL,
    MEM_NNM TEXT NOT NULL DEFAULT '',
    MAIN_CHR_SQ INTEGER NOT NULL DEFAULT 0,
    MEM_EXP_SQ INTEGER NOT NULL DEFAULT 1,
    MEM_EXP INTEGER NOT NULL DEFAULT 0,
    CURR_MAX_EXP INTEGER NOT NULL DEFAULT 0,
    MEM_GOLD INTEGER NOT NULL DEFAULT 0,
    MEM_CRYSTAL INTEGER NOT NULL DEFAULT 0,
    CURR_MANA INTEGER NOT NULL DEFAULT 0,
    MAX_MANA INTEGER NOT NULL DEFAULT 0,
    MANA_CHAN_DTTM TEXT NOT NULL DEFAULT '',
    INVEN_SIZE INTEGER NOT NULL DEFAULT 0,
    MAX_FND_CNT INTEGER NOT NULL DEFAULT 0,
    HONOR_POINT INTEGER NOT NULL DEFAULT 0,
    MEM_CURR_RANK INTEGER NOT NULL DEFAULT 1,
    MEM_CURR_MIS INTEGER NOT NULL DEFAULT 1,
    MEM_CURR_QST INTEGER NOT NULL DEFAULT 1,
    AVR_COST INTEGER NOT NULL DEFAULT 0,
    SLOT_LD_MHRO_SQ INTEGER NOT NULL DEFAULT 0,
    SLOT_MHRO_2_SQ INTEGER NOT NULL DEFAULT 0,
    SLOT_MHRO_3_SQ INTEGER NOT NULL DEFAULT 0,
    SLOT_MHRO_4_SQ INTEGER NOT NULL DEFAULT 0,
    SLOT_MHRO_5_SQ INTEGER NOT NULL DEFAULT 0,
    IS_REVIEW TEXT NOT NULL DEFAULT 'N',
    IS_RECOMM TEXT NOT NULL DEFAULT 'N'
);

-- the player's heroes (hero_data keys are these names in lower case, as the server stand-in sends them)
CREATE TABLE TBMB_HERO (
    MHRO_SQ INTEGER PRIMARY KEY,
    HRO_SQ INTEGER NOT NULL,
    HRO_ID TEXT NOT NULL DEFAULT '',
    HRO_NM_SQ INTEGER NOT NULL DEFAULT 0,
    ATTR_CD_NO TEXT NOT NULL DEFAULT '',
    CLS_LV_NO INTEGER NOT NULL DEFAULT 1,
    TRIBE_TYPE_NO TEXT NOT NULL DEFAULT '',
    CLS_TYPE_NO TEXT NOT NULL DEFAULT '',
    HRO_SEX TEXT NOT NULL DEFAULT '',
    LV_UP_TYPE_NO TEXT NOT NULL DEFAULT '',
    CURR_LV INTEGER NOT NULL DEFAULT 1,
    MAX_LV INTEGER NOT NULL DEFAULT 1,
    CURR_EXP INTEGER NOT NULL DEFAULT 0,
    MAX_EXP INTEGER NOT NULL DEFAULT 0,
    MAX_SOK INTEGER NOT NULL DEFAULT 0,
    SOK_CNT INTEGER NOT NULL DEFAULT 0,
    SOK_1_MHRO_SQ INTEGER NOT NULL DEFAULT 0,
    SOK_2_MHRO_SQ INTEGER NOT NULL DEFAULT 0,
    SOK_3_MHRO_SQ INTEGER NOT NULL DEFAULT 0,
    SOK_4_MHRO_SQ INTEGER NOT NULL DEFAULT 0,
    SOK_5_MHRO_SQ INTEGER NOT NULL DEFAULT 0,
    SELL_MONEY INTEGER NOT NULL DEFAULT 0,
    AD_HP INTEGER NOT NULL DEFAULT 0,
    AD_ATK INTEGER NOT NULL DEFAULT 0,
    AD_HEAL INTEGER NOT NULL DEFAULT 0,
    CURR_SKL_LV INTEGER NOT NULL DEFAULT 1,
    CURR_COST INTEGER NOT NULL DEFAULT 0,
    CURR_HP INTEGER NOT NULL DEFAULT 0,
    CURR_ATK INTEGER NOT NULL DEFAULT 0,
    CURR_HEAL INTEGER NOT NULL DEFAULT 0,
    CURR_DEF INTEGER NOT NULL DEFAULT 0,
    BSC_SKL_SQ INTEGER NOT NULL DEFAULT 0,
    LDR_SKL_SQ INTEGER NOT NULL DEFAULT 0,
    ATLAS_NM TEXT NOT NULL DEFAULT '',
    HRO_STATUS TEXT NOT NULL DEFAULT '',
    NEW_YN TEXT NOT NULL DEFAULT 'N',
    BONGIN_YN TEXT NOT NULL DEFAULT 'N',
    INS_DTTM TEXT NOT NULL DEFAULT ''
);

-- heroes the player has met (DOGAM_TYPE 1: seen in battle, 2: owned)
CREATE TABLE TBMB_DOGAM (
    HRO_SQ INTEGER PRIMARY KEY,
    DOGAM_TYPE INTEGER NOT NULL DEFAULT 1
);

CREATE TABLE TBMB_FRIEND (
    MEM_CD TEXT PRIMARY KEY,
    MEM_NNM TEXT NOT NULL DEFAULT '',
    MEM_EXP_SQ INTEGER NOT NULL DEFAULT 1,
    LDR_HRO_SQ INTEGER NOT NULL DEFAULT 0,
    FND_TYPE TEXT NOT NULL DEFAULT '',
    INS_DTTM TEXT NOT NULL DEFAULT ''
);

-- mail (columns as Page_MailBox writes and reads them)
CREATE TABLE TBMB_MAILBOX (
    MAIL_SQ INTEGER PRIMARY KEY,
    MAIL_TYPE TEXT NOT NULL DEFAULT '',
    SEND_TYPE TEXT NOT NULL DEFAULT '',
    MAIL_SUBJECT TEXT NOT NULL DEFAULT '',
    MAIL_CONTENT TEXT NOT NULL DEFAULT '',
    GIFT_CRYSTAL INTEGER NOT NULL DEFAULT 0,
    GIFT_GOLD INTEGER NOT NULL DEFAULT 0,
    GIFT_POINT INTEGER NOT NULL DEFAULT 0,
    GIFT_HRO_SQ INTEGER NOT NULL DEFAULT 0,
    SEND_MEM_CD TEXT NOT NULL DEFAULT '',
    SEND_MEM_NNM TEXT NOT NULL DEFAULT '',
    SEND_MEM_EXP_SQ INTEGER NOT NULL DEFAULT 0,
    LDR_HRO_SQ INTEGER NOT NULL DEFAULT 0,
    CURR_LV INTEGER NOT NULL DEFAULT 0,
    CURR_EXP INTEGER NOT NULL DEFAULT 0,
    MAX_EXP INTEGER NOT NULL DEFAULT 0,
    CURR_SKL_LV INTEGER NOT NULL DEFAULT 0,
    CURR_COST INTEGER NOT NULL DEFAULT 0,
    CURR_HP INTEGER NOT NULL DEFAULT 0,
    CURR_ATK INTEGER NOT NULL DEFAULT 0,
    CURR_HEAL INTEGER NOT NULL DEFAULT 0,
    AD_HP INTEGER,
    AD_ATK INTEGER,
    AD_HEAL INTEGER,
    READ_YN TEXT NOT NULL DEFAULT 'N',
    SEND_DTTM TEXT NOT NULL DEFAULT ''
);

-- the player's mission and quest progress (state 'ING' started, 'CLR' cleared)
CREATE TABLE TBMB_MISSION (
    MIS_SQ INTEGER PRIMARY KEY,
    MIS_STATE TEXT NOT NULL DEFAULT '',
    MIS_START_DTTM TEXT NOT NULL DEFAULT '',
    MIS_CLEAR_DTTM TEXT NOT NULL DEFAULT '',
    INS_DTTM TEXT NOT NULL DEFAULT '',
    UPT_DTTM TEXT NOT NULL DEFAULT ''
);

CREATE TABLE TBMB_QUEST (
    QST_SQ INTEGER PRIMARY KEY,
    MIS_SQ INTEGER NOT NULL,
    QST_STATE TEXT NOT NULL DEFAULT '',
    QST_START_DTTM TEXT NOT NULL DEFAULT '',
    QST_CLEAR_DTTM TEXT NOT NULL DEFAULT '',
    INS_DTTM TEXT NOT NULL DEFAULT '',
    UPT_DTTM TEXT NOT NULL DEFAULT ''
);

-- master: missions (MIS_TYPE 'N' normal, 'S' special, 'T' tutorial; TAG_ID is the list sprite)
CREATE TABLE TB_MST_MIS_INFO (
    MIS_SQ INTEGER PRIMARY KEY,
    MIS_NO INTEGER NOT NULL,
    MIS_NM_SQ INTEGER NOT NULL,
    MIS_TYPE TEXT NOT NULL,
    QST_CNT INTEGER NOT NULL,
    OPEN_YN TEXT NOT NULL DEFAULT 'Y',
    BONUS_GOLD INTEGER NOT NULL DEFAULT 0,
    BONUS_CRYSTAL INTEGER NOT NULL DEFAULT 0,
    USE_MANA INTEGER NOT NULL DEFAULT 0,
    MIS_RULE INTEGER NOT NULL DEFAULT 0,
    TAG_ID TEXT NOT NULL DEFAULT ''
);
INSERT INTO TB_MST_MIS_INFO VALUES (1, 1, 95001, 'N', 3, 'Y', 300, 1, 3, 0, 'mission_01');
INSERT INTO TB_MST_MIS_INFO VALUES (2, 2, 95002, 'N', 3, 'Y', 500, 1, 4, 0, 'mission_02');
INSERT INTO TB_MST_MIS_INFO VALUES (3, 3, 95003, 'N', 2, 'Y', 800, 2, 5, 0, 'mission_03');
INSERT INTO TB_MST_MIS_INFO VALUES (101, 1, 95101, 'S', 1, 'Y', 1000, 3, 10, 0, 'mission_sp01');

-- master: quests (QST_ATTR the enemies' element, QST_RANK the member rank that opens it)
CREATE TABLE TB_MST_QST_INFO (
    QST_SQ INTEGER PRIMARY KEY,
    MIS_SQ INTEGER NOT NULL,
    QST_NO INTEGER NOT NULL,
    QST_NM_SQ INTEGER NOT NULL,
    QST_ATTR TEXT NOT NULL DEFAULT '',
    QST_RULE_OP TEXT NOT NULL DEFAULT '0',
    ENTER_MANA INTEGER NOT NULL DEFAULT 0,
    QST_RANK INTEGER NOT NULL DEFAULT 1,
    STG_CNT INTEGER NOT NULL DEFAULT 3,
    BONUS_CRYSTAL INTEGER NOT NULL DEFAULT 0,
    BONUS_GOLD INTEGER NOT NULL DEFAULT 0,
    REWRD_EXP INTEGER NOT NULL DEFAULT 0,
    HS_REWRD_POINT INTEGER NOT NULL DEFAULT 0,
    OPEN_YN TEXT NOT NULL DEFAULT 'Y'
);
INSERT INTO TB_MST_QST_INFO VALUES (1, 1, 1, 96001, 'F', '0', 2, 1, 4, 0, 100, 20, 5, 'Y');
INSERT INTO TB_MST_QST_INFO VALUES (2, 1, 2, 96002, 'W', '0', 2, 2, 3, 0, 120, 25, 5, 'Y');
INSERT INTO TB_MST_QST_INFO VALUES (3, 1, 3, 96003, 'T', '0', 3, 3, 3, 1, 150, 30, 5, 'Y');
INSERT INTO TB_MST_QST_INFO VALUES (4, 2, 1, 96004, 'L', '0', 3, 4, 3, 0, 180, 35, 5, 'Y');
INSERT INTO TB_MST_QST_INFO VALUES (5, 2, 2, 96005, 'D', '0', 3, 5, 3, 0, 200, 40, 5, 'Y');
INSERT INTO TB_MST_QST_INFO VALUES (6, 2, 3, 96006, 'F', '0', 4, 6, 4, 1, 250, 45, 5, 'Y');
INSERT INTO TB_MST_QST_INFO VALUES (7, 3, 1, 96007, 'W', '0', 4, 7, 4, 0, 300, 50, 5, 'Y');
INSERT INTO TB_MST_QST_INFO VALUES (8, 3, 2, 96008, 'T', '0', 5, 8, 5, 1, 350, 60, 5, 'Y');
INSERT INTO TB_MST_QST_INFO VALUES (101, 101, 1, 96101, 'D', '0', 10, 1, 5, 3, 1000, 100, 10, 'Y');

-- master: stages of each quest (BOSS_YN '0' no boss); quest 1, the tutorial's, has 4: its skill step
-- clears stage 3, then its last texts lead to the boss
CREATE TABLE TB_MST_STG_INFO (
    STG_SQ INTEGER PRIMARY KEY,
    MIS_SQ INTEGER NOT NULL,
    QST_SQ INTEGER NOT NULL,
    STG_NO INTEGER NOT NULL,
    BOSS_YN TEXT NOT NULL DEFAULT '0',
    APPR_HRO_CNT INTEGER NOT NULL DEFAULT 1,
    DROP_GOLD INTEGER NOT NULL DEFAULT 0,
    HRO_KILL_GOLD INTEGER NOT NULL DEFAULT 0,
    STG_BG TEXT NOT NULL DEFAULT ''
);
INSERT INTO TB_MST_STG_INFO VALUES (1, 1, 1, 1, '0', 2, 10, 5, 'bg_field');
INSERT INTO TB_MST_STG_INFO VALUES (2, 1, 1, 2, '0', 3, 10, 5, 'bg_field');
INSERT INTO TB_MST_STG_INFO VALUES (3, 1, 1, 3, '0', 1, 10, 5, 'bg_field');
INSERT INTO TB_MST_STG_INFO VALUES (7, 1, 1, 4, '1', 1, 30, 20, 'bg_field');
INSERT INTO TB_MST_STG_INFO VALUES (4, 1, 2, 1, '0', 2, 12, 6, 'bg_lake');
INSERT INTO TB_MST_STG_INFO VALUES (5, 1, 2, 2, '0', 3, 12, 6, 'bg_lake');
INSERT INTO TB_MST_STG_INFO VALUES (6, 1, 2, 3, '1', 1, 35, 25, 'bg_lake');

-- master: player level table
CREATE TABLE TB_MST_EXP (
    EXP_SQ INTEGER PRIMARY KEY,
    NEED_EXP INTEGER NOT NULL,
    MAX_EXP INTEGER NOT NULL,
    MAX_MANA INTEGER NOT NULL,
    MAX_FND_DECK INTEGER NOT NULL
);
INSERT INTO TB_MST_EXP VALUES (1, 0, 100, 10, 10);
INSERT INTO TB_MST_EXP VALUES (2, 100, 250, 11, 10);
INSERT INTO TB_MST_EXP VALUES (3, 250, 450, 12, 11);
INSERT INTO TB_MST_EXP VALUES (4, 450, 700, 13, 11);
INSERT INTO TB_MST_EXP VALUES (5, 700, 1000, 14, 12);
INSERT INTO TB_MST_EXP VALUES (6, 1000, 1400, 15, 12);
INSERT INTO TB_MST_EXP VALUES (7, 1400, 1900, 16, 13);
INSERT INTO TB_MST_EXP VALUES (8, 1900, 2500, 17, 13);
INSERT INTO TB_MST_EXP VALUES (9, 2500, 3200, 18, 14);
INSERT INTO TB_MST_EXP VALUES (10, 3200, 4000, 19, 15);

-- master: the three main characters the player chooses from
CREATE TABLE TB_MST_MAINCHAR (
    MAIN_CHAR_SQ INTEGER PRIMARY KEY,
    NAME_SQ INTEGER NOT NULL,
    SPRITE_NAME TEXT NOT NULL
);
INSERT INTO TB_MST_MAINCHAR VALUES (1, 1, 'main_mini');
INSERT INTO TB_MST_MAINCHAR VALUES (2, 2, 'main_kai');
INSERT INTO TB_MST_MAINCHAR VALUES (3, 3, 'main_aria');

-- master: heroes (ATTR F fire, W water, T tree, L light, D dark; skills: the skill tables' SQ)
-- (the partners 53 and 55 of a new member's party: skill 9, a heal on the party each turn for 3 turns, and
-- skill 4, a poison on the enemies for 3 turns)
CREATE TABLE TB_MST_HERO (
    HRO_SQ INTEGER PRIMARY KEY,
    HRO_ID TEXT NOT NULL,
    HRO_NM_SQ INTEGER NOT NULL,
    ATTR TEXT NOT NULL,
    CLS_LV INTEGER NOT NULL DEFAULT 1,
    TRIBE_TYPE TEXT NOT NULL DEFAULT '',
    TENDENCY_TYPE TEXT NOT NULL DEFAULT 'ATK',
    COST INTEGER NOT NULL DEFAULT 1,
    CONTENT_SQ INTEGER NOT NULL DEFAULT 0,
    BSC_SKL_SQ INTEGER NOT NULL DEFAULT 0,
    LDR_SKL_SQ INTEGER NOT NULL DEFAULT 0,
    LV_UP_TYPE_NO TEXT NOT NULL DEFAULT '1',
    MAX_LV INTEGER NOT NULL DEFAULT 10,
    HP INTEGER NOT NULL,
    ATK INTEGER NOT NULL,
    HEAL INTEGER NOT NULL,
    DEF INTEGER NOT NULL DEFAULT 0,
    LV_UP_MIX_EXP INTEGER NOT NULL DEFAULT 0,
    LV_UP_MIX_COST INTEGER NOT NULL DEFAULT 0,
    EVO_1_HRO_SQ INTEGER NOT NULL DEFAULT 0,
    EVO_2_HRO_SQ INTEGER NOT NULL DEFAULT 0,
    EVO_3_HRO_SQ INTEGER NOT NULL DEFAULT 0,
    EVO_4_HRO_SQ INTEGER NOT NULL DEFAULT 0,
    EVO_5_HRO_SQ INTEGER NOT NULL DEFAULT 0,
    EVO_SQ INTEGER NOT NULL DEFAULT 0,
    EVO_COST INTEGER NOT NULL DEFAULT 0,
    ENCHANT_COST INTEGER NOT NULL DEFAULT 0,
    SELL_MONEY INTEGER NOT NULL DEFAULT 0,
    MAX_SOK INTEGER NOT NULL DEFAULT 0,
    HRO_SEX TEXT NOT NULL DEFAULT 'M',
    ATK_TURN INTEGER NOT NULL DEFAULT 1,
    SIZE_TYPE TEXT NOT NULL DEFAULT 'S',
    ATLAS_NM TEXT NOT NULL DEFAULT ''
);
INSERT INTO TB_MST_HERO (HRO_SQ, HRO_ID, HRO_NM_SQ, ATTR, CLS_LV, TRIBE_TYPE, TENDENCY_TYPE, COST, BSC_SKL_SQ, LDR_SKL_SQ, MAX_LV, HP, ATK, HEAL, LV_UP_MIX_EXP, LV_UP_MIX_COST, SELL_MONEY, MAX_SOK, HRO_SEX, ATLAS_NM) VALUES
    (1, 'F_ceasar_01_T3', 100000, 'F', 2, 'H', 'ATK', 4, 1, 0, 20, 65, 42, 11, 100, 200, 150, 2, 'M', 'hero_atlas_01'),
    (11, 'W_william_01_T3', 100010, 'W', 2, 'H', 'HP', 4, 2, 69, 20, 62, 42, 11, 100, 200, 150, 2, 'M', 'hero_atlas_01'),
    (178, 'T_robin_01_T4', 100177, 'T', 2, 'H', 'REC', 4, 3, 0, 20, 62, 42, 11, 100, 200, 150, 2, 'F', 'hero_atlas_02'),
    (51, 'F_dongdong_01_T4', 100050, 'F', 1, 'A', 'ATK', 2, 0, 0, 10, 39, 42, 9, 50, 100, 60, 1, 'M', 'hero_atlas_02'),
    (53, 'W_dongdong_01_T4', 100052, 'W', 1, 'A', 'HP', 2, 9, 0, 10, 71, 36, 11, 50, 100, 60, 1, 'M', 'hero_atlas_02'),
    (55, 'T_dongdong_01_T4', 100054, 'T', 1, 'A', 'HP', 2, 4, 0, 10, 71, 36, 11, 50, 100, 60, 1, 'M', 'hero_atlas_02');

-- texts: one row per id, a column per language in ELocale order (KOR, TAI); "\n" is a line break
CREATE TABLE TB_MST_TEXT (
    TEXT_SQ INTEGER PRIMARY KEY,
    KOR TEXT NOT NULL DEFAULT '',
    TAI TEXT NOT NULL DEFAULT ''
);
CREATE TEMP TABLE T_TEXT (TEXT_SQ INTEGER PRIMARY KEY, TXT TEXT NOT NULL);
INSERT INTO T_TEXT VALUES
    (1, 'Mini'),
    (2, 'Kai'),
    (3, 'Aria'),
    (50, 'Party'),
    (51, 'Heroes'),
    (52, 'Shop'),
    (53, 'Summon'),
    (55, 'More'),
    (100, 'Party'),
    (101, 'Level Up'),
    (102, 'Evolve'),
    (105, 'Buy Crystals'),
    (106, 'Refill Mana'),
    (107, 'Expand Inventory'),
    (112, 'Mailbox'),
    (114, 'Hero Book'),
    (116, 'Options'),
    (117, 'FAQ'),
    (122, 'Event Code'),
    (123, 'Sell'),
    (124, 'Inventory'),
    (10006, 'Special event now on!'),
    (70004, 'Honor Summon'),
    (90000, 'Sign Up'),
    (90007, 'Main character'),
    (90009, 'Times helped:'),
    (90010, 'Thank you for your help!'),
    (90011, 'Level'),
    (90013, 'Cost'),
    (90014, 'Skill'),
    (90015, 'Leader Skill'),
    (90019, 'Fire'),
    (90020, 'Water'),
    (90021, 'Tree'),
    (90022, 'Light'),
    (90023, 'Dark'),
    (90024, 'Balanced'),
    (90026, 'Turns'),
    (90030, 'Runes'),
    (90031, 'Gold held:'),
    (90037, 'Friend Request'),
    (90038, 'Heroes held'),
    (90040, 'Gold needed'),
    (90045, 'Selected'),
    (90046, 'Sale price'),
    (90048, 'Crystals'),
    (90049, 'Honor held:'),
    (90053, 'Received'),
    (90059, ' slots'),
    (90061, 'None'),
    (90062, 'In party'),
    (90077, 'Friend Help'),
    (90078, 'Attack'),
    (90079, 'Health'),
    (90080, 'Recovery'),
    (90081, 'Search'),
    (90082, 'Balanced'),
    (90090, 'Mana'),
    (90093, 'Ends in'),
    (90094, '{0} days'),
    (90095, '{0} hours'),
    (90096, '{0} minutes'),
    (90097, 'Attendance'),
    (90101, 'Special Missions'),
    (90107, '{0} Crystals'),
    (90120, 'cleared'),
    (91001, 'Yes'),
    (91002, 'No'),
    (91005, 'Cancel'),
    (91011, 'Sort'),
    (91012, 'ATK'),
    (91013, 'HP'),
    (91014, 'REC'),
    (91015, 'Element'),
    (91018, 'Obtained'),
    (91024, 'New'),
    (91028, 'Empty'),
    (91031, 'Write'),
    (91034, 'Accept'),
    (91035, 'Refuse'),
    (91036, 'Read'),
    (91040, 'Gifts'),
    (91041, 'Delete'),
    (91048, 'E-mail Login'),
    (91049, 'Log Out'),
    (91050, 'Buy'),
    (91055, 'Community'),
    (91056, 'Friends'),
    (91057, 'Ranking'),
    (91058, 'Notices'),
    (91065, 'One free summon a day.'),
    (91066, 'Single Summon'),
    (91067, 'Receive All'),
    (91068, 'Gifts'),
    (91138, 'Crystals held:'),
    (92003, 'Use this name?'),
    (92005, 'Please enter a name.'),
    (92006, 'Choose [r]?\n\nThe main character cannot be changed later.'),
    (92007, 'Leave this battle?'),
    (92008, 'Rewards of this battle will be lost.'),
    (92010, 'Max mana +{0}'),
    (92011, 'Friend slots +{0}'),
    (92012, 'Use {0} Crystals?'),
    (92013, 'The battle continues with full health.'),
    (92014, 'Not enough {0}.'),
    (92015, 'Buy {0}?'),
    (92016, 'Your friend''s hero helped you.'),
    (92017, 'Send a {0}?'),
    (92018, 'Help reward'),
    (92019, 'Honor Points: {0}'),
    (92020, 'Choose the hero to level up.'),
    (92021, 'Choose the hero to evolve.'),
    (92022, 'Choose up to five heroes to use as material.'),
    (92026, 'Choose a hero to evolve first.'),
    (92029, 'Sell for {0} Gold?'),
    (92030, 'Your hero inventory is full'),
    (92031, 'Sell heroes or expand the inventory.'),
    (92032, 'Mana is fully refilled.'),
    (92033, 'Add {0} hero slots?'),
    (92034, 'Current slots:'),
    (92035, 'Summon one hero with Honor Points?'),
    (92036, 'Summon one hero with Crystals?'),
    (92037, 'Required'),
    (92059, 'Names may use letters and digits only.'),
    (92062, 'Could not reach the server. Try again?'),
    (92074, 'You received {0} for your recommendation.'),
    (92075, 'Thank you!'),
    (92079, 'Enter an event code.'),
    (92090, 'You received {0}.'),
    (92091, 'The purchase was cancelled.'),
    (92092, 'Invalid request.'),
    (92097, 'Enjoying the game?'),
    (92098, 'Please leave a review.'),
    (92099, 'Reward for a review:{0}{1}'),
    (92100, 'Drag a bubble to swap it with its neighbour.'),
    (92106, 'Line up three of the same colour to attack.'),
    (92107, 'Each colour powers heroes of its element.'),
    (92108, 'Heart bubbles restore health.'),
    (92109, 'Longer chains deal more damage.'),
    (92110, 'Combos raise the attack of the whole party.'),
    (92111, 'Enemies attack when their counter reaches zero.'),
    (92112, 'Water beats Fire, Fire beats Tree, Tree beats Water.'),
    (92114, 'Light and Dark beat each other.'),
    (92115, 'Tap a hero with a full gauge to use a skill.'),
    (92116, 'The leader''s skill works for the whole battle.'),
    (92117, 'Defeat the boss to clear the quest.'),
    (92118, 'Well done! The tutorial is over.'),
    (92119, 'Mana is already full.'),
    (92120, 'Not enough mana to enter.'),
    (92122, 'This hero cannot evolve.'),
    (92123, 'Material heroes are missing.'),
    (92124, 'Not enough Gold.'),
    (92126, 'Choose heroes to use as material.'),
    (92127, 'This hero is already at its maximum level.'),
    (92139, 'Your recommendation code:'),
    (92140, 'Share it with your friends.'),
    (92144, 'Current points'),
    (92149, 'Current Crystals'),
    (92153, 'Type: '),
    (92206, 'Delete the selected mail?'),
    (92207, 'No mail.'),
    (92213, 'Heroes in the party and protected heroes cannot be sold.'),
    (92214, 'Log out now?'),
    (92215, 'The hero inventory is over its limit.'),
    (92216, 'Gold short'),
    (92217, 'Choose heroes to sell.'),
    (92224, 'Level up succeeded!'),
    (92225, 'Great success!'),
    (92226, 'Restore the account with this name?'),
    (92227, 'Progress on this device will be replaced.'),
    (92229, 'Names may not contain symbols or spaces.'),
    (92230, 'Please enter the name to restore.'),
    (92232, 'Quit the game?'),
    (92240, 'Tip: Match five bubbles in a row for a big attack.'),
    (92241, 'Tip: Heroes of the attacking element deal more damage.'),
    (92242, 'Tip: Level up heroes with material heroes.'),
    (92243, 'Tip: Evolve heroes at their maximum level.'),
    (92244, 'Tip: Mana refills over time.'),
    (92245, 'Tip: Friends can help you in battle.'),
    (92246, 'Tip: The leader skill changes the whole party.'),
    (92247, 'Tip: Check your mailbox for gifts.'),
    (92248, 'Tip: Special missions give extra rewards.'),
    (92249, 'Tip: Heart bubbles heal the party.'),
    (92250, 'Tip: Long combos raise your attack.'),
    (92251, 'Tip: Watch the enemy turn counter.'),
    (92252, 'Tip: Save skills for the boss.'),
    (92253, 'Tip: Bring heroes of many elements.'),
    (92254, 'Tip: Sell heroes you do not need for Gold.'),
    (92255, 'Tip: Expand your inventory to hold more heroes.'),
    (92256, 'Tip: Honor Points come from helping friends.'),
    (92257, 'Tip: Crystals can continue a lost battle.'),
    (92258, 'Tip: New heroes appear in the Hero Book.'),
    (92259, 'Tip: Cleared quests open new ones.'),
    (92260, 'Tip: Bosses hit harder than other enemies.'),
    (92261, 'Tip: Recovery heroes heal more from hearts.'),
    (92262, 'Tip: Skills need some turns to charge.'),
    (92263, 'Tip: A full party is stronger.'),
    (92264, 'Tip: Events raise Gold and experience.'),
    (92265, 'Tip: Try the auto skill option.'),
    (92266, 'Tip: Your level raises maximum mana.'),
    (92267, 'Tip: Log in every day for rewards.'),
    (92268, 'Tip: Summon heroes with Honor Points.'),
    (92269, 'Tip: Plan your moves before you drag.'),
    (92270, 'Home'),
    (92271, 'Progress'),
    (92272, ' pts'),
    (92273, ' place'),
    (92275, 'Attendance Check'),
    (92292, 'No free summon is left today.'),
    (95001, 'Green Meadow'),
    (95002, 'Blue Lake'),
    (95003, 'Dark Forest'),
    (95101, 'Tiger Hunt'),
    (96001, 'First Steps'),
    (96002, 'By the River'),
    (96003, 'Old Tree'),
    (96004, 'Shining Shore'),
    (96005, 'Night Waters'),
    (96006, 'Lake Guardian'),
    (96007, 'Forest Edge'),
    (96008, 'Heart of the Forest'),
    (96101, 'Tiger Den'),
    (100000, 'Ceasar'),
    (100010, 'William'),
    (100026, 'A brave girl with a fire sword.'),
    (100031, 'A calm boy who guards with water.'),
    (100036, 'A cheerful archer of the forest.'),
    (100050, 'Fire Dongdong'),
    (100052, 'Water Dongdong'),
    (100054, 'Tree Dongdong'),
    (100177, 'Robin'),
    (100400, 'The server is under maintenance. Please try again later.'),
    (100403, 'Return to the title screen?'),
    (100404, 'Please close the watch first.'),
    (100405, 'OK'),
    (100407, ' Points'),
    (100408, 'Price: ');
INSERT INTO TB_MST_TEXT (TEXT_SQ, KOR, TAI) SELECT TEXT_SQ, TXT, TXT FROM T_TEXT;
DROP TABLE T_TEXT;
