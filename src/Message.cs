/// <summary>
/// Holds the game's user-facing message text, mostly Korean with a few English lines, as public
/// string fields on one lazily created object reached through the static Ins property. The first
/// read of Ins constructs the object, which runs every field initializer at once; later reads
/// return that same object, so all callers share one set of strings. The fields are ordinary
/// mutable instance fields, so assigning one through Ins changes the text every later reader gets.
/// Many strings embed bracketed six-digit hex tokens or `\n` breaks, and some start or end
/// mid-sentence, so callers compose them with names, counts or other fields before display.
/// </summary>
public class Message
{
	/// <summary>
	/// An English login error; the exclamation marks and spaces are part of the text, so any caller
	/// that compares or trims it sees them verbatim.
	/// </summary>
	public string LOGIN_MSG2 = "! Invalid password !";
	/// <summary>
	/// TOUCH_TO_SCREEN further down holds a Korean prompt with the same meaning, so editing one of
	/// these two leaves the other unchanged.
	/// </summary>
	public string POPUP_TOUCHMSG = "Tap to Continue";		//화면을 터치 하세요.



	/// <summary>
	/// Like every field here, this string is assigned when the shared instance is built on the
	/// first read of Ins, not when the class is first loaded.
	/// </summary>
	public string DOWNLOADASSET_DIFFERENT_VERSION = "버전 정보가 달라 게임을 실행할 수 없습니다.";
	/// <summary>
	/// The `\n` escape splits the text into two lines: the first says the network is not connected,
	/// the second asks the user to check it and continue.
	/// </summary>
	public string CONNECT_STATUS_PROBLEM = "네트워크가 연결되지 않았습니다.\n네트워크 확인 후 게임을 계속 진행해 주십시요.";
	/// <summary>
	/// The text announces a move to the lobby; nothing in this class performs that move.
	/// </summary>
	public string SERVER_STATUS_PROBLEM = "게임서버와 연결이 원활하지 않습니다.\n네트워크를 확인해주세요.로비로 이동하겠습니다.";
	/// <summary>
	/// The sign-out notice states that the game will close; this field holds only the announcement,
	/// not the action.
	/// </summary>
	public string GOOGLE_SERVICE_LOGOUT = "로그아웃 하셨습니다.게임을 종료하겠습니다.";
	/// <summary>
	/// The notice for the same account signing in on another device has the same form as the
	/// sign-out notice: a reason followed by the statement that the game will close.
	/// </summary>
	public string GOOGLE_ACCOUNT_MULTI_DEVICE = "다른 기기에서 접속 하셨습니다.게임을 종료하겠습니다.";
	/// <summary>
	/// The four literals joined with + are all constants, so C# folds them into one string at
	/// compile time. The bracketed hex tokens switch emphasis on and off within the sentence and
	/// are passed through as ordinary characters.
	/// </summary>
	public string WARNING_FOR_GUEST_LOGIN =
		"게스트 계정은 재설치,캐시 및 데이터 삭제,공장 초기화,기기 변경 이후엔\n" +
		"[ff0000]게임정보가 유지되지 않습니다.\n" +
		"[ffffff]따라서,게임정보 유지를 위해 [ff0000]구글 로그인을 추천[ffffff]합니다.\n" +
		"게스트로 로그인 하시겠습니까?";
	public string READY_TO_SERVICE = "서비스 시 적용됩니다";
	/// <summary>
	/// This line ends without a verb; USERINFO_BOOSTER2 supplies the rest, so the sentence reads
	/// correctly only when the two are shown in this order.
	/// </summary>
	public string USERINFO_BOOSTER1 = "경험치 부스터를 구입하면";
	public string USERINFO_BOOSTER2 = "카드가 획득하는 경험치가 2배 증가합니다.";
	/// <summary>
	/// Same two-part pattern as the booster text: this half names the purchase and
	/// USERINFO_ITEM_TERM2 gives the daily reward that completes it.
	/// </summary>
	public string USERINFO_ITEM_TERM1 = "정액제를 구입하면";
	public string USERINFO_ITEM_TERM2 = "매일 일정량의 론을 받을 수 있습니다.";
	/// <summary>
	/// Each RECIPE_* string names an item and where it is found but stops before the verb;
	/// RECIPE_EXPLAIN supplies the shared ending, so one edit to it changes all five sentences.
	/// </summary>
	public string RECIPE_CUBE_KNIFE = "칼의 큐브는 신비의 유적지에서";
	public string RECIPE_CUBE_GUN = "총의 큐브는 신비의 유적지에서";
	public string RECIPE_CUBE_CANNON = "포의 큐브는 신비의 유적지에서";
	public string RECIPE_GLORY_BOOK = "영광의 서는 신비의 유적지에서";
	public string RECIPE_KNOWLEDGE_BOOK = "지식의서는  신비의 유적지에서";
	public string RECIPE_EXPLAIN = "획득 할 수 있습니다.";
	/// <summary>
	/// The rank numbers in these two strings are literal text and are not linked to any numeric
	/// value in this class, so a changed unlock rank needs a matching text edit here.
	/// </summary>
	public string USER_LEVEL_LIMITED_3 = "랭크3부터 사용할 수 있는 콘텐츠입니다";
	public string USER_LEVEL_LIMITED_5 = "랭크5부터 사용할 수 있는 콘텐츠입니다";
	public string USER_LEVEL_UP_3 = "카드강화/진화/각성 콘텐츠가 오픈되었습니다.\n카드덱의 카드상세보기에서 확인하세요.";
	public string USER_LEVEL_UP_5 = "유적지 콘텐츠가 오픈되었습니다.";
	/// <summary>
	/// The promised reward of one premium ticket is text only; this field grants nothing.
	/// </summary>
	public string GOOGLE_REVIEW = "재밌게 플레이 하고 계신가요?\n좋은 리뷰 남겨주시면\n프리미엄티켓 1장을 선물로 드릴께요.";
	public string GOOGLE_BILLING_NOT_READY = "구글 빌링 연동 중입니다";
	public string FACEBOOK_TIMELINE_SCREENSHOT = "페이스북 타임라인에 스크린샷이 게시되었습니다";
	public string PROFILE_MENT_SAVE = "남긴말을 저장하였습니다.";
	public string NO_ACCOUNT_ID = "아이디를 가져올 수 없습니다.\n반복될 경우 재실행하셔서 게스트계정으로 로그인해주세요.";
    /// <summary>
    /// Both Wi-Fi strings and the loading-stage strings below are plain prompts with no
    /// placeholders, so they can be shown as they are.
    /// </summary>
    public string WIFI_ONLY = "창공의 수호자는 대용량게임입니다.\n와이파이를 통해서 다운로드 해주세요.";
    public string WIFI_CONNECT = "와이파이를 연결해주세요.";
    public string GAME_START = "게임을 시작합니다.";
    public string DATA_UPDATE = "업데이트를 확인 중입니다";
    public string DATA_LOADING = "데이터 로딩 중입니다";
    public string DATA_VERIFYING = "데이터를 확인 중입니다";
    public string TOUCH_TO_SCREEN = "화면을 터치 하세요";
    public string LOADING_GAME = "로드 중입니다";

    /// <summary>
    /// The length rules quoted here, 2 to 8 Korean or 2 to 16 English characters with no spaces or
    /// special characters, also appear in NICKNAME_EXCEPTION_NOT_ALLOW and GUILD_CHARACTER_LIMIT,
    /// and the three copies are edited separately.
    /// </summary>
    public string NICKNAME_NOTICE = "사용할 닉네임을 설정해 주세요.\n (한글2~8자 또는 영문2~16자, 띄어쓰기 및 특수문자 입력 불가능)\n" +
        "영문의 경우 대소문자를 구분하지 않습니다.";
    public string NICKNAME_EXCEPTION_NOT_ALLOW = "닉네임은 한글2~8자 또는 영문2~16자로 입력해 주세요.\n(띄어쓰기 및 특수문자 입력 불가능)";
    public string NICKNAME_EXCEPTION_SAME_NICKNAME = "중복된 닉네임입니다.다른 닉네임을 입력해 주세요."; 
    public string NICKNAME_EXCEPTION_NG_WORD = "금지어가 포함되어 있습니다.다른 닉네임을 입력해 주세요.";
    public string NICKNAME_EXCEPTION_NO_WORD = "닉네임을 입력하세요.";
	public string NICKNAME_SET_COMPLETED = "닉네임설정이 완료 되었습니다.";
	public string NICKNAME_SET_NOT_COMPLETED = "닉네임설정이 실패했습니다.\n다른 닉네임으로 설정해주세요.";
	/// <summary>
	/// The text begins with the particle "으로", so it reads as the tail of a question: a caller puts
	/// the chosen nickname in front, for example "X" + this field gives "X으로 선택하시겠습니까?" followed by
	/// the warning that nicknames cannot be changed.
	/// </summary>
	public string NICKNAME_ARE_YOU_CONFIRM = "으로 선택하시겠습니까?\n(한번 생성된 닉네임은 변경할 수 없습니다.)";
	/// <summary>
	/// Same wording as NICKNAME_EXCEPTION_NG_WORD except that this one breaks the line with `\n`
	/// after the first sentence.
	/// </summary>
	public string NICKNAME_INCLUDED_NO_GOOD_WORD = "금지어가 포함되어 있습니다.\n다른 닉네임을 입력해 주세요.";
	
	public string MIDNIGHT_OVER_DAYQUEST_INIT = "일일퀘스트를 갱신합니다.";
	/// <summary>
	/// Each USER_STATE_* string gives a specific reason for blocking access; USER_STATE_DEFAULT is
	/// the generic text with no reason given.
	/// </summary>
	public string USER_STATE_HACKING = "해킹을 시도한 계정으로 확인 되어 게임 접속을 차단합니다.";
	public string USER_STATE_BUG_ABUSING = "버그를 사용한 계정으로 확인되어 게임 접속을 차단합니다.";
	public string USER_STATE_GM_FAIT = "운영자/관계자를 사칭한 계정으로 확인되어 게임 접속을 차단합니다.";
	public string USER_STATE_DEFAULT = "접속이 차단된 계정입니다. 자세한 사항은 문의를 남겨주세요. ";
	
	/// <summary>
	/// The required ranks 5, 15, 10 and 15 are embedded in the sentences as written, and the order
	/// of the fields does not follow those numbers.
	/// </summary>
	public string GATE_DUNGEON_OPEN 	= "요일유적지는 Rank.5를 달성해야 즐길 수 있습니다.";
	public string GATE_RAID_OPEN 		= "레이드는 Rank.15를 달성해야 즐길 수 있습니다.";
	public string GATE_LAB_OPEN 		= "실험실은 Rank.10를 달성해야 즐길 수 있습니다.";
	public string GATE_PVP_OPEN 		= "배틀존은 Rank.15를 달성해야 즐길 수 있습니다.";
	public string GATE_PVP_AFTEROPEN 	= "추후 오픈 예정입니다.";
	public string GATE_RAID_OPEN_SOON 	= "오픈이 임박했습니다!!!";
	/// <summary>
	/// The place name sits between two bracketed hex tokens so it is set apart from the rest of the
	/// sentence; the PLANET_* fields hold the same names without tokens, so a renamed planet needs
	/// both edited.
	/// </summary>
	public string MOVE_ARES 	= "[FFF000]아레스[FFFFFF]로 이동했습니다.";
	public string MOVE_MERCURIA = "[FFF000]머큐리아[FFFFFF]로 이동했습니다.";
	public string MOVE_APHRODITE 	= "[FFF000]아프로디테[FFFFFF]로 이동했습니다.";
	public string MOVE_CRONOS 	= "[FFF000]크로노스[FFFFFF]로 이동했습니다.";
	public string MOVE_JUPITER 		= "[FFF000]쥬피터[FFFFFF]로 이동했습니다.";
	public string MOVE_GAIA 	= "[FFF000]가이아[FFFFFF]로 이동했습니다.";
	public string MOVE_HADES 	= "[FFF000]하데스[FFFFFF]로 이동했습니다.";
	/// <summary>
	/// The `\n` puts the notice about returning to the first ruin on its own line.
	/// </summary>
	public string DUNGEON_ALL_CLEAR = "모든 유적지를 클리어하셨습니다.\n첫 유적지로 돌아갑니다.";
	public string DUNGEON_LOW_LEVEL = "형상의 유적지는 랭크4이상 부터 진입이 가능합니다.";
	/// <summary>
	/// The star character is a literal part of the text, as in the reward text that grants a 3-star
	/// draw ticket.
	/// </summary>
	public string DUNGEON_EQUIPMENT = "★1 ~ ★6장비를 획득 할 수 있는 유적지";
	public string DUNGEON_CUBE_KNIFE = "칼속성 카드의 초월진화에 필요한 칼속성 큐브를 획득할 수 있는 유적지";
	public string DUNGEON_CUBE_GUN 	= "총속성 카드의 초월진화에 필요한 총속성 큐브를 획득할 수 있는 유적지";
	public string DUNGEON_CUBE_CANNON = "포속성 카드의 초월진화에 필요한 포속성 큐브를 획득할 수 있는 유적지";
	public string DUNGEON_GLORY 		= "초월진화 시 필요한 영광의 서를 획득할 수 있는 유적지";
	public string DUNGEON_KNOWLEDGE 	= "초월진화 시 필요한 지식의 서를 획득할 수 있는 유적지";
	public string DUNGEON_SHAPE = "카드를 소환할 수 있는 카드조각을 획득 할 수 있는 유적지";
	
	/// <summary>
	/// The second line, after `\n`, states that game data is not recorded for the mine that was
	/// chosen.
	/// </summary>
	public string NO_MINE 	= "선택한 광산은 없는 광산입니다.\n게임 데이타는 기록되지 않습니다";
	public string NO_OPEN 	= "현재랭크에서는 광산의 다음지역에 진입할 수 없습니다.";
	public string NO_MASTER_KEY = "마스터키가 부족하여 진입할 수 없습니다.\n마스터키가 회복될 때까지 기다려 주세요.";
	public string LAST_STAGE 	= "마지막 스테이지입니다";
	public string FIRST_STAGE 	= "첫 스테이지입니다";
	public string QUEST_GET 	= "카드스토리가 발생하였습니다.\n 거점에서 확인하세요.";
	public string CARDSTORY_NOTHING = "카드스토리를 진행할 수 없습니다.";
	/// <summary>
	/// These two unlock messages differ only in the difficulty that must be cleared first: normal
	/// unlocks the next tier, hard unlocks the one after.
	/// </summary>
	public string MAIN_OPEN_DIFFICULT 	= "현재 행성의 보통난이도를 완료하면 즐길 수 있습니다.";
	public string MAIN_OPEN_VERY_DIFFICULT 	= "현재 행성의 어려움난이도를 완료하면 즐길 수 있습니다.";
	public string PVP_NOT_YET 	= "추후 업데이트 예정입니다.";
	public string CARD_STORY_NOT_OPEN 			= "카드스토리가 있는 거점이 오픈되지 않았습니다.";
	public string CARD_STORY_NOT_OPEN_IN_FORTRESS 	= "카드스토리가 오픈되지 않았습니다.";
	public string ALL_MAIN_STORY_CLEAR 			= "모든 메인 스토리를 클리어했습니다.\n다음 업데이트를 기다려주세요.";
	public string ONLY_PLAY_IN_NORMAL 			= "보통 난이도에서만 진행이 가능합니다.";
	
	public string RAID_BOSS_BATTLE_START_FAIL 	= "이미 종료된 레이드입니다.";
	public string RAID_RANK_ALERT 				= "서비스 때 적용됩니다.";
	public string LON_FUEL_ALERT 				= "론 연료가 부족하여 레이드 전투를 시작할 수 없습니다.";
	
	public string RAID_BOSS_ACTIVE_ALERT				= "동일한 레이드 보스가 출현 중입니다.";
	/// <summary>
	/// The "(0/3)" counter is fixed text, not a formatted value, so it shows zero of three whatever
	/// the current count is.
	/// </summary>
	public string RAID_BOSS_NO_MORE_ATTACK_CHANCE 	= "전투 기회를 모두 사용했습니다. (0/3)\n 배회자가 도주하거나 친구가 쓰러트리지 않는다면 진입하지 못합니다.";
	public string RAID_RANKER_NOT_FIND 	= "이 구간에 랭커 플레이어가 존재하지 않습니다.";
	public string RAID_PLAYER_NOT_RANKER 	= "현재 플레이어는 랭킹에 들지 못했습니다.";
	/// <summary>
	/// The text promises a refund of the spent fuel; any refund happens outside this class.
	/// </summary>
	public string RAID_BOSS_AREADY_DIED 	= "이미 종료된 전투입니다. 사용된 론 연료만큼 재지급됩니다.";
	 
	public string OUT_OF_BATTLE = "일시 정지 중입니다";
	public string OUT_OF_BATTLE_ASK = "종료 시 경험치와 보상을 획득 할 수 없습니다.";
	public string CAPSULE_ALERT = "파워캡슐이 부족합니다.\n파워캡슐을 충전하시겠습니까?";
	public string NO_SHOVEL = "발굴권이 없이 발굴을 진행할 수 없습니다.\nVIP 등급이 올라가면 발굴권을 추가로 지급 받습니다.";
	
	public string ASK_QUIT_GAME = "게임을 종료하시겠습니까?";
	/// <summary>
	/// Unlike every other entry, this is an array of three lines, so valid indexes are 0 to 2; a
	/// random pick must stay below DEAD_MSG.Length. The array itself is shared, and its elements
	/// can be overwritten by any caller.
	/// </summary>
	public string[] DEAD_MSG = {"젠장! 이 이상은 무리인가!","이래선 폼이 안나잖아!","이젠 질렸어"};
	/// <summary>
	/// The cost of 15 appears only inside the text; REINFORCE_FAIL_BY_LON below has the same first
	/// sentence without the cost line.
	/// </summary>
	public string NOT_ENOUGH_LON_FOR_REBIRTH = "론이 부족하여 지원요청을 할 수 없습니다.\n (15론이 필요합니다)";
	/// <summary>
	/// Four sentences joined by `\n`: the network problem, that the result was not saved, how to
	/// resend it, and that cancelling leaves it unsaved.
	/// </summary>
	public string RESEND_BATTLE_RESULT = "기기의 네트워크 상태가 원활하지 않아.\n배틀 결과가 저장되지 않았습니다.\n배틀 결과를 재전송할려면 인터넷 연결 후 확인 버튼을 눌려주세요.\n취소 버튼을 클릭하면 배틀 결과가 저장되지 않습니다.";
	
	//강화 관련
	public string REINFORCE_FAIL_BY_LON = "론이 부족하여 지원요청을 할 수 없습니다.";

	//배틀결과 강화
	public string BATTLE_RESULT_DEMOCARD_INFO = "페스티벌 뽑기를 통해\n 해당 카드를 뽑을수 있습니다.\n 카드 뽑기로 이동하시겠습니까?";
	/// <summary>
	/// The literal sentence states that a friend request is sent to the player who acted as an
	/// ally.
	/// </summary>
	public string BATTLE_RESULT_RECOMMEND_FRINED_INFO = "연합군이 되어준 플레이어에게 친구 신청을 합니다.";

	

	/// <summary>
	/// The limit of 20 consecutive battles is text only and has no numeric counterpart in this
	/// class.
	/// </summary>
	public string DONOT_REPLAY_OUT_OF_MAX_NUMBER = "연속전투 20번을 초과하여 연속전투를 종료합니다.";
	public string DONOT_REPLAY_OUT_OF_EQUIPMENT_INVEN = "장비소지칸이 부족하여 연속전투를 종료합니다.";
	public string DONOT_REPLAY_OUT_OF_CARD_INVEN = "카드덱 공간이 부족하여 연속전투를 종료합니다.";
	public string DONOT_REPLAY_OUT_OF_POWER_CAPSULE = "파워캡슐이 부족하여 연속전투를 종료합니다.";
	public string DO_YOU_WANT_TO_QUIT_AUTO_REPLAY = "연속전투를 중단 하시겠습니까?";
	public string DONOT_REPLAY_OWING_TO_DEFEAT = "전투에서 패배하여 연속전투를 종료합니다.";
	/// <summary>
	/// The text starts with "번의", so a count is put in front of it: "5" + this field reads as "5번의
	/// 연속전투가 가능합니다." followed by the question on the next line.
	/// </summary>
	public string DO_YOU_WANT_AUTO_REPLAY = "번의 연속전투가 가능합니다.\n진행하시겠습니까?";
	public string DONOT_REPLAY_SET_UP_OWING_TO_FRIEND = "연속전투에서는 친구를 사용할 수 없습니다.친구를 해제한 후 시도해 주세요";
	
	
	/// <summary>
	/// Material cards are named in the text as not having a detail view.
	/// </summary>
	public string CARD_DONOT_SHOW_DETAIL = "재료카드는 상세 보기를 지원하지 않습니다.";
	public string CARDSTORY_FORTRESS_NOT_OPEN = "해당스토리의 거점이 열리지 않았습니다.";
	public string CARDDECK_EXCEPTION_NOCARD = "카드를 선택해주세요.";
	public string CARDDECK_EXCEPTION_NOLUNA = "루나가 부족합니다.";
	public string CARDDECK_EXCEPTION_SAME_ORIGIN = "동일한 카드가 존재합니다.";
	/// <summary>
	/// The three CARDDECK_EXCEPTION_* strings for enhance, evolution and secret-memory cards have
	/// the same shape, naming a card kind that cannot be placed in the deck.
	/// </summary>
	public string CARDDECK_EXCEPTION_ENAHNCE_CARD = "강화카드는 카드덱에 배치할 수 없습니다";
	public string CARDDECK_EXCEPTION_EVOLUTION_CARD = "진화카드는 카드덱에 배치할수 없습니다";
	public string CARDDECK_EXCEPTION_SCERET_MEMORY_CARD = "시크릿 메모리는 카드덱에 배치할 수 없습니다";
	public string CARDDECK_AUTODECK_NOCARD = "카드가 없습니다";
	public string CARDDECK_AUTODECK_DONE = "카드덱 자동편성이 완료 되었습니다.";
	public string CARDDECK_LEADER_CHANGE = "카드덱의 리더가 변경 되었습니다.";
	public string DRAGANDDROP_EXCEPTION_INDECK = "이미 카드덱에 장착된 카드입니다.\n덱에서 변경하세요.";
	public string CARDDECK_NO_LEADER = "리더를 설정해 주세요.";
	public string CARDDECK_NO_PARTY = "선택한 카드덱에 파티원을 설정하거나 다른 덱을 선택해 주세요.";
	public string CARDDECK_NO_PARTY_FOR_SET_LEADER = "선택한 카드덱에 파티원이 존재하지 않습니다.";
	/// <summary>
	/// The second line states the rule that at least one card must stay in the deck.
	/// </summary>
	public string CARDDECK_ALL_CARD_SELL = "마지막 일반카드를 선택했습니다.\n최소 1장의 카드는 카드덱에 남아있어야 됩니다";
	/// <summary>
	/// The `\n` separates the reason, that the deck is full, from the question asking whether to
	/// tidy it.
	/// </summary>
	public string CARDDECK_LIMIT = "카드덱이 가득 차 전투에 진입할 수 없습니다.\n카드덱을 정리하시겠습니까?";
	
	public string DONT_SELL_CARD_INDECK = "장착중인 카드는 판매할 수 없습니다.";
	public string SELL_CARD_OVER = "한 번에 판매할 수 있는 카드 개수를 초과하였습니다.";
// enhance 
	public string ENHANCED_EXCEPTION_1 = "최대 강화 수치입니다.";
	public string ENHANCE_NOCARD_SLOT_1 = "1번 슬롯에 카드가 없습니다.";
	public string ENHANCE_NOCARD = "슬롯에 카드가 없습니다.";
	/// <summary>
	/// The 100% in the text is a literal figure and not a computed chance.
	/// </summary>
	public string ENHANCE_100_PERCENT = "강화 성공 확률이 100%입니다.\n더 이상 카드를 선택할 수 없습니다";
	public string ENHANCE_FIVE_ENHANCE = "축하합니다. 5강화에 성공 하셨습니다";
	public string AWAKE_MATERIAL_CARD_ENHANCED_NOTICE = "재료카드에 각성된 카드가 존재합니다.\n강화를 진행하시겠습니까?";
	
	//Awake
	public string AWAKENOTE_CARD = "각성에 사용된 재료카드는 사라집니다.";
	public string AWAKENOTE_POINT = "각성에 사용된 각성포인트는 차감됩니다.";
	/// <summary>
	/// This extends AWAKENOTE_POINT with a second line about taking Lon to cover any missing
	/// awakening points.
	/// </summary>
	public string AWAKENOTE_RON = "각성에 사용된 각성포인트는 차감됩니다.\n부족한 각성포인트만큼 론을 차감합니다.";
	public string AWAKE_NORON = "론이 부족합니다.\n론을 충전하시겠습니까?";
	public string AWAKE_SKILL_MAXLEVEL = "최대 스킬 레벨입니다";
	public string AWAKE_NO_MATERIAL_CARD = "베이스카드와 동일한 카드가 존재하지 않습니다";
	public string AWAKE_MATERIAL_CARD_AWAKE_NOTICE = "재료카드가 각성된 카드입니다.\n각성을 진행하시겠습니까?";
	
	/// <summary>
	/// The caution header sits between two hex tokens, and the warning itself follows after `\n`.
	/// </summary>
	public string AWAKE_CARD_CAUTION = "[FF1111]-주의-[FFFFFF]\n재료카드가 이미 각성한 카드입니다.";

	//Evolution
	public string EVOLUTION_EXCEPTION_1 = "레벨에서 진화 가능합니다.";
	public string EVOLUTION_EXCEPTION_2 = "장착중인 카드입니다.";
	public string EVOLUTION_EXCEPTION_3 = "더이상 진화할수 없습니다";
	/// <summary>
	/// The +5 cap appears in both this string and EVOLUTION_EXCEPTION_6; one is about the base card
	/// and the other about the material card.
	/// </summary>
	public string EVOLUTION_EXCEPTION_4 = "베이스카드가 최대 강화수치(+5)가 아닙니다.";
	public string EVOLUTION_EXCEPTION_6 = "재료카드가 최대 강화수치(+5)가 아닙니다.";
	
	public string EVOLUTION_EXCEPTION_5 = "카드의 레어도가 같지 않습니다.";
	
	public string EVOLUTION_EXPLAIN = "레어도가 높은 카드를 랜덤하게 획득합니다.";
	public string FIXED_EVOLUTION_EXPLAIN = "베이스 카드의 레어도를 올립니다.";
	public string NO_FIXED_EVOLUTION_CARD = "초월진화가 불가능한 용병입니다.";
	public string NO_MORE_FIXED_EVOLUTION_CARD = "더 이상 초월진화가 불가능한 용병입니다.";
	public string EVOLUTION_CONFIRM_WARNING = "진화에 사용된 카드는 사라집니다";
	public string FIXED_EVOLUTION_CONFIRM_WARNING = "초월진화에 사용된 레시피와 재료카드는 사라집니다.";
	public string FIXED_EVOLUTION_NO_RECIPE = "초월진화에 사용되는 재료가 부족합니다.";
	public string FIXED_EVOLUTION_SELECT = "초월진화를 선택하셨습니다.";
	public string EVOLUTION_NO_MATERIAL_CARD = "진화에 사용할 재료카드가 존재하지 않습니다.";
	/// <summary>
	/// Names 1-star and 2-star cards as unable to use fixed evolution.
	/// </summary>
	public string FIXED_EVOLUTION_CANNOT_ON_RARE1_RARE2 = "1성과 2성 카드는 초월진화가 불가능 합니다.";
	
	public string EVOLUTION_EQUIPMENT_WARNING = "베이스카드, 재료카드에 [FF6464]장착된 장비[FFFFFF]는 [FF6464]진화 후 사라집니다.";
	/// <summary>
	/// This is EVOLUTION_EQUIPMENT_WARNING with an extra awakened-card line appended after `\n`, so
	/// an edit to the shared part must be made in both.
	/// </summary>
	public string EVOLUTION_EQUIPMENT_WARNING_AWAKE = "베이스카드, 재료카드에 [FF6464]장착된 장비[FFFFFF]는 [FF6464]진화 후 사라집니다.\n[FF0000]재료카드가 각성된 카드입니다. 진화를 진행하시겠습니까?[FF0000]";
	public string FIXEDEVOLUTION_EQUIPMENT_WARNING = "재료카드에 [FF6464]장착된 장비[FFFFFF]는 [FF6464]진화 후 사라집니다.";
	public string EVLOUTION_MATERIAL_CARD_AWAKE_NOTICE = "재료카드가 각성된 카드입니다.\n진화를 진행하시겠습니까?";
	public string FIXEDEVLOUTION_MATERIAL_CARD_AWAKE_NOTICE = "재료카드가 각성된 카드입니다.\n초월진화를 진행하시겠습니까?";
	
	/// <summary>
	/// Covers cards placed in either the normal deck or the battle zone deck, and asks the user to
	/// remove them from the deck first.
	/// </summary>
	public string DO_NOT_EVOLUTION_OR_FIXEDEVLOUTION = "일반 또는 배틀존에서 사용 중인 카드는 진화와 초월진화를 할 수 없습니다.\n덱에서 해제 후 진행해 주세요.";
	//MatrialComposite
	public string MATERIAL_SYNTHESIZE_EXPLAIN = "초월진화재료의 레어도를 올립니다.";
	public string MATERIAL_MAX_LEVEL = "더 이상 합성을 할 수 없는 재료입니다.";
	public string MATERIAL_NO_SELECTED = "조합할 재료를 선택하세요.";
	/// <summary>
	/// The minimum of ten materials appears only in the text.
	/// </summary>
	public string MATERIAL_SHORTAGE = "보유한 재료가 부족합니다.\n최소 10개이상의 재료가 필요합니다.";
	public string MATERIAL_NO_COUNT = "합성할 수량을 선택해 주세요.";
	

	//Equip
	public string EQUIPMENT_CONFIRM_MSG = "(을)를 착용하시겠습니까?";
	public string EQUIPMENT_DISARMED_MSG = "(을)를 해제하시겠습니까?\n";
	public string EQUIPMENT_SELL = "(을)를 판매하시겠습니까";
	public string EQUIPMENT_SELL_OVER = "소지한 개수를 초과했습니다.";
	public string EQUIPMENT_SELL_LOW = "1개 미만으로 선택할 수 없습니다.";
	public string EQUIPMENT_WARNING = "기존에 장착된 장비는 삭제 됩니다.";
	/// <summary>
	/// Each EQUIPMENT_BEING* string ends with `\n`, so any text appended after it starts on a new
	/// line.
	/// </summary>
	public string EQUIPMENT_BEINGWEAPON = "! 무기가 장착되어 있습니다.\n기존 무기는 사라집니다.\n";
	public string EQUIPMENT_BEINGDEFENSE = "! 방어구가 장착되어 있습니다.\n기존 방어구는 사라집니다.\n";
	public string EQUIPMENT_BEINGRING = "! 반지가 장착되어 있습니다.\n기존 반지는 사라집니다.\n";
	public string EQUIPMENT_BEINGPENDANT = "! 펜던트이 장착되어 있습니다.\n기존 펜던트는 사라집니다.\n";
	public string EQUIPMENT_SAME_ARMED = "동일한 장비가 착용되어 있습니다.\n";
	public string EQUIPMENT_RARE_OVER = "3성 이상의 장비입니다.\n";
	public string EQUIPMENT_ENHANCE_OVER = "더 이상 강화하실 수 없습니다";
	public string EQUIPMENT_NOT_SAME_ATTRIBUTE = "캐릭터와 장비의 속성이 달라서 장착할 수 없습니다";
	public string EQUIPMENT_VERIFIY_OPTION = "강화옵션이 추가되었습니다.";
	
	//Equiment Edit
	public string EQUIPMENTNEO_MAXSELL_NUM = "한번에 판매 할 수 있는 장비수량은 최대 20개 입니다.";
	public string EQUIPMENTNEO_PLZ_SELECT_EQU = "판매할 장비를 선택해 주세요.";
	public string EQUIPMENTNEO_NO_EQUAL_ATTRIBUTE = "카드의 속성과 무기의 속성이 다릅니다.";
	public string EQUIPMENTNEO_MAX_ENHANCE = "최대 강화 수치입니다.\n 더 이상 강화 할 수 없습니다.";
	/// <summary>
	/// The four-slot expansion figure appears only in the text.
	/// </summary>
	public string EQUIPMENTNEO_INVEN_EXPEND = "장비 보관함이 4칸 확장되었습니다.";
	public string EQUIPMENTNEO_INVEN_LIMIT_IN_BATTLE = "장비보관함의 여유공간이 부족합니다.\n장비보관함을 정리하시겠습니까?";
	public string EQUIPMENTNEO_INVEN_LIMIT_IN_INVEN = "장비보관함의 여유공간이 부족합니다.\n장비를 판매하거나, 보관량을 증가시켜 주십시오.";
	public string EQUIPMENTNEO_NOT_LEVEL_UP = "최고레벨의 장비는 더 이상 업그레이드 시킬 수 없습니다.";
	public string EQUIPMENTNEO_LEVEL_UP_ERROR = "장비 레벨을 상승시키는 도중 문제가 발생하였습니다.";
	
	//PROLOGUE
	public string PROLOGUE_SCENE1 = "그런 순간이 있다";
	public string PROLOGUE_SCENE2 = "모든 것을 원래대로 되돌리고 싶은 순간이";
	public string PROLOGUE_SCENE3 = "어디서부터 잘못된 것일까?";
	public string PROLOGUE_SCENE4 = "아니,지금은 생각하는 것을 멈추자";
	public string PROLOGUE_SCENE5 = "(모두들 무사한걸까.....)";
	public string PROLOGUE_SCENE6 = "그래, 시간을 돌릴 수 없다면";
	public string PROLOGUE_SCENE7 = "내가 다시 모든 걸 바로잡겠다";
	
	//Tip
	public string TIP_1 = "전투에서 패배하더라도 지원요청을 통해 친구에게 도움을 받을 수 있습니다";
	public string TIP_2 = "리더는 같은 속성의 공격력을 상승시켜주기 때문에 매우 중요합니다. 신중하게 선택해 주세요"; 
	public string TIP_3 = "캐릭터가 전투 중에 레벨업을 할 경우 체력이 모두 회복됩니다";
	public string TIP_4 = "전투 중 행동불능이 된 아군 캐릭터는 경험치를 획득하지 못합니다";
	public string TIP_5 = "체력과 방어력이 높은 캐릭터는 1라인에 배치하는 것이 좋습니다";
	public string TIP_6 = "체력이 낮은 대신 공격력이 높은 캐릭터는 2라인에 배치하는 것이 좋습니다";
	public string TIP_7 = "1라인은 2라인에 비해 공격당할 확률이 높습니다";
	public string TIP_8 = "부스터를 터치하면 일정 시간 동안 공격속도가 빨라집니다.";
	public string TIP_9 = "적에게 패배했을 시에는 강화나 진화를 이용해 캐릭터를 성장시켜보세요";
	public string TIP_10 = "배치된 적의 속성을 잘 파악해 유리한 속성의 아군캐릭터를 배치하는 것도 하나의 전략입니다";
	
	
	/// <summary>
	/// Bare place names; PLANET_RAID is the name of the raid zone rather than a planet.
	/// </summary>
	public string PLANET_ARES 	 	= "아레스";
	public string PLANET_MERCURIA 	 		= "머큐리아";
	public string PLANET_APHRODITE 	 	= "아프로디테";
	public string PLANET_CRONOS 	 	= "크로노스";
	public string PLANET_JUPITER 	 	= "쥬피터";
	public string PLANET_RAID = "차원균열";
	
	/// <summary>
	/// Each *_COMMENT field is a single long paragraph of flavour text for the place with the
	/// matching name above, with no `\n` breaks inside.
	/// </summary>
	public string ARES_COMMENT 	 	= "과거 론이 매우 풍부했던 행성이었지만, 지나친 개발정책으로 인해 론이 바닥나고 있는 실정이다.부족한 론으로 인해 시민들의 불안이 가중되면서 폭도로 변하는 시민까지 등장하고 있다.";
	public string MERCURIA_COMMENT 	 	= "수인족의 행성으로 지도자 혈족인 물의 종족을 중심으로 군주제를 이룩했다.현재는 물의 종족의 지도자가 사망하면서 각 종족들에 대한 통제력이 약화된 상태이다.";
	public string APHRODITE_COMMENT 	= "문화의 행성으로 지도자를 특이한 방식으로 뽑는 것으로 유명하다.15대 지도자가 물러나면서 16대 지도자를 뽑기 위한 위한 투표가 진행 중이다.";
	public string CRONOS_COMMENT 	 	= "공업이 발달된 행성으로 아폴로니아 최대 규모의 무기 개발사인 마임 일렉트로닉스 본사가 존재하는 곳이기도 하다. 역병 라티오시스의 창궐으로 계엄령이 선포되어있다.";
	public string JUPITER_COMMENT = "기계 과학이 발달된 행성이다. 하데스 침공으로 인해 주요 도시의 대부분과 비밀리에 개발이 진행된 위성병기 '라그나로크' 의 통제센터가 함락당한 상태이다.";
	public string RAID_COMMENT = "아폴로니아계에서 비정기적으로 발생되고 있는 균열. 공간 잠식을 통해 반경 안에 있는 모든 것을 삼킨다. 발생 원인은 불명으로 외행성인의 소행이라는 소문이 나돌고 있다.";
	
	public string HELP_AWAKE = "각성은 베이스 카드와 동일한 카드를 재료카드로 사용하여 스킬 레벨을 올립니다.";
	/// <summary>
	/// The maximum amount held, 99,999,999, is written in the text and is not checked by this
	/// class.
	/// </summary>
	public string HELP_LUNA = "최대소지량 : 99,999,999 \n전투 및 카드 판매등에서 얻을 수 있고 카드 강화, 진화, 합성 등에 사용할 수 있습니다.";
	/// <summary>
	/// The 9,999 cap on Lon and on MC and Lon fuel below, and the 999 cap on premium tickets,
	/// appear only in these help strings.
	/// </summary>
	public string HELP_LON = "최대소지량 : 9,999 \n상점에서 구입하거나 전투 등을 통해 얻을 수 있고 상점에서 다양한 아이템을 구매하거나 카드뽑기에서 3~5성 카드를 뽑을 수 있습니다.";
	public string HELP_FP = "친구와 함께 전투를 하거나 선물등을 통해 얻을 수 있고 카드뽑기에서 1~3성 카드를 뽑거나 상점에서 다양한 아이템을 구입할 수 있습니다.";
	public string HELP_MC = "최대소지량 : 9,999 \n3성이상의 카드를 판매하거나 유적지, 거점 최종보상 등에서 획득할 수 있고 MC 상점에서 다양한 아이템을 구입할 수 있습니다.";
	/// <summary>
	/// States a recovery rate of one every five minutes; HELP_MASTER_KEY states one every thirty
	/// minutes.
	/// </summary>
	public string HELP_POWER_CAPSULE = "5분 마다 1 회복 \n상점에서 구입하거나 업적 등을 통해 얻을 수 있고 전투(스토리, 요일 유적지)를 진행할 때 사용됩니다.";
	public string HELP_MASTER_KEY = "30분 마다 1회복하며 PVP대전을 할 때 사용됩니다.";
	public string HELP_LON_FUEL = "최대소지량 : 9,999 \n레이드 진행 기간에 스토리, 요일 유적지에서 전투하면 얻을 수 있고 레이드를 진행할 때 사용됩니다.";
	public string HELP_MILEAGE = "프리미엄.페스티벌 뽑기 1회 이용 시 한칸 씩 채워집니다.모든 칸이 다 채워지면 프리미엄, 페스티벌 1회 뽑기를 무료로 이용하실 수 있습니다.";
	public string HELP_FEVER = "프리미엄.페스티벌 뽑기 이용 시 상승합니다. 게이지가 가득 찬 경우, 다음 프리미엄, 페스티벌 뽑기에서 4성 이상의 카드를 1장 보장합니다.";
	public string HELP_PREMIUM_TICKET = "최대소지량 : 999\n스토리 진행, 이벤트 등을 통해 얻을 수 있고 카드뽑기의 프리미엄 뽑기를 할 수 있습니다.";
	public string HELP_30DAYS_DISABLE = "30일 동안 매일 일정량의 론을 지급합니다.상점에서 구입가능합니다";
	public string HELP_EXP_DISABLE = "일정 기간동안 경험치를 2배 증가시켜줍니다.상점에서 구입가능합니다.";
	public string HELP_G_POINT = "일일퀘스트/업적 완료보상 또는 길드전을 통해 획득할 수 있습니다.\n해당 포인트는 길드 상점에서 여러 물품을 구매하는데 사용됩니다.";
	public string HELP_P_POINT = "배틀존 전투 시 획득 할 수 있습니다. 해당 포인트는 배틀존 상점에서 여러 물품을 구매하는데 사용됩니다.";
	public string HELP_TOTAL_POWER = "현재 활성화 된 일반덱의 전투력을 보여줍니다.";


	/// <summary>
	/// The literals are joined at compile time; the `\n\n` leaves a blank line between the part
	/// about the old device data being reset and the part about the 3-day waiting periods.
	/// </summary>
	public string DEVICE_CHANGE_WARNING = 
	"[E4BB00]예전 기기에서 설정한 계정 정보를 입력하여 아이디 정보를 가져옵니다.\n" +
	"(기기 이전이 성공하면 예전 기기의 게임 데이터는 초기화됩니다.)\n\n" +
	"[FFFFFF]생성 후 3일이 지난 아이디만 기기 이전이 가능하며,\n기기 이전이 완료된 시점에서 3일이 지나야 추가 기기 이전이 가능합니다.";
	/// <summary>
	/// Alternating hex tokens give different emphasis to the four lines, which describe the
	/// device-transfer details, why they should be set, and when a transfer becomes possible.
	/// </summary>
	public string ACCOUNT_SET_WARNING = 
		"[E4BB00]기기 이전 시 입력할 정보를 설정합니다.\n" +
		"정보가 입력되지 않은 계정은 분실 시 찾기가 불가능합니다.\n" +
		"[FFFFFF]기기 분실에 대비하여 정보를 설정해주세요.\n" +
		"[E4BB00]계정 생성 후 3일이 지난 시점 [FFFFFF]부터 기기 이전이 가능합니다.";		
	/// <summary>
	/// Points the user to a support contact and to the customer centre in the lobby settings when
	/// no account matches the entered details.
	/// </summary>
	public string ALERT_NO_ACCOUNT = "[E4BB00]입력하신 정보와 일치하는 계정을 찾지 못했습니다.\n" +
									 "계정 정보를 바르게 입력하셨는지 확인해주세요.\n" +
									 "같은 문제가 지속되는 경우 [FBA8AD]support@mail.example[E4BB00]또는\n" +
									 "로비의 환경설정-고객센터로 문의해 주십시오.";
									 
	/// <summary>
	/// The `\n\n` splits the explanation of device transfer from the guidance for players launching
	/// the game for the first time.
	/// </summary>
	public string ALERT_EXPLAIN_CHANGE_DEVICE = "[E4BB00]기기이전하기는 유저가 플레이하는 기기를 변경할 때\n" +
											    "기존 기기의 계정 정보를 옮겨오기 위해 제공되는 기능입니다.\n\n" +
											    "[FBA8AD]게임을 처음 실행하시는 경우, [E4BB00]기기 이전하기 창을 닫아 주시고\n[FBA8AD]하여 게임을 진행해 주십시오.";
	public string ALERT_SAME_DEVICE = "같은 기기에서는 사용할 수 없습니다.";
	public string NOT_SAME_PASSWORD = "비밀번호가 일치하지 않습니다.다시 입력하여 주십시요";
	
	/// <summary>
	/// Three lines: completion, a reminder to keep the details elsewhere, and thanks set apart by a
	/// hex token.
	/// </summary>
	public string ACCOUNT_SET_COMPLETED = "아이디 설정이 완료되었습니다.\n" +
										"분실에 대비하여 설정 정보는 별도로 기록해 놓으시기 바랍니다.\n" +
										"[E4BB00]감사합니다.";
	public string ACCOUNT_RESET_COMPLETED = "계정이 초기화 되었습니다.\n게임을 다시 시작하세요.";
	public string ACCOUNT_GOOGLESYNC_ALERT = "플레이 데이터가 있는 구글계정입니다.\n해당 계정에 연동할 경우 기존의 게임 데이터는 삭제됩니다.\n진행하시겠습니까?";
	public string ACCOUNT_GOOGLESYNC_COMPLETED = "계정연동이 완료 되었습니다.\n게임을 종료하오니 다시 시작해주세요.";
	public string ACCOUNT_GOOGLESYNC_FAIL = "구글 계정 연동에 실패하셨습니다.\n게임을 종료하오니 다시 진행하여 주십시요.";
    public string ACCOUNT_RESET_FAIL_BY_GUILD_MASTER = "길드장은 초기화가 불가합니다. 길드장을 위임하거나 길드를 해체한 후 시도하시기 바랍니다.";
	/// <summary>
	/// The text begins with "때문에", so a reason is put in front of it to form the full failure
	/// sentence.
	/// </summary>
	public string ACCOUNT_RESET_FAIL = "때문에 계정이 초기화가 실패하였습니다.\n다시 시도하여 주십시요.";
	/// <summary>
	/// This is the first confirmation before an account reset; DO_YOU_WANT_REALLY_ACCOUNT_RESET is
	/// the second, stronger one.
	/// </summary>
	public string DO_YOU_WANT_ACCOUNT_RESET = "계정 정보가 모두 초기화 되며,\n[ffff00]복구가 불가능[ffffff]합니다.\n계정 초기화를 진행하시겠습니까?";
	public string DO_YOU_WANT_REALLY_ACCOUNT_RESET = "계정 초기화 진행 시 복구가 불가능합니다.\n[ff0000]정말 계정 초기화를 진행하시겠습니까?";
	public string CHANGE_DEVICE_COMPLETED = "기기이전이 완료 되었습니다.";
	public string CHANGE_DEVICE_NOTICE = "[E4BB00]예전 기기에서 플레이 하던 아이디를 이전합니다.\n" +
										"[FFFFFF]새롭게 시작하거나 기존 아이디로 이용하실 경우\n" +
										"취소 버튼을 클릭하고 화면을 터치하여 진행해주세요.";
	public string NO_DATA = "e-mail 또는 비밀번호가 설정되지 않았습니다";
	/// <summary>
	/// Each CHANGE_DEVICE_NO_* prompt asks for one missing field, and each CHANGE_DEVICE_NOT_SAME_*
	/// reports a mismatch in the matching field.
	/// </summary>
	public string CHANGE_DEVICE_NO_ID = "저장하신 아이디(닉네임)을 입력하세요.";
	public string CHANGE_DEVICE_NO_EMAIL = "저장하신 e-mail을 입력하세요.";
	public string CHANGE_DEVICE_NO_PW = "저장하신 비밀번호를 입력하세요.";
	public string CHANGE_DEVICE_NOT_SAME_ID = "저장하신 아이디(닉네임)과 일치하지 않습니다.";
	public string CHANGE_DEVICE_NOT_SAME_EMAIL = "저장하신 e-mail과 일치하지 않습니다.";
	public string CHANGE_DEVICE_NOT_SAME_PW = "저장하신 비밀번호와 일치하지 않습니다.";
	public string CHANGE_DEVICE_NOT_OVER_SEVEN_DAYS = "아이디를 생성한지 7일이 지나지 않았습니다.";
	public string CHANGE_DEVICE_NOT_OVER_SEVEN_DAYS_ATFTER_CHANGE = "기기를 이전한지 3일이 지나지 않았습니다.";
	public string CHANGE_DEVICE_NO_ID_NEW_DEVICE = "아직 계정을 생성하지 않았습니다.\n계정을 먼저 생성하세요.";
	
	//SummonGacha
	public string GACHA_ARE_YOU_CONFIRM = "을(를) 사용해서 뽑으시겠습니까?";
	/// <summary>
	/// The *_10 variants below announce the guaranteed card of a ten-draw, and the plain variants
	/// announce the general odds; the star ranges sit between hex tokens.
	/// </summary>
	public string GACHA_PREMIUM = "[FFF000]3성이상[FFFFFF]의 용병카드들이 출현 중!!";
	public string GACHA_PREMIUM_10 = "[FFF000]4성[FFFFFF]1장 확정!!";
	public string GACHA_PREMIUM_KNIFE = "[FFF000]3성이상 칼속성[FFFFFF]의 용병카드들이 출현 중!!";
	public string GACHA_PREMIUM_GUN = "[FFF000]3성이상 총속성[FFFFFF]의 용병카드들이 출현 중!!";
	public string GACHA_PREMIUM_CANNON = "[FFF000]3성이상 포속성[FFFFFF]의 용병카드들이 출현 중!!";
	public string GACHA_PREMIUM_KNIFE_10 = "[FFF000]칼속성 4성[FFFFFF]1장 확정!!";
	public string GACHA_PREMIUM_GUN_10 = "[FFF000]총속성 4성[FFFFFF]1장 확정!!";
	public string GACHA_PREMIUM_CANNON_10 = "[FFF000]포속성 4성[FFFFFF]1장 확정!!";
	public string GACHA_GENERAL = "[FFF000]1성부터 3성[FFFFFF]까지의 용병출현!!";
	public string GACHA_EVENT = "용병카드들이 출현 중!!";
	public string GACHA_NO_FP = "친구포인트가 부족합니다!!";
	public string GACHA_NO_MC = "MC가 부족합니다!!\n카드를 판매하여 MC코인을 충전하시겠습니까?";
	public string GACHA_DECK_OVER = "카드 수량이 최대치 입니다.";
	public string GACHA_GO_STATION = "카드 수량이 최대치이므로 획득한 카드는 보급고로 이동됩니다.";
	public string GACHA_IN_STATION = "카드 보관 수량이 초과하여 획득한 카드를 보급고로 이동하였습니다";
	/// <summary>
	/// The thresholds 11 and 10 separate the two draw types and appear only in the text.
	/// </summary>
	public string GACHA_DECK_UNDER_11 = "카드 잔여 수량이 11미만이므로 단일 뽑기를 이용해주세요.";
	public string GACHA_DECK_GENERAL_UNDER_10 = "카드 잔여 수량이 10미만이므로 단일 뽑기를 이용해주세요.";
	public string GACHA_MC_ITEM = "MC상점의 아이템를 구매하세요!!";
	public string GACHA_MC_ARE_YOU_CONFIRM = "구입하시겠습니까?";
	public string GACHA_MC_BUY_SUCCESS = "구입에 성공하셨습니다.";
	public string GACHA_NOT_ENOUGH_SLOT = "카드를 보관할 공간이 부족합니다.\n카드덱이나 보급고를 정리해주세요.";
	/// <summary>
	/// Unlike GACHA_NOT_ENOUGH_SLOT, this names both the deck and the depot as full and says the
	/// card cannot be obtained at all.
	/// </summary>
	public string GACHA_NOT_ENOUGH_SLOT2 = "카드 덱과 보급고의 공간이 부족하여\n 카드를 획득할 수 없습니다.";
	public string GACHA_NOT_ENOUGH_CARDSLOT = "카드 덱의 공간이 부족하여\n 카드를 획득할 수 없습니다.";
	public string GACHA_CARD_GO_STATION = "카드덱의 공간이 부족하여\n일부 카드는 보급고로 지급됩니다.";
	public string GACHA_CARD_GO_STATION2 = "카드 보관량의 최대치에 도달하였습니다.\n획득한 카드는 보급고로 지급됩니다";
	public string GACHA_DEMOCARD_BUY1 = "페스티벌 뽑기를 통해\n 해당 카드를 뽑을 수 있습니다.\n 카드뽑기로 이동하시겠습니까?";
	public string SUMMONGACHA_NOT_ENOUGH_LUNA = "루나가 부족합니다.";
	public string SUMMONGACHA_MEMORY_SUMMON_SUCCESS = "카드 소환이 성공했습니다.\n소환된 카드는 보급고로 지급됩니다.";
	public string SUMMONGACHA_MEMORY_SUMMON_FAIL = "카드 소환이 실패했습니다.";
	public string SUMMONGACHA_NORMAL_FAIL_NOT_ENOUGH_PIECE = "조각이 부족합니다.\n소환에 실패했습니다.";
	public string SUMMONGACHA_NORMAL_FAIL_WEEK_TIME_DIFFERENT = "소환목록이 갱신되었습니다.\n잠시후에 실행해 주세요.";
	public string SUMMONGACHA_NORMAL_FAIL_STATION_SPACE_NOT_ENOUGH = "보급고에 공간이 없어서 조각 뽑기를 진행할 수 없습니다.\n보급고를 정리해주세요.";
	
	//Shop
	public string SHOP_ARE_YOU_CONFIRM = "구입하시겠습니까?";
	public string SHOP_ARE_YOU_REBUY = "연장하시겠습니까?";
	public string SHOP_VIP_ZERO = "VIP.0은 구매할 수 있는 아이템이 없습니다.";
	public string NOW_SHOP_SCENE = "현재 페이지에서 구매가 가능합니다";
	public string GO_TO_THE_SHOP = "상점으로 이동하시겠습니까?";
	public string ITEM_BUY_SUCCESS = "아이템 구입에 성공하셨습니다.";
	/// <summary>
	/// The 7-day limit on remaining booster time is text only.
	/// </summary>
	public string BOOSTER_REMAINED_7_OVER = "부스터 남은 기간이 7일을 초과하여 더 이상 구입할 수 없습니다.";
	public string ITEM_BUY_FAIL = "아이템 구입에 실패하셨습니다.";
	public string SHOP_NO_FP = "친구 포인트가 부족합니다.";
	public string VIP_PRESENT_EXPLAIN = "선물은 해당 VIP등급에 도달 시 보급고로 지급됩니다.";
	public string VIP_LEVEL_EXPLAIN = "이상 구매 시 달성하는 VIP등급입니다.";
	public string VIP_MAX = "최고 VIP등급입니다";
	public string VIP_LEVEL_ZERO = "VIP등급이 0일 경우에는 VIP혜택이 없습니다.";
	public string LON_BUY_SUCCESS = "론 구입에 성공하셨습니다.";
	public string LON_BUY_FAIL = "론 구입에 실패하셨습니다.";
	public string LON_BUY_CANCEL = "론 구입을 취소 하셨습니다.";
	public string LON_FLAT30_REMAINED = "정액제 기간이 아직 남았습니다.";
	public string POWER_CAPSULE_NO_MORE_BUY = "오늘은 더 이상 파워캡슐을 구입할 수 없습니다.";
	public string SHOP_NO_LUNA = "루나가 부족합니다.\n루나를 충전하시겠습니까?";
	public string SHOP_NO_LON = "론이 부족합니다.\n론을 충전하시겠습니까?";
	public string NO_MORE_VIP_ITEM = "구매할 수 있는 아이템 개수가 없습니다.\n아이템 구매 개수 리셋 시간까지 기다려주세요.";
	public string POWER_CAPSUEL_FULL = "파워캡슐이 최대치이므로 더 이상 구입할 수 없습니다.";
	/// <summary>
	/// The parenthesised "once per day" limit is part of the displayed text.
	/// </summary>
	public string POPUP_SHOP_NOTICE = "지금 취소 하시면 일정시간 구매가 불가합니다.\n 취소하시겠습니까? \n(1일 1회 구매가능)";
	public string VIP_DAY_REWARD_RECEIVE = "보상을 수령 하였습니다.";
	public string VIP_DAY_REWARD_ERROR = "ERROR. 보상을 수령하지 못하였습니다.";
	public string VIP_DAY_REWARD_FP_FULL = "보유할 수 있는 FP를 초과하여 수령하지 못하였습니다.";
	
	
	public string ALREADY_BUY_ITEM = "이미 구매한 상품입니다.";
	public string RECEIVE_GROWUP_REWARD = "성장패키지 레벨업 보상을 수령하였습니다.\n보급고를 확인하세요!";
	public string RECEIVE_REWARD_ON_STATION = "보급고로 보상이 지급되었습니다.";
	public string NOT_REAL_PURCHASE = "정상적인 아이템 구매가 아닙니다.";
	public string STATION_RP_REWARD = "보급고에 RP 개인보상이 지급되었습니다.";
	//보급고
	public string STATION_EXIST_GACHA = "뽑기권이 존재합니다.\n 뽑기권을 모두 사용하지 않으면 모두수령 기능을 사용할 수 없습니다.";
	public string STATION_EXIST_EQUIPMENT = "장비가 존재합니다.\n 장비를 모두 받지 않으면 모두수령 기능을 사용할 수 없습니다.";
	public string STATION_EXIST_NOT_ENABLE = "현재 모두수령 기능으로 받을수 있는 보상이 없습니다.";
	public string STATION_NOT_YET = "준비 중입니다.";
	public string STATION_BY_GACHA = "카드덱 상한이 초과";
	public string STATION_ALL_REWARD = "보상을 모두 수령하셨습니다.";
	public string STATION_ALL_POINT = "포인트를 모두 수령하셨습니다.";
	public string STATION_ALL_NO = "수령할 보상이 없습니다.";
	public string STATION_FP_RECEIVE_IMPOSSIBLE = "이 보상을 받으면 FP 보유 상한선을 넘기거나 FP가 최대치입니다.\n FP보상을 수령할 수가 없습니다.";
	public string STATION_THERE_ARE_OVER_THING = "보관 상한이 초과된 물품이 있어 모두 수령할 수가 없습니다.";
	public string STATION_CARD_COUNT_OVER = "이 보상을 받으면 카드 상한치를 초과합니다.\n 보상을 수령할 수가 없습니다.";
	public string STATION_BY_SHOP = "상점에서 구입한 물품입니다.";
	public string STATION_NOW_ALL_GET = "보상을 전체 수령중입니다.";
	/// <summary>
	/// States that cards, equipment and draw tickets are left out of a claim-all.
	/// </summary>
	public string STATION_DO_YOU_WANT_ALL_GET = "전체 보상을 수령하시겠습니까?\n카드, 장비, 뽑기권은 수령되지 않습니다.";
	public string STATION_MAX_MASTER_KEY = "마스터키 보유량이 최대치입니다.\n더 이상 수령할 수 없습니다.";
	public string STATION_MAX_MASTER_KEY_OVER = "마스터키 최대 보유량을 초과하여 수령할 수 없습니다.";
	public string STATION_MAX_MASTER_BEING = "보상 내역 중 마스터키가 포함되어 있습니다.\n마스터키를 먼저 수령하세요.";
	public string STATION_CONNECTION_ERROR = "현재 네트워크가 불안정합니다. \n모두수령 기능을 사용할 수 없습니다.";
	//StageRewardADD_SEND
	public string STAGE_REWARD_ADD_DONE = "에어리어 클리어 보상을 수령하셨습니다.";
	public string STAR_REWARD_ADD_DONE = "별 수집 보상을 수령하셨습니다.";
	/// <summary>
	/// Begins with "을(를)", so the reward name is put in front of it.
	/// </summary>
	public string GET_REWARD = "을(를) 획득 하였습니다.";
	
	
	
	//DayTask
	public string DAY_TASK_FP_OVER = "FP의 보관량이 초과되어 보상을 수령할 수 없습니다.";
	
	//EventCoupon
	public string EVENT_COUPON_STATION_NO_SPACE = "보급고에 공간이 부족합니다.\n 보상을 수령할수 없습니다.";
	public string EVENT_COUPON_NO_NUMBER = "쿠폰 번호를 입력하세요.";
	public string EVENT_COUPON_GET_REWARD = "보급고로 보상이 지급되었습니다.";
	public string EVENT_COUPON_ALREADY_USED = "이미 보상이 지급된 쿠폰입니다.";
	public string EVENT_COUPON_ALREADY_USED2 = "이미 보상이 지급된 쿠폰이거나 \n 다른 쿠폰 보상을 받은 상태입니다.";
	public string EVENT_COUPON_GOT = "고객님은 이미 쿠폰 보상을 받았습니다.";
	public string EVENT_COUPON_NOT_VALID = "사용 가능한 쿠폰이 아닙니다.";
	public string EVENT_COUPON_NO_SEASON = "해당 쿠폰의 사용 기간이 아닙니다.";
	/// <summary>
	/// Rank 10 is the stated condition for this coupon reward.
	/// </summary>
	public string EVENT_COUPON_ON_LEVEL_TEN = "해당 쿠폰은 유저 랭크 10을 달성하면 지급됩니다.";
	
	//EVENTQUEST
	public string EVENT_NOT_YET = "해당 보상을 수령할 수 있는 조건이 아닙니다.";
	/// <summary>
	/// Ends with `\n` right after the phrase introducing the event period, so the actual dates are
	/// appended after it.
	/// </summary>
	public string EVENT_NOT_PERIOD = "이벤트 기간이 아닙니다.이벤트 기간은\n";
	public string EVENT_QUEST_COMPLETE = "이벤트 보상을 수령하였습니다.\n[FFFE00]보급고[FFFFFF]에서 확인하세요!";
	public string EVENT_OVER_TIME = "이벤트가 종료되었습니다.";
	public string EVENT_ALREADY_RECEIVE_REWARD = "이미 이벤트 보상을 수령하였습니다.";
	public string EVENT_NOT_QUEST_COMPLETE = "이벤트 완수조건을 만족하지 못하였습니다.";
	
	//Tutorial
	public string TUTORIAL_OPEN_ARES = "아레스 행성이 오픈되었습니다";
	public string TUTORIAL_COMPLETE = "축하합니다. 튜토리얼 종료 하셨습니다.";
	/// <summary>
	/// States that the device back button does not work during the tutorial; OPERATOR_SELECT says
	/// the same for operator selection.
	/// </summary>
	public string TUTORIAL_GOING = "튜토리얼 진행 중에는 기기의 뒤로가기 버튼이 작동하지 않습니다."; 	 
	
	//오퍼레이터
	public string OPERATOR_SELECT = "오퍼레이터 선택 중에는 뒤로가기 버튼이 작동하지 않습니다.";
	
	
	//messenger
	public string MESSENGER_NETWORK_ERROR = "네트워크 상태가 불안정합니다. \n 잠시후에 시도해 보시길 바랍니다.";
	public string MESSENGER_RECEIVE_FINAL_REWARD_FAIL = "보급고의 공간이 부족하여 보상을 수령할 수 없습니다.";
	public string MESSENGER_RECEIVE_FINAL_REWARD = "보급고로 지급되었습니다.";
	/// <summary>
	/// Each MESSENGER_RANKUP_REWARD_Lv* text names what is given at that rank; the levels in the
	/// names skip several numbers.
	/// </summary>
	public string MESSENGER_RANKUP_REWARD_Lv3 = "FP 1000이 지급되었습니다.";
	public string MESSENGER_RANKUP_REWARD_Lv4 = "각 속성 강화카드가 보급고로 지급되었습니다.";
	public string MESSENGER_RANKUP_REWARD_Lv6 = "장착가능한 장비가 보급고로 지급되었습니다.";
	public string MESSENGER_RANKUP_REWARD_Lv7 = "론20개가 보급고로 지급되었습니다.";
	public string MESSENGER_RANKUP_REWARD_Lv9 = "카드스토리를 가지고있는 카드가 보급고로 지급되었습니다.";
	public string MESSENGER_RANKUP_REWARD_Lv11 = "★3 뽑기권이 보급고로 지급되었습니다.";
	public string MESSENGER_RANKUP_REWARD_Lv12 = "MC 30이 보급고로 지급되었습니다.";
	public string MESSENGER_RANKUP_REWARD_Lv13 = "카드2장이 보급고로 지급되었습니다.";
	public string MESSENGER_RANKUP_REWARD_Lv14 = "즉시 진화가능한 카드 2장이 보급고로 지급되었습니다.";
	public string MESSENGER_RANKUP_REWARD_Lv15 = "초월진화 재료가 보급고에 지급되었습니다.";
	public string MESSENGER_NEW_MISSION = "메신저에 새로운 소식이 도착했습니다.";
	/// <summary>
	/// Begins with a space, so a rank label is put directly in front of it.
	/// </summary>
	public string MESSENGER_NOT_REACH_RANK = " 도달시 진행할 수 있습니다.";
	
	//Friend
	public string FRIEND_REQUEST = " 님에게\n 친구요청을 하시겠습니까?";
	public string FRIEND_SEND_MESSAGE = "빈 메세지는 보낼수 없습니다.";
	public string FRIEND_MAX_NOTICES = "친구수가 최대입니다.";
	public string FRIEND_SUCCESS = " 님과 \n친구가 되었습니다.";
	public string FRIEND_FAIL = "친구 맻기가 실패했습니다.";
	public string FRIEND_TARGET_MAX = "상대방이 최대 친구 수에 도달하였습니다.";
	public string FRIEND_BAD_WORD_INPUT = "금칙어가 포함되어 있습니다.";
	/// <summary>
	/// The limit of ten deletions a day is written only here.
	/// </summary>
	public string FRINED_DELETE_LIMITE_OVER = "친구삭제는 하루10명까지만 가능합니다.";
	public string FRINED_NOT_EXISTS = "대상 유저가 존재하지 않습니다.";
	public string INVITE_SUCCESS = "성공적으로 추쳔하셨습니다.\n보급고에서 [FFFE00]프리미엄 티켓[FFFFFF]을 확인하세요!";
	public string INVITE_NO_NAME = "존재하지 않는 아이디 입니다.";
	public string INVITE_ALREADY_RECOMMAND = "이미 추천기능을 이용하셨습니다.";
	public string INVITE_MAX_NUM = "추천 상한 수가 초과한 유저입니다";
	public string INVITE_RANK_OVER = "5랭크이하만 추천이 가능합니다.";
	public string INVITE_SELF = "자기자신은 추천 할 수 없습니다.";
	public string INVITE_REQUEST_FRIEND_FAIL = "상대가 더 이상 친구요청을 받을 수 없습니다.";
	public string INVITE_REQUEST_SUCCESS = "친구 요청을 하였습니다.";
	public string INVITE_REQUEST_ALREADY_FRIEND = "이미 친구입니다.";
	public string INVITE_REQUEST_ALREADY_REQUEST = "이미 친구 요청을 하였습니다.";
	//Mission
	public string NO_COLLECT_CARD = "컬렉션을 다 모으지 못한 카드입니다.";
	public string NO_RESIST_CARD_IN_COLLECTION = "잘못된 퀘스트 입니다.";
	public string ALREADY_RECEIVE_REWARD = "이미 보상을 받았습니다.";
	
	//account withdraw
	public string OPTION_WITHDRAW = "탈퇴 신청일 기준으로 [FF0000]7일[FFFFFF]간 유예기간을 거치며\n유예기간 종료 후 계정은 영구삭제됩니다.\n\n유예기간중에는 탈퇴신청을 취소할 수 있습니다.\n정말 [FF0000]탈퇴[FFFFFF]하시겠습니까?";
	public string OPTION_WITHDRAW_CANCEL = "탈퇴 신청을 [FF0000]철회[FFFFFF]하시겠습니까?";
	public string OPTION_WITHDRAW_CALL_COMPLETE = "탈퇴 신청이 처리되었습니다.\n그 동안 창공의 수호자를 이용해 주셔서 감사합니다.";
	public string OPTION_WITHDRAW_CANCEL_COMPLETE = "탈퇴 신청이 철회를 되었습니다.\n게임을 종료 후 다시 접속해주세요.감사합니다.";
	
	//Skill
	public string BUFF_SKILL_COOLTIME_DOWN = "스킬 쿨타임 하강";
	public string BUFF_ATTACK_UP = "공격력 상승";
	public string BUFF_ATTACK_DOWN = "공격력 하락";
	public string BUFF_DEFENCE_UP = "방어력 상승";
	public string BUFF_DEFENCE_DOWN = "방어력 하락";
	public string BUFF_BARRIER = "데미지 흡수";
	public string BUFF_STUN = "기절";
	public string BUFF_TAUNT = "도발";
	public string BUFF_DOT_DAMAGE = "추가 데미지";
	public string BUFF_BLEEDING = "출혈";
	public string BUFF_IRON_CURTAIN = "디버프 면역";
	public string BUFF_GIANT_SHIELD = "일반공격 무시";
	public string BUFF_FAIL = "대상 없음";
	public string BUFF_ATTACK_DELAY = "공격순서 지연";
	public string BUFF_DEBUFF_CANCELLATION = "디버프 해제";
	public string BUFF_CANCELLATION = "버프 해제";
	public string BUFF_TARGETTING = "일점사 대상";
	public string BUFF_ATTACK_AND_DEFENCE = "공방 능력치 상승";
	public string BUFF_SPEED_UP = "공격속도 상승";
	public string BUFF_SPEED_DOWN = "공격속도 하락";
	public string BUFF_GAUGE_UP = "공격게이지 상승";
	public string BUFF_GAUGE_DOWN = "공격게이지 감소";
	public string BUFF_MIRROR_WALL = "데미지 반사";
	public string BUFF_SILENCE = "침묵";
	public string BUFF_NEVER_HEAL = "치유 불가능";
	public string BUFF_DEFENCE_IGNORE  = "방어력 무시";
	public string BUFF_DEFENCE_PIERCE = "방어력 관통";
	public string BUFF_DOT_HEAL = "지속 회복";
	public string BUFF_SKILL_COOLTIME_UP = "쿨타임 증가";
	public string BUFF_RELOAD_DISTURB = "리로드 방해";
	public string BUFF_TIME_REMAIN_DOWN = "지속시간 반감";
	public string BUFF_IMMUNITY = "면역";
	public string LEADER_SKILL_NONE = "리더 스킬이 없습니다.";
	public string NO_AREA_SELECTED  = "에어리어 정보가 없어 배틀 준비창을 종료합니다.";
	
	public string NO_EQUIPMENT_ROOM_IN_STATION = "장비를 수령할 수 없습니다.\n카드덱으로 이동하여 장비를 정리하거나\n상점에서 장비 소지칸 증가 아이템을 구매하세요.";
	/// <summary>
	/// Requires at least two free equipment slots before entering a battle, a figure written only
	/// in this text.
	/// </summary>
	public string NO_EQUIPMENT_ROOM_IN_RTB = "전투에 진입할려면 장비 소지칸이\n2칸 이상 남아 있어야합니다.\n카드덱으로 이동하여 장비를 정리하거나\n상점에서 장비 소지칸 증가 아이템을 구매하세요.";

	public string NO_USE_BACK_REWARD_GET = "보상을 받는중에는 뒤로가기 버튼을 사용할 수 없습니다.";
	public string NO_USE_BACK_DIALOGUE = "대화보기에서는 뒤로가기 버튼을 사용할 수 없습니다.\n스킵 버튼이 있을 경우 스킵 버튼을 사용하세요";
	public string NO_USE_BACK_BATTLE_RESULT = "배틀 후 결과창에서는 뒤로가기 버튼을 사용할 수 없습니다.";
	/// <summary>
	/// The card-related back-button messages give server communication as the reason; the others
	/// give no reason.
	/// </summary>
	public string NO_USE_BACK_GACHA_RESULT = "카드 뽑기 중에는 서버와 통신중이므로\n뒤로가기 버튼을 사용할 수 없습니다.";
	public string NO_USE_BACK_CARD_ENHANCE = "카드 강화 중에는 서버와 통신중이므로\n뒤로가기 버튼을 사용할 수 없습니다.";
	public string NO_USE_BACK_CARD_EVOLUTION = "카드 진화 중에는 서버와 통신중이므로\n뒤로가기 버튼을 사용할 수 없습니다.";
	public string NO_USE_BACK_CARD_AWAKE = "카드 각성 중에는 서버와 통신중이므로\n 뒤로가기 버튼을 사용할 수 없습니다.";
	public string NO_USE_BACK_EQUIPMENT_ENHANCE = "장비강화중에는 뒤로가기 버튼을 사용할 수 없습니다.";
	public string NO_USE_BACK_CHECK_NETWORK = "통신상태 확인중에는 뒤로가기 버튼을 사용할 수 없습니다.";
	//배틀첨
	public string PVP_REMATCHING_COMPLETE = "대전상대가 갱신되었습니다.";
	public string PVP_SELECTED_DECK_NO_CARD = "선택된 덱은 카드가 등록되지 않았습니다.";
	public string PVP_CONNECTION_ERROR = "통신이 원활하지 않습니다.";
	public string PVP_PPOINT_SHORTAGE = "P 포인트가 부족합니다.";
	public string PVP_MAX_BUYCOUNT = "구매 할 수 있는 갯수를 초과하였습니다.";
	public string PVP_PURCHASE_COMPLTE = "성공적으로 구매하였습니다.\n 보급고에서 수령 해 주세요.";
	/// <summary>
	/// The weekly closing window is written into the text as a fixed time range.
	/// </summary>
	public string PVP_SCENE_CLOSE = "일요일 오후 10:00부터 12:00까지는 보상집계관계로\nPVP를 이용할 수 없습니다.";
	public string PVP_SCENE_CLOSE_FOR_CHECK = "점검 중 입니다.";
	public string PVP_SEASEON_CHANGE = "새 시즌이 시작되었습니다.\n 다시 배틀존에 입장해 주세요.";
	/// <summary>
	/// Both this and PVP_LASTONECARD state that deck 1 serves as the defence deck in PvP.
	/// </summary>
	public string PVP_FIRSTDECK_NOSETTING ="PVP대전에서 1번덱이 방어덱으로 사용됩니다.\n1번덱에 카드를 등록해야지 PVP를 즐기실 수 있습니다.";
	public string PVP_LASTONECARD = "PVP대전에서 1번덱이 방어덱으로 사용됩니다.\n1번덱에 카드가 최소 한장은 있어야 합니다.";
	public string PVP_DECK_USE = "PVP덱에 장착 중입니다. 장착 중인 카드는 판매할 수 없습니다";
	public string NOMAL_DECK_USE = "일반덱에 장착 중입니다. 장착 중인 카드는 판매할 수 없습니다";
	public string PVP_STORE_STATION_FULL = "보급고가 가득차 상품을 구매할 수 없습니다.\n로비로 이동하여 보급고를 정리해 주세요.";
	
	//길드
	public string GUILD_G_POINT_NOT_ENOUGH = "G포인트가 부족합니다.";
	public string GUILD_DESTORY2 = "길드가 해체되었습니다.";
	public string GUILD_INPUT_SEARCH_GUILD_NAME = "검색할 길드명을 입력해 주세요.";
	public string GUILD_ALREADY_JOIN_REQUEST_COMPLETE = "이미 길드신청이 완료된 길드입니다.";
	public string GUILD_TARGET_GUILD_NOT_EXIST = "현재 대상 길드가 존재하지 않습니다.";
	public string GUILD_MEMBER_CAPACITY_NOT_ENOUGH = "길드의 자리가 부족합니다.";
	public string GUILD_EXILE_NOTICE = "길드에서 탈퇴하면 1일 동안은 길드에 가입할 수 없습니다.";
	public string GUILD_ALREADY_GUILD_JOIN = "이미 길드에 가입된 상태입니다.";
	/// <summary>
	/// The guild-member strings from here on begin with "님" or "\n 님", so a player name is put in
	/// front of them.
	/// </summary>
	public string GUILD_JOIN_FAIL1 = "님이 길드 가입에 실패했습니다.\n 이미 다른 길드에 가입했거나 정원이 가득 찼습니다.";
	public string GUILD_JOIN_FAIL2 = "님이 길드 가입에 실패했습니다.\n 가입신청을 취소했습니다.";
	public string GUILD_JOIN_SUCCESS2 = "님이 길드에 가입되었습니다.";
	public string GUILD_NOWHERE_TARGET_USER_AT_JOIN_LIST = "\n 님이 길드 신청리스트에 존재하지 않습니다.\n 이미 제외되었거나 신청을 취소했습니다.";
	public string GUILD_TARGET_USER_GUILD_JOINLIST_DELETE = "\n 님이 길드 신청리스트에  제외되었습니다.";
	public string GUILD_TARGET_MEMBER_VICE_GUILD_MASTER_UPGRADE = " 님을 \n부길드 마스터로 승급하시겠습니까?";
	public string GUILD_TARGET_VICE_GUILD_MASTER_DOWNGRADE = " 님을 \n부길드 마스터에서 해임하시겠습니까?";
	/// <summary>
	/// Uses the bracketed hex token to begin the warning and "[-]" to close it, the form many guild
	/// strings below also use.
	/// </summary>
	public string GUILD_MASTER_MANDATE_ALERT =" 님을 \n길드 마스터로 위임하시겠습니까?\n[FF0000]이 명령을 실행하면 플레이어는 일반 길드원으로 강등됩니다.[-]";
	public string GUILD_TARGET_MEMBER_EXILE = " 님을 \n추방하시겠습니까?";
	/// <summary>
	/// The two halves surround a count: SUCCESS1 + "3" + SUCCESS2 reads as an attendance notice
	/// that three power capsules were given.
	/// </summary>
	public string GUILD_ATTENDANCE_SUCCESS1 = "길드 출석을 하였습니다.\n보상으로 파워캡슐 ";
	public string GUILD_ATTENDANCE_SUCCESS2 = "개가 지급되었습니다.";
	public string GUILD_ATTENDANCE_FAIL = "출석 체크에 실패했습니다. \n 잠시후에 실행해 주시기 바랍니다.";
	public string GUILD_ATTENDANCE_FAIL2 = "출석 체크에 실패했습니다. \n 길드에서 추방당했습니다.";
	public string GUILD_MASTER_EXILE_IMPASSBLE = "길드 마스터는 길드를 탈퇴할수 없습니다.";
	public string GUILD_MASTER_EXILE_IMPASSBLE2 = "길드 마스터는 길드를 탈퇴혹은 추방할수 없습니다.";
	public string GUILD_GUILDMEMBER_EXILE_FAIL = "현재 대상 길드원이 존재하지 않거나 상위계급으로 변동되어 삭제할수 없습니다.";
	public string GUILD_ALREADY_EXILE = "이미 길드에서 추방된 상태입니다.";
	public string GUILD_EXILE_SUCCESS = "길드에서 탈퇴 하였습니다.\n길드에서 탈퇴하면 24시간동안 길드에 가입할 수 없습니다.";
	public string GUILD_GUILDMEMBER_EXILE = "대상길드원이 추방되었습니다.";
	public string GUILD_SECESSION = "정말 길드를 탈퇴하시겠습니까? \n[FF0000]24시간 동안 다른 길드에 가입할 수 없습니다[-]";
	public string GUILD_VICE_GUILD_MASTER_NOMINATION = "부길드 마스터 임명이 성공했습니다.";
	public string GUILD_VICE_GUILD_MASTER_REMOVAL = "부길드 마스터 직위가 해제되었습니다.";
	public string GUILD_VICE_GUILD_MASTER_NOMINATION_FAIL = "현재 대상 길드원이 존재하지 않습니다.";
	public string GUILD_MASTER_CHAGE_SUCCESS = "길드 마스터 교체가 성공했습니다.";
	public string GUILD_MASTER_CHAGE_FAIL_NO_GUILD_MEMBER = "길드 마스터 교체가 실패했습니다. \n 대상 길드원이 존재하지 않습니다"; 
	/// <summary>
	/// The cap of three vice masters is written only in the text.
	/// </summary>
	public string GUILD_VICE_GUILD_MASTER_MAX_THREE = "부길드 마스터는 최대 3명까지 임명 가능합니다.";
	public string GUILD_COMMENT_CHANGE_SUCCESS = "길드소개 변경이 완료되었습니다.";
	public string GUILD_NOTICE_CHANGE_SUCCESS = "공지사항 변경이 완료되었습니다.";
	/// <summary>
	/// The limits, 150 Korean or 300 English characters and 10 lines, are not enforced by this
	/// class.
	/// </summary>
	public string GUILD_NOTICE_UPDATE_FAIL = "한글 150자, 영문, 숫자 300자까지 입력이 가능하며\n 최대 10줄까지 작성할 수 있습니다";
	public string GUILD_NOTICE_TEXT_FAIL_EXILE = "길드에서 추방당했습니다. \n변경이 실패했습니다.";
	public string GUILD_NOTICE_TEXT_FAIL_NO_GOOD_WORD ="금칙어가 포함되어 있습니다. \n변경이 실패했습니다.";
	public string GUILD_DESTORY = "길드를 해체하시겠습니까?\n [FF0000]해체 후에는 복구가 불가능 합니다.[-]";
	public string GUILD_DESTORY_FAIL = "길드원이 있는 경우에는 길드를 해체할 수 없습니다.";
	/// <summary>
	/// The 10,000 Luna daily donation limit is written twice in this one string.
	/// </summary>
	public string GUILD_LUNA_GIVE_DISABLE = "1일 최대 기부량은 10,000루나 입니다.\n 하루에 10,000루나 이상 기부할 수 없습니다.";
	public string GUILD_LUNA_GIVE_DISABLE_MAX_LEVEL ="이미 최대레벨입니다 더이상 기부할수 없습니다.";
	public string GUILD_LUNA_GIVE_DISABLE_EXILE ="길드에서 추방당했습니다 기부할수 없습니다.";
	public string GUILD_LUNA_GIVE_DISABLE_EXILE2 = "이미 길드에서 추방된 상태입니다. \n 기부할수 없습니다.";
	public string GUILD_LUNA_GIVE_FAIL = "루나 기부가 실패했습니다.";
	public string GUILD_LUNA_GIVE_FAIL_NOT_ENOUGH_LUNA = "루나 기부가 실패했습니다.\n루나가 부족합니다.";
	public string GUILD_CREATE = "길드가 창설되었습니다.";
	public string GUILD_CREATE_FAIL_NO_GOOD_WORD = "길드 이름 혹은 길드 소개에 금칙어가 존재합니다.";
	public string GUILD_CREATE_FAIL_NO_GOOD_WORD2 = "길드 이름에는 띄워쓰기와 특수 문자를 사용 할 수 없습니다.";
	public string GUILD_CHARACTER_LIMIT = "한글2~8자 또는 영문2~16자 이내로 입력해 주세요.";
	public string GUILD_ALREADY_JOIN = "이미 다른 길드에 가입중입니다.";
	public string GUILD_NAME_ALREADY_CREATE = "동일한 길드 이름이 존재합니다.";
	public string GUILD_NOT_CREATE_LUNA_LOW_OR_LEVEL_LOW = "길드를 창설할수 없습니다.\n루나가 부족하거나 플레이어의 레벨이 낮습니다.";
	public string GUILD_INPUT_GUILD_NAME = "길드 이름을 입력해 주세요.";
	public string GUILD_JOIN_INFO = " 길드에 가입하시겠습니까? \n [FFFF00]해당 길드는 승인 없이 즉시 가입됩니다.[-]";
	public string GUILD_JOIN_REQUEST_INFO = " 길드에 가입 신청하시겠습니까? \n [FFFF00]신청 후 3일간 응답이 없는 경우 자동 취소 됩니다.[-]";
	public string GUILD_JOIN_SUCCESS = "길드에 가입되었습니다.";
	public string GUILD_ASK_SUCCESS = "길드에 가입 신청 되었습니다.";
	public string GUILD_ALREADY_ASK = "이미 가입신청을 한 상태입니다.";
	
	//채팅
	public string CHATTING_VALID_RANGE ="채널은 1~999번만 진입이 가능합니다";
	/// <summary>
	/// The channel range given here, 1 to 30, is separate text from the 1 to 999 in
	/// CHATTING_VALID_RANGE.
	/// </summary>
	public string CHATTING_NO_CHANNEL_NUMBER = "변경할 채널의 번호(1~30)를 입력하세요.";
	public string CHATTING_BLOCK_FRIEND = "채팅이 차단되었습니다.\n1분 후 다시 채팅을 보실 수 있습니다.";
	public string CHATTING_BLOCK_REQUEST = "채팅을 차단하시겠습니까?";
	public string CHATTING_SENDER_INFO = "채팅을 보낸 사람이 없습니다.";
	public string CHATTING_BLOCK_LITERATION = "동일한 내용을 계속 입력하셔서 1분간 채팅이 차단 되었습니다.";
	public string CHATTING_CHANGE_CHANNEL = "채널을 변경 중입니다.";
	
	//Operator
	public string OPERATOR_FIRST_SELECT = "이 오퍼레이터로 결정하시겠습니까?";
	/// <summary>
	/// The Rank 50 requirement sits between a hex token and "[-]".
	/// </summary>
	public string OPERATOR_SELECT_NOTICE_LV30 = "해당 오퍼레이터를 선택하시겠습니까?\n[FF0000]다른 오퍼레이터를 획득하기 위해서는\n구입 또는 Rank 50을 달성해야 합니다.[-]";
	public string OPERATOR_SELECT_NOTICE_LV50 = "이 오퍼레이터로 선택하시겠습니까?";
	public string OPERATOR_BUY_NOTICE = "구입하시겠습니까?";
	public string OPERATOR_GIFT_NOT_SELETED = "오퍼레이터의 선물이 선택되지 않았습니다.";
	public string OPERATOR_LIKABILITY_MAX = "오퍼레이터의 호감도와 레벨이 최대수치입니다.\n선물을 줄 수 없습니다.";
	public string OPERATOR_LIKABILITY_MIN = "오퍼레이터의 호감도가 최소수치이며 레벨은 최대수치입니다.\n선물을 줄 수 없습니다.";
	public string OPERATOR_MAIN_SELECTE = "해당 오퍼레이터를 메인오퍼레이터로 선택하시겠습니까?";
	public string OPERATOR_OPEN_SUCCESS	= "오퍼레이터가 오픈되었습니다.";
	public string OPERATOR_BUY_SUCCESS = "오퍼레이터가 구입되었습니다.";
	public string OPERATOR_BUY_NOT_ENOUGH_LON = "론이 부족합니다.\n론을 충전하시겠습니까?";
	/// <summary>
	/// Begins with "에게", so the operator's name is put in front of it to form the gift question.
	/// </summary>
	public string OPERATOR_GIVE_GIFT = "에게 선물하시겠습니까?";
	public string OPERATOR_SKILL_USE_IMPASSBLE = "아직 사용할 수 없습니다.";
	public string OPERATOR_GIFT_NOT_HAVE = "줄 수 있는 선물이 없습니다.";
	public string OPERATOR_OPEN_NOTICE_LV_30 = "오퍼레이터를 해제할 수 있습니다.";
	public string OPERATOR_OPEN_NOTICE_LV_50 = "오퍼레이터를 해제할 수 있습니다.";
	public string OPERATOR_ITEM_GET_MENT = "획득했습니다.";
	public string OPERATOR_SKILL_USE_FAIL = "오퍼레이터 특수기능 사용에 실패했습니다. \n통신상태가 원활하지 않습니다.";
	
	//POPUPSHOP 팝업상점
	public string POPUPSHOP_BUY_SUCCESS = "성공적으로 구매하였습니다.";
	public string POPUPSHOP_LON_SHORTAGE = "보유한 론이 부족합니다.";
	public string POPUPSHOP_BONUSPACKAGE_GIVE = "보너스상점 패키지의\n랭크업 달성보상 물품이 지급되었습니다.";
	/// <summary>
	/// States the rule of a single product, once per day.
	/// </summary>
	public string POPUPSHOP_EXPLAIN_TEXT = "한가지 상품만 1일 1회 구매가능합니다.";
	
	public string GO_RANKUP_REWARD = "랭크업 보상이 지급되었습니다!\n보급고에서 수령해 주세요.";
	
	//m말딱지 뽑기 SHAPE
	public string SHAPE_DUNGEON_ITEM_BUY_FAIL1 = "아이템이 존재하지 않습니다.";
	public string SHAPE_DUNGEON_ITEM_BUY_FAIL2 = "아이템 구입 기간이 지났습니다.";
	public string SHAPE_DUNGEON_ITEM_BUY_FAIL3 = "하루에 구입할수 있는 아이템 한도를 초과했습니다.";
	public string SHAPE_DUNGEON_ITEM_BUY_FAIL4 = "소유한 조각이 부족합니다.";
	public string SHAPE_DUNGEON_ITEM_BUY_SUCCESS = "아이템 구입에 성공했습니다.";
	
	/// <summary>
	/// The shared instance; it stays null until the first read of Ins. Message has no explicit
	/// constructor, so C# supplies a public parameterless one, and objects built with it are
	/// separate from this one.
	/// </summary>
	private static Message instance = null;
	/// <summary>
	/// Every caller is meant to read the text through this property so that all screens share one
	/// set of strings.
	/// </summary>
	public static Message Ins {
		get {
			// On the first read the field is null, so a new Message is built here and all of its
			// field initializers run at that moment.
			if ( instance == null )
			{
				instance = new Message();
			}
			// Every read after the first skips the creation branch and returns the same object.
			return instance;
		}
	}
	
}
