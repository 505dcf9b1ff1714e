namespace Model

{
    // 행성정보 refrence class
    public class ref_planet
    {
        // 행성 id
        public int planet_id;

        // 핼성 name
        public string planet_name;
    }
}
