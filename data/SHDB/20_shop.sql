-- SHDB.db: the shop tables (ShopManager reads them).
-- Crystal packs sold for money: CHG_SQ is the product id the store and the server's charge_item
-- know (the server stand-in gives the same crystals for each id), PRICE a whole number in the
-- store's currency.
CREATE TABLE TB_MST_CHG_INFO (
    CHG_SQ TEXT PRIMARY KEY,
    CRYSTAL_CNT INTEGER NOT NULL,
    PRICE TEXT NOT NULL,
    SORT_NO INTEGER NOT NULL DEFAULT 0
);
INSERT INTO TB_MST_CHG_INFO (CHG_SQ, CRYSTAL_CNT, PRICE, SORT_NO) VALUES
    ('1', 5, '1100', 1),
    ('2', 12, '2200', 2),
    ('3', 25, '4400', 3),
    ('4', 55, '8800', 4),
    ('5', 120, '16500', 5);

-- Goods bought with crystals: CONTI continue a battle, M_REC refill the mana, IN_EX more hero
-- slots. GD_CRYSTAL is the crystals spent, GD_VALUE what one buys (turns for CONTI, slots for IN_EX).
CREATE TABLE TB_MST_GD_INFO (
    GD_CD TEXT PRIMARY KEY,
    GD_VALUE INTEGER NOT NULL DEFAULT 0,
    GD_CRYSTAL INTEGER NOT NULL
);
INSERT INTO TB_MST_GD_INFO (GD_CD, GD_VALUE, GD_CRYSTAL) VALUES
    ('CONTI', 1, 1),
    ('M_REC', 0, 1),
    ('IN_EX', 5, 1);
