namespace Model

{
    // 배틀 결과 정보
    public class BattleResultInfo
    {
        // 돈(luna)
        public int getLuna;
    }
}
