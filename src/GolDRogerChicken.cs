/*
 * Bonus chicken that, when hit, hands its configured bonus to the hitting character through
 * BotManager's CallbackAskToBonus and then removes itself.
 */
using UnityEngine;

public class GolDRogerChicken : MonoBehaviour {

    [SerializeField] BonusChicken bonus;

    BotManager botManager;


    private void Awake()
    {
        botManager = GameObject.FindGameObjectWithTag("ManageBots").GetComponent<BotManager>();
    }

    // Use this for initialization
    void Start () {
		
	}

    public void GiveABonus(Character character)
    {
        if(botManager.CallbackAskToBonus != null)
        {
            botManager.CallbackAskToBonus(bonus, character);
        }

        
        // The object is destroyed 0.3 seconds later, whether or not any handler was subscribed.
        Destroy(this.gameObject, 0.3f);
    }

}
