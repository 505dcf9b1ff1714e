namespace Model
{
    // 대화 refrence class
    public class ref_dialogueContent
    {

		// 대사 id
		public int dialogueContent_id;
		
		// 대화 id
		public int dialogue_id;
		
		// 배경이미지 id
		public int background_id;
		
		// 배경음악 id
		public int bgm_id;

        // 이펙트영상 id
        public int effect_id;

		// 효과음 id
		public int sfx_id;

		// 대화 화자
		public string dialogue_teller;

        // 캐릭터 id 1
		public int character1_id;

		// 캐릭터 표정 (0: 일반, 1:악, 2: 창피, 기타:표정은 보이지 않음) 1
		public int character1_state;

		// 캐릭터 id 2
		public int character2_id;

		// 캐릭터 표정 (0: 일반, 1:악, 2: 창피, 기타:표정은 보이지 않음) 2
		public int character2_state;

		// 캐릭터 id 3
		public int character3_id;

		// 캐릭터 표정 (0: 일반, 1:악, 2: 창피, 기타:표정은 보이지 않음) 3
		public int character3_state;

		// 대사
		public string dialogue_content;
        
    }
}
