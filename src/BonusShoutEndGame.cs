using UnityEngine;

public class BonusShoutEndGame : MonoBehaviour
{
    // Set by GameManager when the end-game scene loads, from the last round's scores.
    public ColorTeam colorWin;
}
