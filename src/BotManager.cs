using System.Collections;
using UnityEngine;

public class BotManager : MonoBehaviour
{
    public System.Action<BonusChicken, Character> CallbackAskToBonus;

    [SerializeField] float bonusSeconds = 5f;
    [SerializeField] float bonusSpeed = 5f;

    private void Awake()
    {
        // Golden chickens ask for their bonus through this callback instead of giving it themselves.
        CallbackAskToBonus += GiveBonus;
    }

    void GiveBonus(BonusChicken bonus, Character character)
    {
        if (bonus == BonusChicken.NONE)
        {
            return;
        }

        ActiveBonus(bonus, character, true);
        StartCoroutine(EndBonus(bonus, character));
    }

    IEnumerator EndBonus(BonusChicken bonus, Character character)
    {
        yield return new WaitForSeconds(bonusSeconds);
        ActiveBonus(bonus, character, false);
    }

    // The same switch turns each effect on and off, so ending a bonus undoes exactly what it did.
    void ActiveBonus(BonusChicken bonus, Character character, bool active)
    {
        switch (bonus)
        {
            case BonusChicken.BOOST:
                character.bonusSpeedActivated = active;
                character.speed += active ? bonusSpeed : -bonusSpeed;
                break;
            case BonusChicken.NEGATIVE:
                character.bonusNegativectivated = active;
                character.ActiveNegativePlane(active);
                break;
            case BonusChicken.SMOKER:
                character.bonusSmokeActivated = active;
                character.ActiveSmoke(active);
                break;
            default:
                break;
        }
    }
}
