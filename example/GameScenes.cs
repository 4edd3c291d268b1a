/*
 * Resets the engine, sets two layer numbers and builds the prefabs under Engine.Prefab, which
 * keeps them in no scene. It then registers a builder per scene and loads the boot scene. Each
 * scene builder is a closure over those prefab objects, so every later load of a scene reuses the
 * same prefabs instead of building new ones. Objects are put together through Make, which names,
 * tags, parents and places a new game object, and through Set, which writes fields by name through
 * reflection.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// The editor's part: the layer settings, the prefabs and the four scenes, built with the game's
/// own classes on the engine stand-in. The art is blank placeholders named after what they stand for.
/// </summary>
public static class GameScenes
{
    public const string Boot = "Boot";

    /// <summary>Builds everything anew and loads the boot scene; frames are the caller's to run.</summary>
    public static void Start()
    {
        // Reset clears Layers along with everything else, so it has to run before the layer
        // numbers are set.
        Engine.Reset();
        Engine.Layers["Player1"] = 11;
        Engine.Layers["Player2"] = 12;

        GameObject mage = Engine.Prefab(Mage);
        // The plain and converted chickens share one builder; the flag only adds the
        // Geometry_chicken/Head child with its head material.
        GameObject chicken = Engine.Prefab(() => Chicken("Chicken", false));
        GameObject converted = Engine.Prefab(() => Chicken("ChickenTransformed", true));
        // One golden prefab per bonus, in the order BOOST, NEGATIVE, SMOKER; each lambda captures
        // its own b, so each prefab keeps its bonus.
        GameObject[] golden = Array.ConvertAll(new[] { BonusChicken.BOOST, BonusChicken.NEGATIVE, BonusChicken.SMOKER }, b => Engine.Prefab(() => Golden(b)));
        GameObject destination = Engine.Prefab(() => new GameObject("Destination"));

        // Engine.Load runs a builder after destroying the old scene's root objects that are not
        // kept, and wakes the new objects only once the builder returns.
        Engine.AddScene(Boot, () =>
        {
            // Program finds this object by its tag to run click commands.
            GameObject manager = Make("GameManager", tag: "GameManager");
            manager.AddComponent<GameManager>();
            Set(manager.AddComponent<PlayerManager>(), ("prefabCharacter", mage), ("redMagus", Art<Texture>("redMagus")), ("blueMagus", Art<Texture>("blueMagus")));
            manager.AddComponent<ChangeColorTeam>();
        });
        Engine.AddScene("MainMenu", () => { });
        Engine.AddScene("MainScene", () =>
        {
            Set(Make("Timer", tag: "Timer").AddComponent<Timer>(), ("minutesT", NewText("Minutes")), ("secondesT", NewText("Seconds")));
            NewText("TextScoreRed");
            NewText("TextScoreBlue");
            Make("PlayerSpawn1", tag: "playerSpawn", position: new Vector3(-10, 0, 0));
            Make("PlayerSpawn2", tag: "playerSpawn", position: new Vector3(10, 0, 0));
            Make("ManageBots", tag: "ManageBots").AddComponent<BotManager>();
            Set(Make("ManageSpawns", tag: "ManageSpawns").AddComponent<ManageSpawns>(), ("maxBots", 10), ("prefabBot", chicken), ("prefabBotTransformed", converted),
                ("RedTeamMat", Art<Material>("RedTeam")), ("BlueTeamMat", Art<Material>("BlueTeam")), ("prefabChickGolden", golden));
            // The first two spawn points stand right in front of the two mages, the others a few steps away.
            GameObject spawner = Make("SpawnBots");
            foreach (Vector3 point in new[] { new Vector3(-10, 0, 2), new Vector3(10, 0, 2), new Vector3(0, 0, 8), new Vector3(0, 0, -8) })
                Make("Spawn", spawner.transform, "spawn", point);
            Set(spawner.AddComponent<SpawnBots>(), ("RandomTimeBeforeSpawn", new[] { 2, 5 }));
            GameObject ground = Make("Ground");
            // The engine's Transform keeps this scale without applying it to positions; only
            // scripts that read localScale, here through the ground field, see it.
            ground.transform.localScale = new Vector3(18, 1, 18);
            Set(Make("RandDestination").AddComponent<RandDestination>(), ("numberOfDestinations", 5), ("prefabDestination", destination), ("ground", ground.transform));
        });
        Engine.AddScene("EndGameMenu", () =>
        {
            Make("EndGameHat", tag: "EndGameHat").AddComponent<SkinnedMeshRenderer>().sharedMaterials = new[] { Art<Material>("hat"), Art<Material>("hatBand") };
            Make("Chicken_dance_movedance").AddComponent<BonusShoutEndGame>();
            NewText("TextScoreEndGame", "TextScoreEndGame");
        });
        Engine.Load(Boot);
    }

    /// <summary>
    /// Runs under Engine.Prefab, so none of these objects joins the scene or wakes until the mage
    /// is instantiated.
    /// </summary>
    static GameObject Mage()
    {
        GameObject mage = Make("Mage");
        mage.AddComponent<CharacterController>();
        mage.AddComponent<Animator>();
        Make("Quad", mage.transform).AddComponent<MeshRenderer>().sharedMaterials = new[] { Art<Material>("magus") };
        // Child 1 is the sneeze hitbox; its capsule is off until a sneeze.
        GameObject hitbox = Make("Hitbox", mage.transform, position: new Vector3(0, 0, 1.5f));
        hitbox.AddComponent<HitColliderPlayer>();
        hitbox.GetComponent<CapsuleCollider>().enabled = false;
        // Triggers fire when the centres are closer than the summed radii: against a chicken's
        // default 0.5, the hitbox reaches 1 + 0.5 = 1.5 units.
        hitbox.GetComponent<CapsuleCollider>().radius = 1f;
        Make("Cam", mage.transform, position: new Vector3(0, 1.5f, 0)).AddComponent<Camera>().rect = new Rect(0, 0, 0.5f, 1);
        GameObject negativePlane = Make("NegativePlane", mage.transform);
        GameObject smoke = Make("Smoke", mage.transform);
        negativePlane.SetActive(false);
        smoke.SetActive(false);
        // Tissue is a separate root, not a child, so instantiating the mage does not copy it and
        // prefabTissue keeps pointing at this original.
        GameObject tissue = Make("Tissue");
        tissue.AddComponent<Rigidbody>();
        SkinnedMeshRenderer body = Make("Body", mage.transform).AddComponent<SkinnedMeshRenderer>();
        body.sharedMaterials = new[] { Art<Material>("robe"), Art<Material>("hat") };
        Character character = mage.AddComponent<Character>();
        character.atchoum = Make("Sneeze", mage.transform).AddComponent<ParticleSystem>();
        Set(character, ("prefabTissue", tissue), ("negativePlane", negativePlane), ("smoke", smoke));
        mage.AddComponent<CharacterMovement>();
        Set(mage.AddComponent<TeamPlayer>(), ("skinmaterial", body));
        return mage;
    }

    static GameObject Chicken(string name, bool converted)
    {
        GameObject chicken = ChickenBody(name);
        chicken.AddComponent<ParticleSystem>();
        Set(chicken.AddComponent<ChickenTeam>(), ("redChick", Art<Texture>("redChick")), ("blueChick", Art<Texture>("blueChick")));
        Make("Quad", chicken.transform).AddComponent<MeshRenderer>().sharedMaterials = new[] { Art<Material>("chick") };
        Make("GameObject", chicken.transform);
        if (converted)
            Make("Head", Make("Geometry_chicken", chicken.transform).transform).AddComponent<SkinnedMeshRenderer>().sharedMaterials = new[] { Art<Material>("head") };
        return chicken;
    }

    static GameObject Golden(BonusChicken bonus)
    {
        // The enum name becomes part of the object name, e.g. GoldenChicken SMOKER, which the
        // state command prints.
        GameObject chicken = ChickenBody("GoldenChicken " + bonus);
        Set(chicken.AddComponent<GolDRogerChicken>(), ("bonus", bonus));
        return chicken;
    }

    static GameObject ChickenBody(string name)
    {
        GameObject chicken = Make(name, tag: "Bot");
        chicken.AddComponent<NavMeshAgent>();
        chicken.AddComponent<CapsuleCollider>();
        return chicken;
    }

    /// <summary>
    /// The parent is set before the local position, so the position is taken relative to the
    /// parent, or is the world position when there is no parent.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, string tag = "Untagged", Vector3 position = default)
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.parent = parent;
        made.transform.localPosition = position;
        return made;
    }

    static Text NewText(string name, string tag = "Untagged") => Make(name, tag: tag).AddComponent<Text>();

    /// <summary>
    /// Each call makes a new blank asset, so two Art&lt;Material&gt;("hat") calls give two
    /// different materials that share only a name.
    /// </summary>
    static T Art<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };

    // Fills serialized fields as the editor's inspector does, private ones included.
    static void Set(object target, params (string field, object value)[] fields)
    {
        // A name with no such field makes GetField return null and the call throw
        // NullReferenceException; a value of the wrong type makes SetValue throw
        // ArgumentException.
        foreach (var (field, value) in fields)
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
