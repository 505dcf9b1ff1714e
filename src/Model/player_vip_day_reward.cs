/*
 * Record of a reward-receive value and the time it was received.
 */
using UnityEngine;

namespace Model
{
	public class player_vip_day_reward
	{
		public int reward_receive;
		public System.DateTime reward_receive_time;

	}
}
