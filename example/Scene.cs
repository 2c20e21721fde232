// The dinner scene, built in code as the engine's scene loader would fill it. Missing art and
// sound are blank placeholders named after their field (and index).
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Builds the dinner scene in code: each named object is a new GameObject with one component from
/// Add, and Set fills the components' serialized fields by reflection, by field name, as a scene
/// file would. Load registers Build as scene 0 and loads it, so the whole object graph exists
/// before any Start runs. Objects are built before the fields that refer to them, so the player's
/// buttons can be read back with Get and handed to the boss. Art and sound are placeholders named
/// after their field, and for arrays after the field and index.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Place puts every target on this layer, and both the camera's interractibleLayers and the
    /// example's raycast use the mask 1 &lt;&lt; 8 = 256.
    /// </summary>
    public const int InterractibleLayer = 8;

    /// <summary>Registers the scene as index 0 and loads it.</summary>
    public static void Load()
    {
        // Register has to come first, because LoadScene looks the index up in the registered
        // builders.
        SceneManager.Register(0, Build);
        SceneManager.LoadScene(0, LoadSceneMode.Single);
    }

    private static void Build()
    {
        Add<InputManager>("InputManager");
        AudioManager audio = Add<AudioManager>("AudioManager");
        Set(audio, "source", audio.gameObject.AddComponent<AudioSource>());
        // Each public AudioClip field of AudioManager gets a clip named after that field, so a
        // played clip shows up under its field name.
        foreach (FieldInfo f in typeof(AudioManager).GetFields())
            if (f.FieldType == typeof(AudioClip))
                f.SetValue(audio, new AudioClip(f.Name));
        Add<ObjectiveManager>("ObjectiveManager");
        LightManager lightManager = Add<LightManager>("LightManager");

        EnemyController enemy = Add<EnemyController>("Boss");
        // The dialogue file is named "dinner", under Resources/Dialogues/.
        enemy.gameObject.AddComponent<VIDE_Assign>().dialogueName = "dinner";
        Set(enemy, "text", Add<Text>("Boss says"));
        Set(enemy, "textInterruption", Add<Text>("Boss aside"));
        // 26 placeholder faces named faces[0] to faces[25]; the boss's renderer starts on the
        // first one.
        Sprite[] faces = Sprites("faces", 26);
        Set(enemy, "faces", faces);
        SpriteRenderer face = enemy.gameObject.AddComponent<SpriteRenderer>();
        face.sprite = faces[0];
        Set(enemy, "sRenderer", face);
        Set(enemy, "animator", enemy.gameObject.AddComponent<Animator>());
        Set(enemy, "weirdInterruptions", new[] { "What is wrong with you?", "Are you feeling well?", "You look strange." });
        Set(enemy, "grossInterruptions", new[] { "Disgusting!", "Have you no manners?", "Ugh. Animal." });
        Set(enemy, "kickInterruptions", new[] { "Ouch! My leg!", "Did you just kick me?", "Keep your feet still." });
        Set(enemy, "killInterruption", new[] { "Enough.", "You have tried my patience.", "Nobody insults me at dinner.",
            "My cook made this for you.", "And you spit on it.", "You kick me, you stare at me.", "I know who sent you.",
            "Look at me. I am the Boss.", "Clean up this mess." });
        Set(enemy, "drinksInterruptions", new[] { "Cheers!", "A fine wine.", "Another one?", "You drink well.",
            "Like my brother did.", "He is dead now.", "Ha! Just a joke.", "I feel warm.", "Listen, friend.",
            "The Triad comes tonight.", "At the old harbour.", "Midnight sharp.", "Do not tell anyone.",
            "Why did I say that?", "Too much wine." });
        Set(enemy, "windowOpeningInterruptions", new[] { "What is that smell?", "Some fresh air, better." });
        Set(enemy, "spitInterruptions", new[] { "My face! I must wash." });

        // The window's SpriteRenderer sits on the collider's object. Its collider is disabled, and
        // Physics.Raycast skips disabled colliders, so the window cannot be hit while it stays so.
        SpriteRenderer window = Place("Window", -25, 10).gameObject.AddComponent<SpriteRenderer>();
        window.sprite = new Sprite("window");
        window.GetComponent<Collider>().enabled = false;
        Set(enemy, "windowCollider", window.GetComponent<Collider>());
        Set(enemy, "windowRenderer", window);
        Set(enemy, "windowOpenedSprite", new Sprite("windowOpenedSprite"));
        SpriteRenderer painting = Place("Painting", -20, -25).gameObject.AddComponent<SpriteRenderer>();
        painting.sprite = new Sprite("painting");
        // This is the very Sprite that the painting renderer shows.
        Set(enemy, "painting", painting.sprite);
        // Each of these fields gets a sprite of the same name as the field.
        foreach (string sprite in new[] { "paintingOpen", "safeOpen", "safeEmpty" })
            Set(enemy, sprite, new Sprite(sprite));
        Set(enemy, "paintingRender", painting);
        // Pitch and yaw in degrees as seen from the origin: a positive pitch is below the centre,
        // a positive yaw to the right. For example, Plate (25, -10) is down and a little to the
        // left.
        Place("Safe", -20, 25);
        Place("Plate", 25, -10);
        Place("Glass", 25, 20);
        Place("ArrowUp", -10, 0);
        Place("ArrowDown", 10, 0);
        Place("ArrowLeft", 0, -10);
        Place("ArrowRight", 0, 10);

        // Program.ShowView finds the camera by this name, and it prints nothing while the Camera
        // component is disabled.
        CameraController cam = Add<CameraController>("Camera");
        Camera view = cam.gameObject.AddComponent<Camera>();
        view.enabled = false;
        Set(cam, "cam", view);
        Set(cam, "screenLight", cam.gameObject.AddComponent<Light>());
        // The int 256 converts implicitly to a LayerMask.
        Set(cam, "interractibleLayers", (LayerMask)(1 << InterractibleLayer));
        // Each pair is a field prefix and an object name, so "plate" sets plateObjectName to
        // "Plate", the name Place gave that target.
        foreach (string[] n in new[] { new[] { "plate", "Plate" }, new[] { "glass", "Glass" }, new[] { "painting", "Painting" },
            new[] { "safe", "Safe" }, new[] { "up", "ArrowUp" }, new[] { "down", "ArrowDown" }, new[] { "left", "ArrowLeft" },
            new[] { "right", "ArrowRight" }, new[] { "window", "Window" } })
            Set(cam, n[0] + "ObjectName", n[1]);
        Set(cam, "enemy", enemy);

        HeartController heart = Add<HeartController>("Heart");
        Set(heart, "sRenderer", heart.gameObject.AddComponent<SpriteRenderer>());
        Set(heart, "hearts", Sprites("hearts", 5));
        LungsController lungs = Add<LungsController>("Lungs");
        Set(lungs, "sRenderer", lungs.gameObject.AddComponent<SpriteRenderer>());
        Set(lungs, "lungs", Sprites("lungs", 5));
        StomacController stomac = Add<StomacController>("Stomach");
        Set(stomac, "sRenderer", stomac.gameObject.AddComponent<SpriteRenderer>());
        foreach (string sprites in new[] { "stomacsAndEmptyMouth", "stomacsAndDrink", "stomacsAndFood" })
            Set(stomac, sprites, Sprites(sprites, 6));
        Set(stomac, "enemy", enemy);
        EyeController eyes = Add<EyeController>("Eyes");
        // The blur sits on the camera object, where ShowView reads it; EyeController only holds a
        // reference. It starts disabled, so no blur is reported at first.
        BlurOptimized blur = cam.gameObject.AddComponent<BlurOptimized>();
        blur.enabled = false;
        Set(eyes, "blur", blur);

        PlayerController player = Add<PlayerController>("Player");
        // Each non-public ButtonController field of PlayerController gets its own button object
        // named after that field, for example heartButton.
        foreach (FieldInfo f in typeof(PlayerController).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            if (f.FieldType == typeof(ButtonController))
                f.SetValue(player, Button(f.Name));
        Set(player, "cam", cam, "enemy", enemy, "heart", heart,
            "lungs", lungs, "stomac", stomac, "eyes", eyes);
        player.lookAtEnemyAngles = new Vector2(0, 0);
        // The boss gets the same button instances as the player, read back through Get, so these
        // names must be non-public fields of PlayerController.
        foreach (string button in new[] { "actionButton", "chewButton", "lungsButton", "spitButton", "yesButton", "noButton",
            "smileButton", "laughButton", "sadButton", "cryButton" })
            Set(enemy, button, Get(player, button));
        // For example, "Up" sets the boss's upButton to the player's arrowUpButton.
        foreach (string arrow in new[] { "Up", "Down", "Left", "Right" })
            Set(enemy, arrow.ToLower() + "Button", Get(player, "arrow" + arrow + "Button"));
        Set(enemy, "lungs", lungs, "eyes", eyes, "player", player);

        // Two lights, "Warning light 1" and "Warning light 2", each with three sprites and the
        // colours white, red and dark red for its three states.
        WarningLightController[] warnings = new WarningLightController[2];
        for (int i = 0; i < warnings.Length; i++)
        {
            warnings[i] = Add<WarningLightController>("Warning light " + (i + 1));
            Set(warnings[i], "sLight", warnings[i].gameObject.AddComponent<Light>(),
                "sRenderer", warnings[i].gameObject.AddComponent<SpriteRenderer>(), "lights", Sprites("lights", 3),
                "state00LightColor", new Color(1, 1, 1), "state01LightColor", new Color(1, 0, 0),
                "state02LightColor", new Color(0.3f, 0, 0));
        }
        Set(lightManager, "lights", warnings, "enemy", enemy);

        Checkboxes(Add<ChecklistController>("Checklist"), "Checklist ");
        EndScreenController endScreen = Add<EndScreenController>("EndScreen");
        Checkboxes(endScreen, "End screen ");

        Camera crCamera = Add<Camera>("CR camera");
        Camera endCamera = Add<Camera>("End camera");
        // GameManager is added last, once every object it refers to exists. Behaviours get Start
        // and Update in the order they were added here.
        GameManager game = Add<GameManager>("GameManager");
        Set(game, "enemy", enemy, "player", player,
            "restaurantCamera", cam, "crCamera", crCamera,
            "endCamera", endCamera, "heart", heart,
            "heartButton", Get(player, "heartButton"), "lungs", lungs,
            "eyes", eyes, "endScreen", endScreen);
    }

    /// <summary>
    /// The GameObject constructor adds the object to the scene, so every object made here is live
    /// at once.
    /// </summary>
    private static T Add<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>Sets fields by name, given as name, value, name, value..., as the scene file would.</summary>
    private static void Set(object target, params object[] fieldsAndValues)
    {
        // Arguments go in name and value pairs. A name with no matching field makes GetField
        // return null, so SetValue throws; a value of the wrong type makes SetValue throw as well.
        for (int i = 0; i < fieldsAndValues.Length; i += 2)
            target.GetType().GetField((string)fieldsAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(target, fieldsAndValues[i + 1]);
    }

    private static object Get(object target, string field)
    {
        // Only non-public instance fields are found, so a public field name gives null and
        // GetValue throws.
        return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }

    private static Sprite[] Sprites(string field, int count)
    {
        Sprite[] sprites = new Sprite[count];
        // For example, Sprites("hearts", 5) gives sprites named hearts[0] to hearts[4].
        for (int i = 0; i < count; i++)
            sprites[i] = new Sprite(field + "[" + i + "]");
        return sprites;
    }

    private static ButtonController Button(string name)
    {
        // Each button gets its own renderer and light, and two plain and two tutorial sprites.
        ButtonController button = Add<ButtonController>(name);
        Set(button, "sRenderer", button.gameObject.AddComponent<SpriteRenderer>());
        Set(button, "buttons", Sprites("buttons", 2));
        Set(button, "tutoButtons", Sprites("tutoButtons", 2));
        Set(button, "tutoLight", button.gameObject.AddComponent<Light>());
        return button;
    }

    /// <summary>An interractible collider 10 units away in the direction of these view angles.</summary>
    private static Collider Place(string name, float pitch, float yaw)
    {
        // The radius, 0.7, is that of the sphere the raycast tests against.
        Collider collider = Add<Collider>(name);
        collider.radius = 0.7f;
        collider.gameObject.layer = InterractibleLayer;
        // Worked through for Plate (25, -10): the yaw reads back as 350, forward is about (-0.157,
        // -0.423, 0.893), and the position is about (-1.57, -4.23, 8.93), 10 units from the
        // origin. A ray from the origin at the same pitch and yaw therefore passes through the
        // collider's centre.
        Quaternion rotation = new Quaternion();
        rotation.eulerAngles = new Vector3(pitch, yaw, 0);
        collider.transform.rotation = rotation;
        Vector3 forward = collider.transform.forward;
        collider.transform.position = new Vector3(forward.x * 10, forward.y * 10, forward.z * 10);
        return collider;
    }

    /// <summary>One box an objective, with its check and uncheck sprites.</summary>
    private static void Checkboxes(MonoBehaviour list, string prefix)
    {
        // There are five boxes, one for each OBJECTIVE value, named after it, for example
        // "Checklist LOCATE_QG".
        SpriteRenderer[] boxes = new SpriteRenderer[5];
        for (int i = 0; i < boxes.Length; i++)
            boxes[i] = Add<SpriteRenderer>(prefix + (OBJECTIVE)i);
        Set(list, "checkboxRenders", boxes);
        // Five check and five uncheck sprites, one pair for each box.
        Set(list, "check", Sprites("check", 5));
        Set(list, "uncheck", Sprites("uncheck", 5));
    }
}
