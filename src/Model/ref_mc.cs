/*
 * Describes one mc entry: name, type, sell id and amount, six per-VIP-level ints vip0 to vip5, and
 * an open to close time window.
 */
using System;

namespace Model
{
    public class ref_mc
    {
        public int mc_id;
        public string mc_name;
        public int mc_type;
        public int sell_id;
        public int sell_amount;
        public int vip0;
        public int vip1;
        public int vip2;
        public int vip3;
        public int vip4;
        public int vip5;
        public DateTime open_time;
        public DateTime close_time;
    }
}
