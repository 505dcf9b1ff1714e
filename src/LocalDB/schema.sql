-- The local database GAIA5_LocalDB.sqlite: the tables and columns that LocalDatabaseAccess reads.
-- The game server stand-in (stubs/GameServer) builds the file from this schema, rows.sql and
-- ref_init_data.json, and serves it under DownloadContents/.

CREATE TABLE bl_sqlite_ver (
    sqlite_ver INTEGER NOT NULL
);

-- The reference data, read once at start by LoadRefInitData (first row only).
CREATE TABLE ref_init_data (
    ref_ver INTEGER NOT NULL,
    ref_data BLOB NOT NULL,
    ts_data TEXT NOT NULL
);

CREATE TABLE ref_scene_info (
    scene_id INTEGER PRIMARY KEY,
    scene_name TEXT NOT NULL
);

CREATE TABLE bl_loading_image (
    image_id INTEGER NOT NULL,
    assetbundle_name TEXT NOT NULL,
    assetbundle_no INTEGER NOT NULL,
    scene_id INTEGER NOT NULL
);

CREATE TABLE ref_no_good_word (
    ng_word TEXT NOT NULL
);

CREATE TABLE ref_field (
    field_id INTEGER PRIMARY KEY,
    field_npc1 INTEGER NOT NULL, field_npc1_level INTEGER NOT NULL,
    field_npc2 INTEGER NOT NULL, field_npc2_level INTEGER NOT NULL,
    field_npc3 INTEGER NOT NULL, field_npc3_level INTEGER NOT NULL,
    field_npc4 INTEGER NOT NULL, field_npc4_level INTEGER NOT NULL,
    field_npc5 INTEGER NOT NULL, field_npc5_level INTEGER NOT NULL,
    field_npc6 INTEGER NOT NULL, field_npc6_level INTEGER NOT NULL,
    reward_box_id INTEGER NOT NULL,
    reward_box_probability INTEGER NOT NULL,
    area_id INTEGER NOT NULL,
    planet_id INTEGER NOT NULL,
    stage_id INTEGER NOT NULL
);

CREATE TABLE ref_dialogue (
    dialogue_id INTEGER PRIMARY KEY,
    dialogue_chapter TEXT NOT NULL,
    dialogue_title TEXT NOT NULL,
    dialogue_background INTEGER NOT NULL,
    area_id INTEGER NOT NULL,
    planet_id INTEGER NOT NULL,
    stage_id INTEGER NOT NULL
);

CREATE TABLE ref_dialogueContent (
    dialogueContent_id INTEGER PRIMARY KEY,
    dialogue_id INTEGER NOT NULL,
    background_id INTEGER NOT NULL,
    bgm_id INTEGER NOT NULL,
    effect_id INTEGER NOT NULL,
    sfx_id INTEGER NOT NULL,
    dialogue_teller TEXT NOT NULL,
    character1_id INTEGER NOT NULL, character1_state INTEGER NOT NULL,
    character2_id INTEGER NOT NULL, character2_state INTEGER NOT NULL,
    character3_id INTEGER NOT NULL, character3_state INTEGER NOT NULL,
    dialogue_content TEXT NOT NULL
);

CREATE TABLE ref_card_profile (
    origin_id INTEGER PRIMARY KEY,
    name TEXT NOT NULL,
    age INTEGER NOT NULL,
    height INTEGER NOT NULL,
    balloon_comment TEXT NOT NULL,
    card_profile TEXT NOT NULL
);

CREATE TABLE ref_tutorial (
    tutorial_id INTEGER PRIMARY KEY,
    tutorial_chapter TEXT NOT NULL,
    tutorial_title TEXT NOT NULL
);

CREATE TABLE ref_tutorial_dialogue (
    dialogue_id INTEGER PRIMARY KEY,
    tutorial_id INTEGER NOT NULL,
    background_id INTEGER NOT NULL,
    bgm_id INTEGER NOT NULL,
    effect_id INTEGER NOT NULL,
    sfx_id INTEGER NOT NULL,
    teller TEXT NOT NULL,
    character1_id INTEGER NOT NULL, character1_state INTEGER NOT NULL,
    character2_id INTEGER NOT NULL, character2_state INTEGER NOT NULL,
    character3_id INTEGER NOT NULL, character3_state INTEGER NOT NULL,
    content TEXT NOT NULL
);

CREATE TABLE ref_dummy_card (
    rank INTEGER NOT NULL,
    name TEXT NOT NULL,
    card_uid INTEGER NOT NULL,
    player_uid INTEGER NOT NULL,
    card_id INTEGER NOT NULL,
    origin_id INTEGER NOT NULL,
    rare_type INTEGER NOT NULL,
    attribute INTEGER NOT NULL,
    card_level INTEGER NOT NULL,
    state_type INTEGER NOT NULL,
    enhance_cnt INTEGER NOT NULL,
    enhance_bpoint INTEGER NOT NULL,
    cur_exp INTEGER NOT NULL,
    atk INTEGER NOT NULL,
    def INTEGER NOT NULL,
    hp INTEGER NOT NULL,
    speed INTEGER NOT NULL,
    cri INTEGER NOT NULL,
    awake_point_date TEXT NOT NULL,
    awake_point INTEGER NOT NULL,
    skill1_id INTEGER NOT NULL, skill1_level INTEGER NOT NULL,
    skill2_id INTEGER NOT NULL, skill2_level INTEGER NOT NULL,
    support_card INTEGER NOT NULL,
    passive_skill_id INTEGER NOT NULL,
    equipment_weapon INTEGER NOT NULL,
    equipment_defense INTEGER NOT NULL,
    equipment_accessory1 INTEGER NOT NULL,
    equipment_accessory2 INTEGER NOT NULL,
    getTime TEXT NOT NULL,
    checkCard INTEGER NOT NULL
);

CREATE TABLE ref_raidboss_dialogue (
    raidboss_id INTEGER NOT NULL,
    dialogue_type INTEGER NOT NULL,
    dialogue_text TEXT NOT NULL
);

CREATE TABLE ref_skill_prefab (
    skill_id INTEGER PRIMARY KEY,
    resource_name TEXT NOT NULL
);

CREATE TABLE ref_operator_comment (
    operator_comment_id INTEGER PRIMARY KEY,
    comment_type INTEGER NOT NULL,
    operator_id INTEGER NOT NULL,
    origin_id INTEGER NOT NULL,
    image_id INTEGER NOT NULL,
    operator_name TEXT NOT NULL,
    sound_id INTEGER NOT NULL,
    likability_up INTEGER NOT NULL,
    comment TEXT NOT NULL
);

CREATE TABLE ref_operator_main_dialogue (
    operator_dialogue_id INTEGER PRIMARY KEY,
    dialogue_type INTEGER NOT NULL,
    operator_id INTEGER NOT NULL,
    origin_id INTEGER NOT NULL,
    likability_type INTEGER NOT NULL,
    sound_id INTEGER NOT NULL,
    operator_image_id INTEGER NOT NULL,
    comment TEXT NOT NULL
);

CREATE TABLE ref_operator_messenger_dialogue (
    dialogueContent_id INTEGER PRIMARY KEY,
    dialogue_id INTEGER NOT NULL,
    background_id INTEGER NOT NULL,
    bgm_id INTEGER NOT NULL,
    effect_id INTEGER NOT NULL,
    sfx_id INTEGER NOT NULL,
    dialogue_teller TEXT NOT NULL,
    operator_id INTEGER NOT NULL,
    character1_id INTEGER NOT NULL, character1_state INTEGER NOT NULL,
    character2_id INTEGER NOT NULL, character2_state INTEGER NOT NULL,
    character3_id INTEGER NOT NULL, character3_state INTEGER NOT NULL,
    dialogue_content TEXT NOT NULL
);

CREATE TABLE ref_operator_dialogue_state (
    operator_id INTEGER PRIMARY KEY,
    name TEXT NOT NULL,
    normal INTEGER NOT NULL,
    smile INTEGER NOT NULL,
    serious INTEGER NOT NULL,
    embarrassment INTEGER NOT NULL,
    anger INTEGER NOT NULL,
    sadness INTEGER NOT NULL,
    contempt INTEGER NOT NULL,
    shyness INTEGER NOT NULL,
    scare INTEGER NOT NULL,
    disappointment INTEGER NOT NULL,
    weariness INTEGER NOT NULL,
    annoyingness INTEGER NOT NULL,
    seduction_1 INTEGER NOT NULL,
    seduction_2 INTEGER NOT NULL
);

CREATE TABLE ref_cardSell (
    rare_type INTEGER PRIMARY KEY,
    luna INTEGER NOT NULL,
    mc INTEGER NOT NULL
);

-- Per-level growth of a card's base stats, one row a rarity (growth_id is ref_card.rare_type).
CREATE TABLE ref_growth_rate (
    growth_id INTEGER PRIMARY KEY,
    atk REAL NOT NULL,
    def REAL NOT NULL,
    hp REAL NOT NULL,
    speed REAL NOT NULL,
    cri REAL NOT NULL
);
