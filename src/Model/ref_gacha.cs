/*
 * Defines one gacha offer: type, draw count, name, currency type and amount, discount, per-rarity
 * probabilities for rarities 1 to 6, and an open to close time window.
 */
using System;

namespace Model
{
    public class ref_gacha
    {
        public int gacha_id;
        public int gacha_type;
        public int gacha_count;
        public string gacha_name;
        public int money_type;
        public int money_amount;
        public int discount_rate;
        public int gacha_property;
        public int rare1_probability;
        public int rare2_probability;
        public int rare3_probability;
        public int rare4_probability;
        public int rare5_probability;
        public int rare6_probability;
        public DateTime open_time;
        public DateTime close_time;
    }
}
