/*
 * Caches the Coin and Explosion child particle systems on Awake, then plays the coin effect and
 * emits one explosion particle.
 */
using UnityEngine;

public class BattleNpcUnitDeadEffect : MonoBehaviour
{
	private ParticleSystem coinEffect = null;
	private ParticleSystem unitExplosion = null;

	private void Awake() 
	{
		coinEffect = transform.FindChild("Coin").particleSystem;
		unitExplosion = transform.FindChild("Explosion").particleSystem;
	}
	
	public void PlayerUnitDeadAnimation() 
	{
		coinEffect.Play();
		unitExplosion.Emit(1);
	}
}
