-- swdic.sql: the small sample dictionary that ships beside DalveVex.exe as swdic.db (sample data).
-- tools/MakeData runs this text, then adds the SymbolSize rows of every symbol code (every
-- variation, fill and rotation, at the placeholder box size) and sets each spelled sign's Width and
-- Height to the extent of its symbols.
--
-- Signs:  1 父      plain, with meanings in Translation
--         2 母      plain, with meanings in Translation
--         3 両親    compound of 父 and 母 (Compounds rows, no spelling of its own)
--         4 見る_目 tagged: Gloss 見る, Tag 目 (written gloss_tag in a transcription)
--         5 パパ    alias: StdGloss 父, no spelling of its own
--         6 グー    handshape sign (forHandshape = 1), used as 父[グー] in a transcription
-- A transcription such as "父 母" (Shift_JIS) turns into SWML with SWGen on this dictionary.

CREATE TABLE Signs (
    SignID INTEGER PRIMARY KEY,
    Gloss TEXT,
    Tag TEXT,
    StdGloss TEXT,
    IsCompound BOOLEAN DEFAULT 0,
    Yomi TEXT,
    Handshape TEXT,
    dHandshape TEXT,
    Position TEXT,
    Src TEXT,
    Dest TEXT,
    Modifier TEXT,
    NMS TEXT,
    Width INTEGER DEFAULT 0,
    Height INTEGER DEFAULT 0,
    InflectionType INTEGER DEFAULT 0,
    ModificationType INTEGER DEFAULT 0,
    forHandshape INTEGER DEFAULT 0,
    Comment TEXT,
    CreationTime INTEGER,
    ModificationTime INTEGER);

-- SSS is category-group-symbol-variation-fill-rotation, as SSS.ToString writes it.
CREATE TABLE Spelling (
    SignID INTEGER,
    SubID INTEGER,
    Sign TEXT,
    SSS TEXT,
    pos_x INTEGER,
    pos_y INTEGER,
    hand INTEGER DEFAULT 0,
    changeableHand INTEGER DEFAULT 0,
    turnableArrow INTEGER DEFAULT 0,
    modifiableArrow INTEGER DEFAULT 0,
    PRIMARY KEY (SignID, SubID));

-- A sign may have several meanings, so SignID is not unique here.
CREATE TABLE Translation (SignID INTEGER, Japanese TEXT);
CREATE INDEX transIndex ON Translation(SignID);

CREATE TABLE Compounds (
    CompoundID INTEGER,
    ConstituentID INTEGER,
    ComponentOrder INTEGER,
    Gloss TEXT,
    PRIMARY KEY (CompoundID, ComponentOrder));

CREATE TABLE SymbolSize (SSS TEXT PRIMARY KEY, Width INTEGER, Height INTEGER);

-- Read by SWGen for non-manual markers and modifiers; empty in this sample.
CREATE TABLE NMS (NMS TEXT, SSS TEXT, pos_x INTEGER, pos_y INTEGER, hand INTEGER DEFAULT 0);
CREATE TABLE Modifier (Modifier TEXT, type TEXT, AddSymbol TEXT, pos_x INTEGER, pos_y INTEGER);
CREATE TABLE ModifierWithGloss (Gloss TEXT, Modifier TEXT, AddSymbol TEXT, pos_x INTEGER, pos_y INTEGER);

INSERT INTO Signs (SignID, Gloss, Tag, StdGloss, IsCompound, Yomi, forHandshape, Comment, CreationTime, ModificationTime) VALUES
    (1, '父',   '',   '',   0, 'ちち',     0, '',     1704067200, 1704067200),
    (2, '母',   '',   '',   0, 'はは',     0, '',     1704067200, 1704067200),
    (3, '両親', '',   '',   1, 'りょうしん', 0, '',     1704067200, 1704067200),
    (4, '見る', '目', '',   0, 'みる',     0, '',     1704067200, 1704067200),
    (5, 'パパ', '',   '父', 0, 'ぱぱ',     0, '',     1704067200, 1704067200),
    (6, 'グー', '',   '',   0, 'ぐー',     1, '手形', 1704067200, 1704067200);

INSERT INTO Spelling (SignID, SubID, Sign, SSS, pos_x, pos_y, hand, changeableHand) VALUES
    (1, 1, '父',   '04-01-001-01-01-01', 60, 30, 0, 0),
    (1, 2, '父',   '01-01-001-01-01-01', 90, 55, 1, 1),
    (1, 3, '父',   '02-01-001-01-01-01', 85, 40, 0, 0),
    (2, 1, '母',   '04-01-001-01-01-01', 60, 30, 0, 0),
    (2, 2, '母',   '01-02-001-01-01-01', 90, 55, 1, 1),
    (2, 3, '母',   '02-01-001-01-01-01', 85, 40, 0, 0),
    (4, 1, '見る', '04-02-001-01-01-01', 60, 30, 0, 0),
    (4, 2, '見る', '01-04-001-01-01-01', 85, 60, 1, 0),
    (4, 3, '見る', '02-05-001-01-01-01', 90, 85, 0, 0),
    (6, 1, 'グー', '01-03-001-01-01-01', 65, 65, 1, 0);

INSERT INTO Translation (SignID, Japanese) VALUES
    (1, 'お父さん'),
    (1, '父親'),
    (2, 'お母さん'),
    (2, '母親'),
    (3, '親'),
    (4, '見物');

INSERT INTO Compounds (CompoundID, ConstituentID, ComponentOrder, Gloss) VALUES
    (3, 1, 1, '両親'),
    (3, 2, 2, '両親');
