/*
 * Record of an indexed image name, a link URL and a web-view flag.
 */
using UnityEngine;

namespace Model 
{
	public class bl_popup_notice
	{
		public int idx;
		public string image_name;
		public string link_url;
		public bool is_web_view;
	}
}
