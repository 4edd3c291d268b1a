/*
 * Tracks which team a chicken bot belongs to and reacts when a player's hit recolors it. The
 * ColorTeam setter stores the team and swaps the texture on the child "Quad" for red or blue.
 * SetTeam is the entry point for hits and plays the particle effect. For a neutral bot, it asks
 * ManageSpawns to replace the bot with a transformed one; for a bot that already has a team, it
 * recolors the bot and moves one point from the old team to the new one.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

public class ChickenTeam : MonoBehaviour
{
    private ColorTeam colorTeam;

    public ColorTeam ColorTeam
    {
        get
        {
            return colorTeam;
        }

        set
        {
            colorTeam = value;
            switch (value)
            {
                // NONE, or any other value, stores the team but leaves the current texture as it
                // is.
                case ColorTeam.RED:
                    transform.Find("Quad").GetComponent<MeshRenderer>().material.mainTexture = redChick;
                    break;

                case ColorTeam.BLUE:
                    transform.Find("Quad").GetComponent<MeshRenderer>().material.mainTexture = blueChick;
                    break;

                default:
                    break;
            }
        }
    }

    public Action<Material, ColorTeam> CallbackChangeColorTeam;

    private Material material;

    private ChangeColorTeam changeColor;

    [SerializeField] Texture redChick;
    [SerializeField] Texture blueChick;

    void Awake()
    {
        ColorTeam = ColorTeam.NONE;
        changeColor = GameObject.FindGameObjectWithTag("GameManager").GetComponent<ChangeColorTeam>();
    }

    public void SetTeam(ColorTeam color)
    {
        // A hit from the bot's own team returns early, so there are no particles and no score
        // change.
        if (color == colorTeam)
        {
            return;
        }

        GetComponent<ParticleSystem>().Play();

        // A neutral bot is not recolored here. TransformBot spawns a colored replacement and
        // destroys this object later, so this instance keeps NONE and only the new team gains a
        // point.
        if (colorTeam == ColorTeam.NONE)
        {
            GameObject.FindGameObjectWithTag("ManageSpawns").GetComponent<ManageSpawns>().TransformBot(color, transform);

            GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().AddScore(color);
        }
        else
        {
            GameObject.FindGameObjectWithTag("ManageSpawns").GetComponent<ManageSpawns>().ChangeBotTeam(color, this.gameObject);
            GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().RemoveScore(colorTeam);
            GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().AddScore(color);
            this.ColorTeam = color;
        }
    }
}
