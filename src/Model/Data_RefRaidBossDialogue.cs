namespace Model
{
    /// <summary>
    /// Line spoken by a raid boss for one dialogue type.
    /// </summary>
    public class Data_RefRaidBossDialogue
    {
        public int raidboss_id;                             // 레이드 보스 ID  (RAID_BOSS_ID)
        public State.RAID_DIALOGUE_TYPE dialogueType;       // 대사 타입  (RAID_DIALOGUE_TYPE)
        public string dialogueText;                         // 대사 텍스트
    }
}
