-- Rows of the local database (see schema.sql): the few that the start and the lobby read.
-- ref_init_data's row is made from ref_init_data.json when the file is built.

-- The version the server's page/Start/getSqliteVersion.aspx names; InstallDB downloads the file
-- again whenever the two differ.
INSERT INTO bl_sqlite_ver (sqlite_ver) VALUES (1);

INSERT INTO ref_scene_info (scene_id, scene_name) VALUES
    (0, 'BattleScene'),
    (1, 'MainScene'),
    (2, 'MissionSelectScene'),
    (3, 'CardDeckScene');

-- Loading pictures shown between scenes, from the asset bundle GameTip (number 15).
INSERT INTO bl_loading_image (image_id, assetbundle_name, assetbundle_no, scene_id) VALUES
    (1, 'GameTip', 15, 0),
    (2, 'GameTip', 15, 0),
    (3, 'GameTip', 15, 1),
    (4, 'GameTip', 15, 2),
    (5, 'GameTip', 15, 3);

INSERT INTO ref_no_good_word (ng_word) VALUES
    ('운영자'),
    ('관리자'),
    ('admin');

INSERT INTO ref_field (field_id, field_npc1, field_npc1_level, field_npc2, field_npc2_level,
    field_npc3, field_npc3_level, field_npc4, field_npc4_level, field_npc5, field_npc5_level,
    field_npc6, field_npc6_level, reward_box_id, reward_box_probability, area_id, planet_id, stage_id) VALUES
    (1101011, 510001, 1, 510002, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 1, 1101, 110101),
    (1101012, 510001, 2, 510002, 2, 510003, 1, 0, 0, 0, 0, 0, 0, 0, 0, 1, 1101, 110101);

INSERT INTO ref_dialogue (dialogue_id, dialogue_chapter, dialogue_title, dialogue_background,
    area_id, planet_id, stage_id) VALUES
    (1, '1장', '출격', 1, 1, 1101, 110101),
    (101, 'Main Story', '1장 관측소', 1, 341101, 130101, 310101),
    (102, 'Main Story', '2장 보급 기지', 1, 341102, 130101, 310101),
    (103, 'Main Story', '3장 폐허 도시', 1, 341103, 130101, 310101),
    (151, 'Sub Story', '잃어버린 신호', 1, 341151, 130101, 310101),
    (301, '카드 스토리', '세라의 맹세', 1, 341301, 130101, 0),
    (305, '카드 스토리', '기사의 무덤', 1, 341305, 130101, 0);

INSERT INTO ref_dialogueContent (dialogueContent_id, dialogue_id, background_id, bgm_id, effect_id,
    sfx_id, dialogue_teller, character1_id, character1_state, character2_id, character2_state,
    character3_id, character3_state, dialogue_content) VALUES
    (1, 1, 1, 1, 0, 0, '오퍼레이터', 1, 1, 0, 0, 0, 0, '함장님, 출격 준비가 끝났습니다.'),
    (2, 1, 1, 1, 0, 0, '함장', 0, 0, 0, 0, 0, 0, '좋아, 출발하자.'),
    (3, 101, 1, 1, 0, 0, '오퍼레이터', 1, 1, 0, 0, 0, 0, '관측소에 적 신호가 잡혔습니다.'),
    (4, 102, 1, 1, 0, 0, '함장', 0, 0, 0, 0, 0, 0, '보급 기지를 되찾는다.'),
    (301, 301, 1, 1, 0, 0, '세라', 1, 1, 0, 0, 0, 0, '이 방패에 맹세했어. 아무도 잃지 않겠다고.'),
    (302, 301, 1, 1, 0, 0, '함장', 0, 0, 0, 0, 0, 0, '그 맹세, 나도 함께 지키지.'),
    (303, 305, 1, 1, 0, 0, '세라', 1, 1, 0, 0, 0, 0, '스승님, 이제 편히 쉬세요.');

INSERT INTO ref_card_profile (origin_id, name, age, height, balloon_comment, card_profile) VALUES
    (1110011, '레나', 19, 162, '잘 부탁해!', '함선의 선봉을 맡은 검사.'),
    (1110021, '카이', 21, 178, '목표 확인.', '원거리 사격을 맡은 저격수.'),
    (1110031, '미오', 17, 155, '맡겨줘!', '중화기를 다루는 포격수.');

INSERT INTO ref_tutorial (tutorial_id, tutorial_chapter, tutorial_title) VALUES
    (1, '튜토리얼 1', '첫 출격');

INSERT INTO ref_tutorial_dialogue (dialogue_id, tutorial_id, background_id, bgm_id, effect_id, sfx_id,
    teller, character1_id, character1_state, character2_id, character2_state, character3_id,
    character3_state, content) VALUES
    (1, 1, 1, 1, 0, 0, '오퍼레이터', 1, 1, 0, 0, 0, 0, '함장님, 첫 출격입니다.');

INSERT INTO ref_operator_comment (operator_comment_id, comment_type, operator_id, origin_id, image_id,
    operator_name, sound_id, likability_up, comment) VALUES
    (1, 1, 1, 900001, 1, '세라', 0, 0, '오늘도 힘내세요, 함장님.'),
    (2, 3, 1, 900001, 1, '세라', 0, 0, '축하드려요, 함장님!'),
    (3, 3, 2, 900002, 2, '리나', 0, 0, '임무 달성 신호 확인했어요!'),
    (4, 3, 3, 900003, 3, '유나', 0, 0, '다친 데는 없으시죠? 축하해요.');

INSERT INTO ref_operator_main_dialogue (operator_dialogue_id, dialogue_type, operator_id, origin_id,
    likability_type, sound_id, operator_image_id, comment) VALUES
    (1, 1, 1, 900001, 1, 0, 1, '어서 오세요, 함장님.'),
    (2, 1, 1, 900001, 2, 0, 1, '오늘도 함께해요, 함장님.'),
    (3, 1, 1, 900001, 3, 0, 1, '함장님을 기다리고 있었어요.'),
    (4, 1, 1, 900001, 4, 0, 1, '함장님 곁이라면 든든해요.'),
    (5, 1, 1, 900001, 5, 0, 1, '언제나 함장님 편이에요.'),
    (6, 5, 1, 900001, 1, 0, 1, '출격 준비 완료입니다.'),
    (7, 5, 1, 900001, 2, 0, 1, '출격 준비 끝났어요, 함장님.'),
    (8, 5, 1, 900001, 3, 0, 1, '이번 출격도 맡겨 주세요.'),
    (9, 5, 1, 900001, 4, 0, 1, '함장님과 함께라면 어디든요.'),
    (10, 5, 1, 900001, 5, 0, 1, '함께 가요, 함장님!'),
    (11, 1, 2, 900002, 1, 0, 2, '리나입니다. 통신 상태 양호해요.'),
    (12, 1, 2, 900002, 2, 0, 2, '함장님, 오늘도 잘 들려요.'),
    (13, 1, 2, 900002, 3, 0, 2, '함장님 목소리가 반가워요.'),
    (14, 1, 2, 900002, 4, 0, 2, '함장님 신호는 늘 제일 먼저 잡아요.'),
    (15, 1, 2, 900002, 5, 0, 2, '함장님 목소리만 들어도 좋아요.'),
    (16, 5, 2, 900002, 1, 0, 2, '항로 확인 끝났어요.'),
    (17, 5, 2, 900002, 2, 0, 2, '출격 항로 열어 둘게요.'),
    (18, 5, 2, 900002, 3, 0, 2, '통신은 제게 맡기고 출격하세요.'),
    (19, 5, 2, 900002, 4, 0, 2, '함장님 신호, 끝까지 놓치지 않을게요.'),
    (20, 5, 2, 900002, 5, 0, 2, '함장님, 무사히 돌아오세요!'),
    (21, 1, 3, 900003, 1, 0, 3, '유나예요. 몸은 괜찮으세요?'),
    (22, 1, 3, 900003, 2, 0, 3, '오늘도 무리하지 마세요, 함장님.'),
    (23, 1, 3, 900003, 3, 0, 3, '함장님 건강은 제가 챙길게요.'),
    (24, 1, 3, 900003, 4, 0, 3, '함장님이 오시니 마음이 놓여요.'),
    (25, 1, 3, 900003, 5, 0, 3, '함장님 곁은 제가 지킬게요.'),
    (26, 5, 3, 900003, 1, 0, 3, '구급 상자 챙겼어요.'),
    (27, 5, 3, 900003, 2, 0, 3, '출격 전에 점검 끝냈어요.'),
    (28, 5, 3, 900003, 3, 0, 3, '다치면 바로 불러 주세요.'),
    (29, 5, 3, 900003, 4, 0, 3, '함장님 뒤는 제가 맡을게요.'),
    (30, 5, 3, 900003, 5, 0, 3, '꼭 같이 돌아와요, 함장님!');

INSERT INTO ref_operator_messenger_dialogue (dialogueContent_id, dialogue_id, background_id, bgm_id,
    effect_id, sfx_id, dialogue_teller, operator_id, character1_id, character1_state, character2_id,
    character2_state, character3_id, character3_state, dialogue_content) VALUES
    (1, 1, 1, 1, 0, 0, '세라', 1, 1, 1, 0, 0, 0, 0, '새 임무가 도착했습니다.');

INSERT INTO ref_operator_dialogue_state (operator_id, name, normal, smile, serious, embarrassment, anger,
    sadness, contempt, shyness, scare, disappointment, weariness, annoyingness, seduction_1, seduction_2) VALUES
    (1, '세라', 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14);

INSERT INTO ref_cardSell (rare_type, luna, mc) VALUES
    (1, 500, 1),
    (2, 1500, 3);

INSERT INTO ref_tutorial (tutorial_id, tutorial_chapter, tutorial_title) VALUES
    (440301, '튜토리얼 1', '첫 출격'),
    (440302, '튜토리얼 1', '첫 출격'),
    (440305, '튜토리얼 2', '함선 귀환'),
    (440306, '튜토리얼 3', '카드 뽑기'),
    (440307, '튜토리얼 4', '카드 덱'),
    (440308, '튜토리얼 4', '카드 덱'),
    (440309, '튜토리얼 4', '카드 덱'),
    (440310, '튜토리얼 5', '아레스 출격'),
    (440312, '튜토리얼 5', '아레스 출격'),
    (440313, '튜토리얼 5', '아레스 출격'),
    (440314, '튜토리얼 6', '카드 뽑기'),
    (440315, '튜토리얼 7', '카드 덱'),
    (440316, '튜토리얼 7', '카드 덱'),
    (440317, '튜토리얼 7', '튜토리얼 완료');

INSERT INTO ref_tutorial_dialogue (dialogue_id, tutorial_id, background_id, bgm_id, effect_id, sfx_id,
    teller, character1_id, character1_state, character2_id, character2_state, character3_id,
    character3_state, content) VALUES
    (4403001, 440301, 661033, 0, 0, 0, '세라', 0, 0, 0, 0, 0, 0, '함장님, 적이 접근합니다. 모의 전투로 대응합니다.'),
    (4403002, 440302, 661033, 0, 0, 0, '세라', 0, 0, 0, 0, 0, 0, '모의 전투 완료. 함선으로 귀환합니다.'),
    (4403003, 440305, 661033, 0, 0, 0, '세라', 0, 0, 0, 0, 0, 0, '함장님, 전력을 보강할 시간입니다.'),
    (4403004, 440306, 661033, 0, 0, 0, '세라', 0, 0, 0, 0, 0, 0, '카드를 뽑아 전력을 보강하세요.'),
    (4403005, 440306, 661033, 0, 0, 0, '세라', 0, 0, 0, 0, 0, 0, '카드 뽑기 버튼을 눌러 주세요.'),
    (4403006, 440307, 661033, 0, 0, 0, '세라', 0, 0, 0, 0, 0, 0, '새 카드로 덱을 편성합니다.'),
    (4403007, 440308, 661033, 0, 0, 0, '세라', 0, 0, 0, 0, 0, 0, '빈 슬롯에 카드를 넣어 주세요.'),
    (4403008, 440309, 661033, 0, 0, 0, '세라', 0, 0, 0, 0, 0, 0, '편성 완료. 로비로 돌아갑니다.'),
    (4403009, 440310, 661033, 0, 0, 0, '세라', 0, 0, 0, 0, 0, 0, '아레스 행성으로 출격합니다.'),
    (4403010, 440312, 661033, 0, 0, 0, '세라', 0, 0, 0, 0, 0, 0, '전투를 시작합니다.'),
    (4403011, 440313, 661033, 0, 0, 0, '세라', 0, 0, 0, 0, 0, 0, '승리했습니다. 로비로 돌아갑니다.'),
    (4403012, 440314, 661033, 0, 0, 0, '세라', 0, 0, 0, 0, 0, 0, '한 번 더 카드를 뽑아 보세요.'),
    (4403013, 440315, 661033, 0, 0, 0, '세라', 0, 0, 0, 0, 0, 0, '새 카드로 덱을 다시 편성합니다.'),
    (4403014, 440316, 661033, 0, 0, 0, '세라', 0, 0, 0, 0, 0, 0, '빈 슬롯에 카드를 넣어 주세요.'),
    (4403015, 440317, 661033, 0, 0, 0, '세라', 0, 0, 0, 0, 0, 0, '튜토리얼을 마쳤습니다. 건투를 빕니다, 함장님.');

-- A card's stats rise by these for each level above 1 (growth_id: the card's rare_type).
INSERT INTO ref_growth_rate (growth_id, atk, def, hp, speed, cri) VALUES
    (1, 4, 3, 30, 0, 0),
    (2, 5, 4, 40, 0, 0),
    (3, 6, 5, 50, 0, 0),
    (4, 8, 6, 60, 0, 0);
