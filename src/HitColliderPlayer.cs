/*
 * Short-lived hit volume for a player's shot. On each CharacterMovement fire callback, a coroutine
 * enables the capsule trigger for half a second. A "Bot"-tagged collider that enters it either
 * grants a bonus, if it is a GolDRogerChicken, or is switched to the shooter's team through
 * ChickenTeam.SetTeam.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof (CapsuleCollider))]
public class HitColliderPlayer : MonoBehaviour {

    CharacterMovement charaMovement;
    CapsuleCollider capsule;
    TeamPlayer team;
    Character character;

    private void Awake()
    {
        // The lookups start from the parent, so the components are expected on an ancestor of this
        // collider object.
        charaMovement = transform.parent.GetComponentInParent<CharacterMovement>();
        team = transform.parent.GetComponentInParent<TeamPlayer>();
        capsule = GetComponent<CapsuleCollider>();
        character = transform.parent.GetComponentInParent<Character>();
    }
    // Use this for initialization
    void Start ()
    {
        charaMovement.CallbackFire += EnableTrigger;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Bot")
        {
            

            if(other.gameObject.GetComponent<GolDRogerChicken>())
            {
                other.gameObject.GetComponent<GolDRogerChicken>().GiveABonus(character);
            }
            else
            {
                other.gameObject.GetComponent<ChickenTeam>().SetTeam(team.colorTeam);
            }
            
        }
        
    }

    private void EnableTrigger()
    {
        capsule.enabled = true;
        // Firing again within 0.5 s starts a second coroutine, and the first one still disables
        // the capsule at its own deadline.
        StartCoroutine(DisableTrigger());
    }

    IEnumerator DisableTrigger()
    {
        yield return new WaitForSeconds(0.5f);
        capsule.enabled = false;
        Debug.Log("DisableTrigger");
    }
}
