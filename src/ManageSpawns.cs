/*
 * Central spawner for chicken bots and golden bonus chickens; it also handles bot transformation
 * and team materials. SpawnBots components request bots through CallbackAskToSpawn. SpawnABot
 * instantiates a bot at the given point while under maxBots and then restarts that spawner's
 * timer. A coroutine loop picks a "spawn" point, waits five seconds and spawns a random golden
 * chicken, which restarts the loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class ManageSpawns : MonoBehaviour {

    [SerializeField] int maxBots;
    public int numberOfBots { get; private set; }

    [SerializeField] GameObject prefabBot;
    [SerializeField] GameObject prefabBotTransformed;

    [SerializeField] Material RedTeamMat;
    [SerializeField] Material BlueTeamMat;

    [SerializeField] GameObject[] prefabChickGolden;

    [FMODUnity.EventRef]
    public string transformationSound = "event:/SFX/Poule";

    BotManager botManager;
    public System.Action<SpawnBots, Transform> CallbackAskToSpawn;
    
    private void Awake()
    {
        botManager = GameObject.FindGameObjectWithTag("ManageBots").GetComponent<BotManager>();
        CallbackAskToSpawn += SpawnABot;

        StartCoroutine(TimeToChickenGold());

    }

    void SpawnABot(SpawnBots bot, Transform spawn)
    {
        // numberOfBots has a private setter and is only incremented in this class. Once maxBots is
        // reached, the requesting spawner's coroutine is not restarted, so it stops asking.
        if(numberOfBots<maxBots)
        {
            GameObject newBot = Instantiate(prefabBot);

            // Warp places the agent on the NavMesh at the spawn point rather than setting
            // transform.position directly.
            newBot.transform.GetComponent<NavMeshAgent>().Warp(spawn.transform.position);

            numberOfBots++;

            StartCoroutine(bot.TimeToSpawn());
        }
    }

    public void TransformBot(ColorTeam newteam,Transform transformToCopy)
    {
        Vector3 pos = transformToCopy.position;

        // Hiding this child makes the old bot vanish while its particle effect, started in
        // ChickenTeam.SetTeam, plays out before the delayed Destroy.
        transformToCopy.Find("GameObject").gameObject.SetActive(false);

        Destroy(transformToCopy.gameObject, transformToCopy.GetComponent<ParticleSystem>().main.duration);
         
        GameObject newBot = Instantiate(prefabBotTransformed,pos,Quaternion.identity);

        // Setting ColorTeam applies the red or blue texture, and ChangeBotTeam then sets the head
        // material.
        newBot.GetComponent<ChickenTeam>().ColorTeam = newteam;

        ChangeBotTeam(newteam, newBot);

        StartCoroutine(TransformToCotCot());
    }



    public IEnumerator TimeToChickenGold()
    {
        

        GameObject[] trs = GameObject.FindGameObjectsWithTag("spawn");

        // The int overload excludes the upper bound, so number runs from 0 to Length-1. A result
        // of 3 is remapped to 2, so index 3 is never chosen.
        int number = Random.Range(0, trs.Length);

        if(number == 3)
        {
            number = 2;
        }

        Transform trans = trs[number].transform;

        // The point is chosen before the wait, so it stays fixed for this cycle.
        yield return new WaitForSeconds(5f);
        

        SpawnAChickenGold(trans);
    }

    public void SpawnAChickenGold(Transform spawn)
    {
        int index = Random.Range(0, prefabChickGolden.Length);

        GameObject newChick= Instantiate(prefabChickGolden[index]);
        
        newChick.transform.GetComponent<NavMeshAgent>().Warp(spawn.transform.position);

        StartCoroutine(TimeToChickenGold());
    }

    IEnumerator TransformToCotCot()
    {
        yield return new WaitForSeconds(0.2f);

        // The sound plays at player one's position, not at the bot.
        FMODUnity.RuntimeManager.PlayOneShot(transformationSound, GameObject.FindGameObjectWithTag("GameManager").GetComponent<PlayerManager>().character1.transform.position);
    }

    /// <summary>
    /// Only the head material changes. NONE leaves the bot untouched, and a missing head path only
    /// logs.
    /// </summary>
    public void ChangeBotTeam(ColorTeam colorTeam, GameObject bot)
    {
        switch (colorTeam)
        {
            case ColorTeam.BLUE:

                Transform head = bot.transform.Find("Geometry_chicken/Head");
                if(head)
                {
                    head.GetComponent<SkinnedMeshRenderer>().material = BlueTeamMat;
                }
                else
                {
                    Debug.Log("hello darkness my old blue friend");
                }

                break;
            case ColorTeam.RED:

                Transform head2 = bot.transform.Find("Geometry_chicken/Head");
                if (head2)
                {
                    head2.GetComponent<SkinnedMeshRenderer>().material = RedTeamMat;
                }
                else
                {
                    Debug.Log("hello darkness my old red friend");
                }
                break;
            default:
                break;
        }
    }

}
