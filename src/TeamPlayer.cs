/*
 * Gives a player a team and colours its mesh to match. Awake finds the ChangeColorTeam component
 * on the object tagged GameManager and then puts the player on RED. SetTeam stores the team and
 * passes the mesh's second material to that component.
 */
using UnityEngine;

public class TeamPlayer : MonoBehaviour
{
    public System.Action<Material, ColorTeam> CallbackChangeColorTeam;
    private ChangeColorTeam changeColor;
    public ColorTeam colorTeam { get; private set; }

    [SerializeField] private SkinnedMeshRenderer skinmaterial;

    void Awake()
    {
        // This must run before SetTeam. If no object has the GameManager tag, the lookup returns
        // null and this line throws.
        changeColor = GameObject.FindGameObjectWithTag("GameManager").GetComponent<ChangeColorTeam>();
        SetTeam(ColorTeam.RED);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetTeam(ColorTeam color)
    {
        colorTeam = color;
        // Index 1 needs the renderer to have at least two materials.
        changeColor.SetColorTeam(skinmaterial.materials[1], color);
    }
}
