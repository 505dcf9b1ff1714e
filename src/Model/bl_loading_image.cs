/*
 * Record tying an image id to an asset bundle name and number and to a scene.
 */
using UnityEngine;

namespace Model
{
	public class bl_loading_image
	{
		public int image_id;
		public string assetbundle_name;
		public int assetbundle_no;
		public int scene_id;
		public string scene_name;
	}

}
