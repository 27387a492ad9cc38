using UnityEngine;

/// <summary>
/// Shows each effect at the point given: its particle system moves there and emits.
/// </summary>
public class EffectManager : MonoBehaviour
{
	[SerializeField]
	private ParticleSystem lvEffect;
	[SerializeField]
	private ParticleSystem attackEffect;
	[SerializeField]
	private ParticleSystem damageEffect;
	[SerializeField]
	private ParticleSystem smokeEffect;
	[SerializeField]
	private ParticleSystem smokeEffectBlack;

	public void LvEffect(Vector2 vec){
		ShowEffect(lvEffect, vec);
	}

	public void AttackEffect(Vector3 vec){
		ShowEffect(attackEffect, vec);
	}

	public void DamageEffect(Vector3 vec){
		ShowEffect(damageEffect, vec);
	}

	public void SmokeEffect(Vector3 vec){
		ShowEffect(smokeEffect, vec);
	}

	public void SmokeEffectBlack(Vector3 vec){
		ShowEffect(smokeEffectBlack, vec);
	}

	private void ShowEffect(ParticleSystem effect, Vector3 vec){
		effect.transform.position = vec;
		effect.Emit(1);
	}
}
