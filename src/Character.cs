/*
 * Holds the player's speed and bonus flags and launches a tissue when CharacterMovement raises its
 * fire callback. Start subscribes Sneeze to CallbackFire, so the sound delay and cooldown are
 * handled there. Sneeze plays the particle effect if one is assigned, then spawns and pushes a
 * tissue.
 */
using UnityEngine;

public class Character : MonoBehaviour
{
    public float speed = 5f;

	public bool bonusSmokeActivated;
	public bool bonusNegativectivated;
	public bool bonusSpeedActivated;

	public ParticleSystem atchoum;

	CharacterMovement charamove;

	bool canSneeze = true;

	[SerializeField] GameObject prefabTissue;
	[SerializeField] GameObject negativePlane;
	[SerializeField] GameObject smoke;

	void Start()
	{
		GetComponent<CharacterMovement>().CallbackFire += Sneeze;
		charamove = GetComponent<CharacterMovement>();
	}

	public void ActiveNegativePlane(bool active)
	{
		negativePlane.SetActive(active);
	}

	public void ActiveSmoke(bool active)
	{
		smoke.SetActive(active);
	}

	void Update ()
	{
	}

	public void Sneeze()
	{
		if (atchoum)
		{
			atchoum.Play();
		}
		FireTissue();
	}

	/// <summary>
	/// Given in local space and turned into world space by TransformDirection, so the default
	/// pushes up and forward relative to the character's facing.
	/// </summary>
	[SerializeField] Vector3 forceVector = new Vector3(0, 1, 1);
	public void FireTissue()
	{
		// Runs with each sneeze: a new tissue is pushed where the mage faces, so a tissue prefab
		// without a Rigidbody throws.
		if (prefabTissue)
		{
			Rigidbody tissueRigidbody = Instantiate(prefabTissue, transform.position, Quaternion.identity).GetComponent<Rigidbody>();
			tissueRigidbody.AddForce(transform.TransformDirection(forceVector));
		}
	}
}
