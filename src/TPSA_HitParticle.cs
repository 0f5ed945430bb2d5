/*
 * Picks a hit-effect prefab for a surface tag, through a static instance that other code reaches
 * without a reference.
 */
using UnityEngine;

public class TPSA_HitParticle : MonoBehaviour
{
	public static TPSA_HitParticle Instance;

	public GameObject MetalParticle;

	public GameObject BodyParticle;

	public GameObject WaterParticle;

	public GameObject ConcreteParticle;

	public GameObject BoxParticle;

	public GameObject WoodParticle;

	private void Awake()
	{
		// Each Awake overwrites Instance, so the last component to wake is the one callers get;
		// before any Awake it is null.
		TPSA_HitParticle.Instance = this;
	}

	public GameObject SelectHitParticle(string HitTag)
	{
		GameObject result = null;
		// Matching is exact and case-sensitive. Some tags share a prefab, e.g. "Carpet" returns
		// BoxParticle, and an unlisted tag returns null.
		switch (HitTag)
		{
		case "Concrete":
			result = this.ConcreteParticle;
			break;
		case "Body":
			result = this.BodyParticle;
			break;
		case "Enemy":
			result = this.BodyParticle;
			break;
		case "Water":
			result = this.WaterParticle;
			break;
		case "Box":
			result = this.BoxParticle;
			break;
		case "Carpet":
			result = this.BoxParticle;
			break;
		case "Metal":
			result = this.MetalParticle;
			break;
		case "Wet":
			result = this.WaterParticle;
			break;
		case "Wood":
			result = this.WoodParticle;
			break;
		}
		return result;
	}
}
