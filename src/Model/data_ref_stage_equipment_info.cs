namespace Model
{
    /// <summary>
    /// One equipment-drop row for a stage, keyed by stage_id.
    /// </summary>
    public class data_ref_stage_equipment_info
    {
        public int   stage_id; 
        public string fortress_name; 
        public int difficulty;

        // 적 속성 
        public int   attribute;

        // 세트 옵션 효과 
        public string set_effect_explain;

        // 세트 옵션 효과 
        public string set_effect;

        // 드롭 되는 장비 
        public int[] equipment;
    }
}
