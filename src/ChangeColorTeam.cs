using UnityEngine;

public class ChangeColorTeam : MonoBehaviour
{
    /// <summary>
    /// Colours a material for its team, e.g. a mage's second material. NONE leaves it as it is.
    /// </summary>
    public void SetColorTeam(Material material, ColorTeam color)
    {
        switch (color)
        {
            case ColorTeam.RED:
                material.color = Color.red;
                break;
            case ColorTeam.BLUE:
                material.color = Color.blue;
                break;
            default:
                break;
        }
    }
}
