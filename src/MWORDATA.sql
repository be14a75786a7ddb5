-- The catalogue database that DBEngine reads; the build turns it into MWORDATA.MDB (SQLite,
-- opened through the stand-in ODBC driver in stubs/odbc).
CREATE TABLE BD1 (ID_ART INTEGER, ID_FAM INTEGER);
CREATE TABLE B00I (ID_ART INTEGER, COD_ART TEXT);
CREATE TABLE B00E (ID_ART INTEGER, COD_ART TEXT);
CREATE TABLE K1I (ID_SERIE INTEGER);
CREATE TABLE KLM (ID_SERIE INTEGER, ID_ATTR INTEGER, ID_VALORE INTEGER);
CREATE TABLE KBD (ID_SERIE INTEGER, ID_ITEM INTEGER);
CREATE TABLE M1I (ID_ATTR INTEGER, ID_VALORE INTEGER, CODICE TEXT, DESCRIZIONE TEXT);
CREATE TABLE M1E (ID_ATTR INTEGER, ID_VALORE INTEGER, CODICE TEXT, DESCRIZIONE TEXT);
CREATE TABLE L1I (ID_ATTR INTEGER, TITOLO TEXT);
CREATE TABLE KL1 (ID_SERIE INTEGER, ID_ATTR INTEGER, ORDINE INTEGER);

-- Articles found directly by code: the Italian and the English tables share 1 and 2.
INSERT INTO B00I VALUES (1, '0950322100'), (2, '0950402200'), (3, '0951632050');
INSERT INTO B00E VALUES (1, '0950322100'), (2, '0950402200'), (4, '0958000100');
INSERT INTO BD1 VALUES (1, 1101), (2, 1211), (3, 1291), (4, 1491);

-- Attributes and their values (codes are the same in both languages).
INSERT INTO L1I VALUES (1, 'Alesaggio'), (2, 'Corsa'), (3, 'Ammortizzo');
INSERT INTO M1I VALUES (1, 1, '032', 'Alesaggio 32'), (1, 2, '050', 'Alesaggio 50'), (1, 3, '063', 'Alesaggio 63'),
                       (1, 4, '0008', 'Alesaggio 8'), (2, 1, '0100', 'Corsa 100'), (2, 2, '0050', 'Corsa 50'),
                       (3, 1, 'A', 'Ammortizzato');
INSERT INTO M1E VALUES (1, 1, '032', 'Bore 32'), (1, 2, '050', 'Bore 50'), (1, 3, '063', 'Bore 63'),
                       (1, 4, '0008', 'Bore 8'), (2, 1, '0100', 'Stroke 100'), (2, 2, '0050', 'Stroke 50'),
                       (3, 1, 'A', 'Cushioned');

-- Series, the attributes in their order, their values and their items (the families).
-- 110: bore, stroke.             Item 1101.
-- 121: bore, stroke, cushion.    Item 1211.
-- 129: bore, stroke.             Items 1291 and 1292, which no parameter tells apart.
-- 131: bore only (code 0008).    Item 1311: its one row is the first of the ordered result.
-- 149: bore (0008), stroke.      Item 1491.
INSERT INTO K1I VALUES (110), (121), (129), (131), (149);
INSERT INTO KL1 VALUES (110, 1, 1), (110, 2, 2),
                       (121, 1, 1), (121, 2, 2), (121, 3, 3),
                       (129, 1, 1), (129, 2, 2),
                       (131, 1, 1),
                       (149, 1, 1), (149, 2, 2);
INSERT INTO KLM VALUES (110, 1, 1), (110, 1, 2), (110, 2, 1),
                       (121, 1, 1), (121, 2, 1), (121, 3, 1),
                       (129, 1, 3), (129, 2, 2),
                       (131, 1, 4),
                       (149, 1, 4), (149, 2, 1);
INSERT INTO KBD VALUES (110, 1101), (121, 1211), (129, 1291), (129, 1292), (131, 1311), (149, 1491);
