/*
 * Runs in the editor too: while Time.timeSinceLevelLoad is zero it copies _renderQueue onto the
 * first mesh material, and once time advances it destroys itself.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RQChanger : MonoBehaviour {

	public Material _mat;
	public int _renderQueue;
	public MeshRenderer _meshRender;

	void Update() 
	{
		if (_meshRender != null)
		{
			_mat = _meshRender.materials[0];
		}
		
		if( _mat != null )
		{
			if (Time.timeSinceLevelLoad > 0)
			{
				Destroy(this);
			}
			else
			{
				_mat.renderQueue = _renderQueue;
			}
		}
	}
}
