/*
 * Builds the game's three scenes in code and registers each builder under its scene name, so
 * loading that name runs it. Each builder creates GameObjects, adds components and fills their
 * fields. Public fields are set directly; non-public serialized ones go through Set and Wire,
 * which find them by reflection with Field. Obj, Label, Source and Button are the shared
 * factories. Button also records each menu button's action in OnClick, which Program invokes on a
 * click command. Level links the player, camera, HUD, game states, trash, incinerator, switch,
 * lavender and monster to one another by reference.
 */
using System.Reflection;
using System.Collections.Generic;
using Pathfinding;
using TMPro;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// The game's three scenes, written as code in place of the scene files: objects, components and
/// the inspector's wiring (fields set before Awake). Art is blank objects, sounds are named clips.
/// </summary>
public static class Scenes
{
    /// <summary>Each menu button's OnClick, as the UI Button would hold it.</summary>
    public static readonly Dictionary<MenuButtonClick, UnityEvent> OnClick = new Dictionary<MenuButtonClick, UnityEvent>();

    /// <summary>
    /// These names must match the ones passed to LoadScene and LoadSpecificSceneByName elsewhere in
    /// this code.
    /// </summary>
    public static void Register()
    {
        SceneManager.AddScene("TitleScreen", TitleScreen);
        SceneManager.AddScene("Level", Level);
        SceneManager.AddScene("EndScreen", EndScreen);
    }

    private static void TitleScreen()
    {
        var loader = Obj("LevelLoader").AddComponent<LevelLoader>();
        // The lambda captures loader, so Play loads Level through this scene's LevelLoader.
        Button("Play", null, () => loader.LoadSpecificSceneByName("Level"));
        var flyover = Obj("FlyoverCamera", new Vector3(0, 10, -20));
        flyover.AddComponent<Camera>();
        flyover.AddComponent<LowPolyVegetation_CameraControl>().cameraMoveSpeed_z = 2;
        Sky();
    }

    private static void EndScreen()
    {
        var end = Obj("EndScreen");
        var loader = end.AddComponent<LevelLoader>();
        var menu = Obj("Menu", default, end.transform);
        // The menu starts hidden and is handed to the EndScreen component. Its MainMenu button is
        // made as its child.
        menu.SetActive(false);
        end.AddComponent<EndScreen>().menu = menu;
        Button("MainMenu", menu.transform, loader.LoadMainMenu);
    }

    private static void Level()
    {
        var core = Obj("GameCore");
        var colors = core.AddComponent<ColorManager>();
        // These are the colours for valid and invalid items. Program.Status reports a label as
        // green only when it matches ColorManager's ValidItem.
        Set(colors, "defaultColor", new Color(1, 1, 1));
        Set(colors, "collectionColor", new Color(1, 0.8f, 0));
        Set(colors, "validItem", new Color(0, 1, 0));
        Set(colors, "invalidItem", new Color(1, 0, 0));

        // The player, its camera arm and the HUD.
        var player = Obj("Player", Vector3.zero, null, "Player");
        var controller = player.AddComponent<CharacterController>();
        // With a CharacterController's default height of 2, a centre of 1 puts the capsule's
        // bottom at the player's origin.
        controller.center = new Vector3(0, 1, 0);
        var animator = player.AddComponent<Animator>();
        var playerSource = player.AddComponent<AudioSource>();
        var footsteps = player.AddComponent<Footsteps>();
        footsteps.source = playerSource;
        footsteps.clips = new[] { new AudioClip("footstep_1"), new AudioClip("footstep_2") };
        var query = player.AddComponent<InteractionQuery>();
        query.interactCenter = Obj("InteractCenter", new Vector3(0, 1, 0), player.transform).transform;
        var backpack = player.AddComponent<Backpack>();
        // Three bins are stacked behind the player: bin i sits at y = 1.2 + 0.3 i, so at 1.2, 1.5
        // and 1.8, each 0.3 back and hidden.
        backpack.bins = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            backpack.bins[i] = Obj("Bin" + (i + 1), new Vector3(0, 1.2f + (0.3f * i), -0.3f), player.transform);
            backpack.bins[i].SetActive(false);
        }

        var arm = Obj("CameraArm", Vector3.zero, player.transform).AddComponent<CameraArm>();
        var cameraObject = Obj("MainCamera", Vector3.zero, arm.transform);
        var cineCamera = cameraObject.AddComponent<CinemachineCamera>();
        var camera = cameraObject.AddComponent<Camera>();
        query.cameraTransform = cameraObject.transform;
        arm.target = player.transform;
        // Non-public camera settings are set by reflection, as the inspector would set them. The
        // distance curve goes from 0.6 at 0 to 1.2 at 1.
        Set(arm, "distanceCurve", new AnimationCurve(new Keyframe(0, 0.6f), new Keyframe(1, 1.2f)));
        Set(arm, "cineCamera", cineCamera);
        Set(arm, "minMaxAngle", new Vector2(-30, 70));
        Set(arm, "targetStandOffset", new Vector2(0.5f, 1.6f));
        Set(arm, "targetCrouchOffset", new Vector2(0.5f, 1f));
        Set(arm, "cameraTransform", cameraObject.transform);

        // The HUD canvas holds the interaction manager, the notification labels and the hidden
        // pause and death screens.
        var hud = new GameObject("HUD", typeof(RectTransform));
        hud.transform.position = new Vector3(960, 540, 0);
        var canvas = hud.AddComponent<Canvas>();
        var hudAnimator = hud.AddComponent<Animator>();
        // An inactive template for interaction labels, handed to InteractionManager together with
        // the camera and canvas.
        var labelPrefab = new GameObject("InteractionLabel", typeof(RectTransform));
        labelPrefab.SetActive(false);
        Set(labelPrefab.AddComponent<InteractionText>(), "label", labelPrefab.AddComponent<TextMeshProUGUI>());
        var interactions = hud.AddComponent<InteractionManager>();
        Set(interactions, "mainCamera", camera);
        Set(interactions, "interactionTextPrefab", labelPrefab);
        Set(interactions, "canvas", canvas);
        var notifs = hud.AddComponent<NotifManager>();
        // Named Notification and Message, the names Program.Text looks them up by.
        Set(notifs, "notifLabel", Label("Notification", hud.transform));
        Set(notifs, "messageLabel", Label("Message", hud.transform));
        var paused = Obj("Paused", default, hud.transform);
        paused.SetActive(false);
        var deathScreen = Obj("DeathScreen", default, hud.transform);
        deathScreen.SetActive(false);
        var loader = core.AddComponent<LevelLoader>();
        Button("MainMenu", deathScreen.transform, loader.LoadMainMenu);

        // The monster object is made before the Player component so that its transform can go into
        // Player.monsters. Its own components are added later in this method.
        var monster = Obj("Monster", new Vector3(20, 0, 20));
        var p = player.AddComponent<Player>();
        p.monsters = new[] { monster.transform };
        p.paused = paused;
        var lavenderParticles = Obj("LavenderParticles", Vector3.zero, player.transform).AddComponent<ParticleSystem>();
        // Each pair names a field of Player. Field searches the class and then its bases, so a
        // name that none of them declares reaches a null type and throws.
        Wire(p, ("animator", animator), ("controller", controller), ("cameraTransform", cameraObject.transform),
            ("interactionQuery", query), ("flags", player.AddComponent<PlayerFlags>()), ("scent", player.AddComponent<ScentCircle>()),
            ("backpack", backpack), ("lavenderParticles", lavenderParticles), ("deathScreen", deathScreen), ("HUDanimator", hudAnimator),
            ("playerSource", playerSource), ("heartbeat", Source(player, "heartbeat")), ("lavenderShield", Source(player, "lavender_shield")),
            ("damagedClip", new AudioClip("player_damaged")), ("killedClip", new AudioClip("player_killed")),
            ("pickUpTrashClip", new AudioClip("pickup_trash")), ("collectedLavender", new AudioClip("collected_lavender")));

        // The three game states are components on the same object as GameCore.
        var gameCore = core.AddComponent<GameCore>();
        gameCore.gameState = core.AddComponent<GameplayState>();
        gameCore.pauseState = core.AddComponent<PauseState>();
        gameCore.showState = core.AddComponent<ShowState>();
        Wire(gameCore, ("player", p), ("cameraArm", arm), ("mainCamera", camera));

        // Six trash, each with the panel that glows until it is collected.
        var trash = new[] { new Vector3(0, 0.3f, 5), new Vector3(4, 0.3f, 8), new Vector3(-4, 0.3f, 8), new Vector3(0, 0.3f, 12), new Vector3(6, 0.3f, 14), new Vector3(-6, 0.3f, 14) };
        for (int i = 0; i < trash.Length; i++)
        {
            var item = Obj("Trash" + (i + 1), trash[i]);
            item.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 0.6f);
            var panel = Obj("Panel" + (i + 1), trash[i] + new Vector3(0, 2, 0));
            panel.AddComponent<MeshRenderer>();
            Wire(item.AddComponent<TrashPickup>(), ("interactText", "Pick up trash"), ("rigidbody", item.AddComponent<Rigidbody>()), ("collectedPanel", panel.AddComponent<LightPanel>()));
        }

        // The incinerator: a door trigger on its body, the hatch to interact with in front.
        var incineratorObject = Obj("Incinerator", new Vector3(8, 0, 0), null, "Incinerator");
        var door = incineratorObject.AddComponent<BoxCollider>();
        door.isTrigger = true;
        // The door trigger is centred 1.5 to the body's left. Its width of 3 spans local x from -3
        // to 0, which is world x 5 to 8 with the incinerator at x 8.
        door.center = new Vector3(-1.5f, 1, 0);
        door.size = new Vector3(3, 2, 3);
        var incinerator = incineratorObject.AddComponent<Incinerator>();
        Set(incinerator, "animator", Obj("Door", new Vector3(-0.5f, 1, 0), incineratorObject.transform).AddComponent<Animator>());
        var endLoader = incineratorObject.AddComponent<LevelLoader>();
        // Completing the level loads EndScreen through the incinerator's own LevelLoader.
        incinerator.OnLevelComplete = new UnityEvent();
        incinerator.OnLevelComplete.AddListener(() => endLoader.LoadSpecificSceneByName("EndScreen"));
        var hatch = Obj("Hatch", new Vector3(-0.5f, 1, 0), incineratorObject.transform);
        hatch.AddComponent<BoxCollider>();
        var burn = hatch.AddComponent<IncinerateInteract>();
        // The interact point sits 1 left of the hatch, which is at local (-0.5, 1, 0). That puts
        // it at incinerator-local (-1.5, 1, 0), the door trigger's centre, which is world (6.5, 1,
        // 0).
        burn.interactPoint = Obj("InteractPoint", new Vector3(-1, 0, 0), hatch.transform);
        Set(burn, "interactText", "Burn trash");

        var lightSwitch = Obj("LightSwitch", new Vector3(-6, 1.2f, 0));
        lightSwitch.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
        Wire(lightSwitch.AddComponent<LightSwitch>(), ("interactText", "Switch light"), ("light", Obj("Lamp", new Vector3(-6, 3, 0)).AddComponent<Light>()));

        // Tagged Lavender, with a trigger of radius 1.
        var lavender = Obj("LavenderBush", new Vector3(0, 0, -8), null, "Lavender");
        var bushTrigger = lavender.AddComponent<SphereCollider>();
        bushTrigger.isTrigger = true;
        bushTrigger.radius = 1;
        lavender.AddComponent<LavenderBush>().particleSystem = lavender.AddComponent<ParticleSystem>();

        // The monster patrols between two waypoints.
        var richAI = monster.AddComponent<RichAI>();
        richAI.maxSpeed = 3;
        monster.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        var monsterAnimator = monster.AddComponent<Animator>();
        var m = monster.AddComponent<Monster>();
        m.richAI = richAI;
        m.flags = monster.AddComponent<MonsterFlags>();
        m.flags.facePlayer = true;
        m.wanderState = monster.AddComponent<WanderState>();
        // Each state gets a back-reference to the monster, plus the shared RichAI, the Animator or
        // its own new AudioSource that it drives.
        m.wanderState.monster = m;
        m.wanderState.richAI = richAI;
        // The waypoints are children placed at the monster's origin and 40 behind it on z, so they
        // start at world (20, 0, 20) and (20, 0, -20).
        m.wanderState.wayPoints = new[] { Obj("Waypoint1", Vector3.zero, monster.transform).transform, Obj("Waypoint2", new Vector3(0, 0, -40), monster.transform).transform };
        m.wanderState.waitTimeMinMax = new Vector2(1, 2);
        m.attackState = monster.AddComponent<AttackState>();
        m.attackState.monster = m;
        m.attackState.animator = monsterAnimator;
        m.attackState.attackSource = Source(monster, "monster_attack");
        m.trackingState = monster.AddComponent<TrackingState>();
        m.trackingState.monster = m;
        m.trackingState.richAI = richAI;
        m.trackingState.animator = monsterAnimator;
        m.trackingState.sniffSource = Source(monster, "monster_sniff");
        // The hit trigger is a 1 by 1 by 0.5 box placed 0.75 ahead of the monster at height 1.
        var hitbox = Obj("Hitbox", new Vector3(0, 1, 0.75f), monster.transform);
        var hitTrigger = hitbox.AddComponent<BoxCollider>();
        hitTrigger.isTrigger = true;
        hitTrigger.size = new Vector3(1, 1, 0.5f);
        hitbox.AddComponent<Hitbox>();

        // The fog copies the player's height.
        Obj("Fog").AddComponent<CopyYPosition>().target = player.transform;
        Sky();
    }

    /// <summary>
    /// Shared by the title screen and the level.
    /// </summary>
    private static void Sky()
    {
        Obj("Clouds", new Vector3(0, 30, 0)).AddComponent<LowPolyVegetation_CloudsControl>().cloudsMoveSpeed_x = 0.5f;
        var sun = Obj("Sun", new Vector3(0, 50, 0));
        sun.AddComponent<Light>();
        var sunControl = sun.AddComponent<LowPolyVegetation_SunControl>();
        sunControl.sunRotationSpeed_x = 1;
        sunControl.sunRotationSpeed_y = 2;
    }

    /// <summary>
    /// SetParent keeps local values, so position is local to the parent, or world when the parent
    /// is null. The tag defaults to Untagged.
    /// </summary>
    private static GameObject Obj(string name, Vector3 position = default, Transform parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>
    /// Labels start inactive and carry a RectTransform for UI layout.
    /// </summary>
    private static TextMeshProUGUI Label(string name, Transform parent)
    {
        var label = new GameObject(name, typeof(RectTransform));
        label.transform.SetParent(parent, false);
        label.SetActive(false);
        return label.AddComponent<TextMeshProUGUI>();
    }

    /// <summary>
    /// Each call adds another AudioSource, so one object can hold several, each with its own named
    /// clip.
    /// </summary>
    private static AudioSource Source(GameObject go, string clip)
    {
        var source = go.AddComponent<AudioSource>();
        source.clip = new AudioClip(clip);
        return source;
    }

    private static void Button(string name, Transform parent, UnityAction onClick)
    {
        var button = Obj(name, default, parent);
        var click = button.AddComponent<MenuButtonClick>();
        click.textToChange = Label(name + "Text", button.transform).gameObject;
        // Label creates the text child inactive, so it is shown at once here. The button's action
        // is stored in OnClick under its MenuButtonClick, which is where Program finds it.
        click.textToChange.SetActive(true);
        click.audioSource = button.AddComponent<AudioSource>();
        click.uiClickSound = new AudioClip("ui_click");
        OnClick[click] = new UnityEvent();
        OnClick[click].AddListener(onClick);
    }

    private static void Wire(object target, params (string field, object value)[] fields)
    {
        foreach (var (field, value) in fields)
        {
            Set(target, field, value);
        }
    }

    /// <summary>Sets a serialized field, private or not, as the inspector does.</summary>
    public static void Set(object target, string field, object value) => Field(target.GetType(), field).SetValue(target, value);

    /// <summary>
    /// Searches the type's public and non-public instance fields, then its base type and on up the
    /// chain. Program reads Player's hp with it.
    /// </summary>
    public static FieldInfo Field(System.Type type, string field) =>
        type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) ?? Field(type.BaseType, field);
}
