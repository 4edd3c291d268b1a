/*
 * Spawn-point group that cycles through its child transforms as spawn locations. Each TimeToSpawn
 * picks the next child in turn, waits a random delay within RandomTimeBeforeSpawn, then asks
 * ManageSpawns to spawn there. ManageSpawns restarts this coroutine only if it spawned a bot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnBots : MonoBehaviour {

    ManageSpawns manageSpawns;

    int currentChild;

    [SerializeField] int[] RandomTimeBeforeSpawn = new int[2];
     
    private void Awake()
    {
        manageSpawns = GameObject.FindGameObjectWithTag("ManageSpawns").GetComponent<ManageSpawns>();
    }

    // Use this for initialization
    void Start () {
        currentChild = 0;
        StartCoroutine(TimeToSpawn());
	}


    public IEnumerator TimeToSpawn()
    {
        Transform child = transform.GetChild(currentChild);

        // The index advances before the wait; with three children, the order is 0, 1, 2, 0, and so
        // on.
        if(++currentChild >= transform.childCount)
        {
            currentChild = 0;
        }


        // Both bounds are ints, so the int overload returns whole seconds with the upper bound
        // excluded; for example, [2, 5] gives 2, 3 or 4.
        float time = Random.Range(RandomTimeBeforeSpawn[0], RandomTimeBeforeSpawn[1]);

        yield return new WaitForSeconds(time);

        manageSpawns.CallbackAskToSpawn(this, child);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
