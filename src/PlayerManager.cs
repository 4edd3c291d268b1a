/*
 * Sets up the two local players each time the match scene loads. Input choices made in menus are
 * kept until then. On load, it spawns two characters at "playerSpawn" points, textures them red
 * and blue, puts their hitboxes on layers 11 and 12, and hides each player's own hitbox layer from
 * that player's camera. It then wires the shot sounds, makes player two blue, gives player two's
 * camera the right half of the screen and assigns input numbers. ManageSpawns looks this component
 * up on the object tagged "GameManager".
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerManager : MonoBehaviour {

    [SerializeField] GameObject prefabCharacter;

    [SerializeField] Texture redMagus;
    [SerializeField] Texture blueMagus;

    public CharacterMovement character1;
    CharacterMovement character2;

    public bool isFirstPlayerKeyboard;
    public bool isSecondPlayerKeyboard;

    [FMODUnity.EventRef]
    public string shotRedMageSound = "event:/SFX/MageRShot";

    [FMODUnity.EventRef]
    public string shotBlueMageSound = "event:/SFX/MageBShot";

    public void Start()
    {
        SceneManager.sceneLoaded += OnMainSceneLoaded;
    }

    /// <summary>
    /// Clears the player references and input choices so the next match starts from the defaults.
    /// </summary>
    public void ResetGame()
    {
        character1 = null;
        character2 = null;

        isFirstPlayerKeyboard = false;
        isSecondPlayerKeyboard = false;
    }

    public void SetIsFirstPLayerKeyboard (bool newSet)
    {
        isFirstPlayerKeyboard = newSet;
    }

    public void ShotRedMagus()
    {
        FMODUnity.RuntimeManager.PlayOneShot(shotRedMageSound, character1.transform.position);
    }

    public void ShotBlueMagus()
    {
        FMODUnity.RuntimeManager.PlayOneShot(shotBlueMageSound, character2.transform.position);
    }

    public void SetIsSecondPLayerKeyboard(bool newSet)
    {
        isSecondPlayerKeyboard = newSet;
    }

    public void OnMainSceneLoaded(Scene scene, LoadSceneMode loadMode)
    {
        if (scene.name == GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().mainSceneName)
        {
            // Requires at least two objects tagged "playerSpawn"; which one is [0] depends on the
            // order of the tag search.
            GameObject[] spawnPlayer = GameObject.FindGameObjectsWithTag("playerSpawn");

            character1 = Instantiate(prefabCharacter, spawnPlayer[0].transform.position, Quaternion.identity).GetComponent<CharacterMovement>();
            character2 = Instantiate(prefabCharacter, spawnPlayer[1].transform.position, Quaternion.identity).GetComponent<CharacterMovement>();

            character1.transform.Find("Quad").GetComponent<MeshRenderer>().material.mainTexture = redMagus;
            character2.transform.Find("Quad").GetComponent<MeshRenderer>().material.mainTexture = blueMagus;

            character1.isControllerKeyboard = isFirstPlayerKeyboard;
            character2.isControllerKeyboard = isSecondPlayerKeyboard;

            //hitbox Layers
            character1.transform.GetChild(1).gameObject.layer = 11;
            character2.transform.GetChild(1).gameObject.layer = 12;

            character1.transform.GetChild(0).gameObject.layer = 11;
            character2.transform.GetChild(0).gameObject.layer = 12;


            // Clearing bit NameToLayer("Player1") hides that layer from player one's camera; for
            // layer n, the mask loses 1 << n.
            character1.GetComponentInChildren<Camera>().cullingMask = character1.GetComponentInChildren<Camera>().cullingMask & (~(1 << LayerMask.NameToLayer("Player1")));
                //user 1 how to say he can't see the hitbox 1
            character2.GetComponentInChildren<Camera>().cullingMask = character2.GetComponentInChildren<Camera>().cullingMask & (~(1 << LayerMask.NameToLayer("Player2")));
                //user 2 how to say he can't see the hitbox 2


            character1.GetComponent<CharacterMovement>().CallbackSoundFire += ShotRedMagus;
            character2.GetComponent<CharacterMovement>().CallbackSoundFire += ShotBlueMagus;

            character2.GetComponent<TeamPlayer>().SetTeam(ColorTeam.BLUE);

            // A viewport starting at x = 0.5 is clipped at the right edge, so player two gets the
            // right half. Player one's camera rect is not changed here.
            Rect cameraPos = new Rect(0.5f, 0, 1, 1);

            character2.transform.GetComponentInChildren<Camera>().rect = cameraPos;

            character1.UpdateNumPlayer(1);

            // When player one uses the keyboard, player two is also given number 1; otherwise
            // player two gets 2.
            if (character1.GetComponent<CharacterMovement>().isControllerKeyboard)
            {
                character2.GetComponent<CharacterMovement>().UpdateNumPlayer(1);
            }
            else
            {
                character2.GetComponent<CharacterMovement>().UpdateNumPlayer(2);
            }
        }
    }
}
