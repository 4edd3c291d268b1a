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
		// Registration relies on a CharacterMovement on the same object; Sneeze runs only after
		// its sound delay.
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
		FireTissue();
	}

	public void Sneeze()
	{
		if (atchoum)
		{
			atchoum.Play();
		}
	}

	[SerializeField] Vector3 forceVector = new Vector3(0, 1, 1);
	public void FireTissue()
	{
		// Runs every frame from Update, pushing the prefab asset's Rigidbody, so a missing
		// Rigidbody throws each frame.
		if (prefabTissue)
		{
			Rigidbody tissueRigidbody = prefabTissue.GetComponent<Rigidbody>();
			tissueRigidbody.AddForce(forceVector);
		}
	}
}
