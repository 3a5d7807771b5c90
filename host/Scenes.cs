// The scenes that Unity would load from scene files, built in code as shared/DESIGN.md lists them:
// only what the scripts find, or what a scene would wire to them, with the scripts' inspector
// fields set as a scene file would. Missing art (models, video clips, sounds) is a blank placeholder.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityStandardAssets.Effects;

/// <summary>
/// Each public method builds one scene's objects from scratch when Program's SceneManager builders
/// call it. The private helpers make the GameObjects, labels and buttons, and Set fills private
/// inspector fields by reflection.
/// </summary>
static class Scenes
{
    // The placeholder demo songs, a plain click, made once.
    static readonly AudioClip song1 = Clicks("song_1", 30f), song2 = Clicks("song_2", 30f);

    public static void MainMenu()
    {
        // These managers are made anew on every MainMenu load. AudioManager's Awake destroys a
        // later copy while an Instance already exists, so the first manager and its song persist.
        new GameObject("FileManager").AddComponent<FileManager>();
        var inputManager = new GameObject("InputManager").AddComponent<InputManager>();
        new GameObject("MySceneManager").AddComponent<MySceneManager>();
        var audio = new GameObject("AudioManager");
        AudioSource music = audio.AddComponent<AudioSource>();
        var audioManager = audio.AddComponent<AudioManager>();
        audioManager.audioSource = music;
        audioManager.song_1 = song1;
        audioManager.song_2 = song2;
        audio.AddComponent<AutomaticLegacy>();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        Transform prefabs = Prefabs();
        Transform canvas = Make("Canvas", null, true).transform;

        // The panels are made before the menu buttons so the buttons' lambdas can capture them.
        // Each panel is filled while active and switched off once its children exist.
        GameObject songPanel = Make("Song panel", canvas, true);
        GameObject options = Make("Options panel", canvas, true);
        GameObject tutorial = Make("Tutorial panel", canvas, true);
        MenuButton("Demo", canvas, () => MySceneManager.Instance.StartDemo());
        MenuButton("Custom", canvas, () => songPanel.SetActive(true));
        MenuButton("Options", canvas, () => options.SetActive(true));
        MenuButton("Tutorial", canvas, () => tutorial.SetActive(true));
        MenuButton("Open folder", canvas, () => FileManager.Instance.OpenPath());
        MenuButton("Quit", canvas, () => MySceneManager.Instance.QuitGame());

        // The song button is a template under the inactive prefabs root and is handed to
        // DropDownList. Its Map image child is what ButtonSongSelection gets as mapImage.
        Button songButton = Button("Song button", prefabs, null);
        GameObject mapImage = Make("Map image", songButton.transform, true);
        mapImage.AddComponent<Image>();
        songButton.gameObject.AddComponent<ButtonSongSelection>().mapImage = mapImage;
        var list = songPanel.AddComponent<DropDownList>();
        list.button = songButton.gameObject;
        list.content = (RectTransform)Make("Content", songPanel.transform, true).transform;
        Button("Edit", songPanel.transform, () => MySceneManager.Instance.StartEditor()).gameObject.tag = "Edit-Play Button";
        Button("Play", songPanel.transform, () => MySceneManager.Instance.StartCustom()).gameObject.tag = "Edit-Play Button";
        songPanel.SetActive(false);

        // One slider per SliderSetValue.type value, named after it. The maximum of 100 matches the
        // 0 to 100 slider values that AudioManager's volume setters divide by 100.
        foreach (SliderSetValue.type type in Enum.GetValues(typeof(SliderSetValue.type)))
        {
            GameObject slider = Make(type.ToString(), options.transform, true);
            var setValue = slider.AddComponent<SliderSetValue>();
            setValue.slider = type;
            setValue.s = slider.AddComponent<Slider>();
            setValue.s.maxValue = 100;
        }
        string[] difficulties = { "Easy", "Medium", "Hard" };
        Toggle[] toggles = new Toggle[difficulties.Length];
        for (int i = 0; i < difficulties.Length; i++)
        {
            GameObject g = Make(difficulties[i], options.transform, true);
            Label("Label", difficulties[i], g.transform);
            Toggle toggle = toggles[i] = g.AddComponent<Toggle>();
            var difficulty = g.AddComponent<DifficultyToggle>();
            // The index 0, 1 or 2 uses the same numbering as AudioManager.difficulty: easy,
            // medium, hard.
            difficulty.difficulty = i;
            // As a toggle group: the one turned on sets the difficulty and turns the others off.
            toggle.onValueChanged.AddListener(on =>
            {
                // Turning Medium on while Easy is on calls Medium's DifficultyToggle.Toggle and
                // sets Easy off; Easy's own listener then finds Medium on and does nothing.
                // Clicking the toggle that is already on turns it off, which leaves no toggle on,
                // so it is set back on.
                if (on)
                {
                    difficulty.Toggle();
                    toggles.Where(other => other != toggle).ToList().ForEach(other => other.isOn = false);
                }
                else if (!toggles.Any(t => t.isOn))
                {
                    toggle.isOn = true;
                }
            });
        }
        // The seven names must equal InputManager's public field names, because each label is
        // stored in the field of that name by reflection. A name with no field makes GetField
        // return null, and SetValue then throws.
        foreach (string key in new[] { "left1", "left2", "left3", "middle", "right1", "right2", "right3" })
        {
            Button keybind = Button("Keybind " + key, options.transform, null);
            keybind.GetComponent<Image>().color = new Color32(102, 255, 182, 255);
            TextMeshProUGUI label = keybind.GetComponentInChildren<TextMeshProUGUI>();
            // The label's object takes the key's name, and that object is what ChangeKey receives
            // on a click.
            label.gameObject.name = key;
            keybind.onClick.AddListener(() => InputManager.Instance.ChangeKey(label.gameObject));
            typeof(InputManager).GetField(key).SetValue(inputManager, label);
        }
        Button("Restore default", options.transform, () => InputManager.Instance.RestoreDefault());
        options.SetActive(false);

        // VideoManager's fields are private, so Set fills them. The two clips carry only names,
        // and the raw image and the video player sit on one object.
        var video = tutorial.AddComponent<VideoManager>();
        Set(video, "tutorialText", Label("Tutorial text", "", tutorial.transform));
        Set(video, "superAttVid", new VideoClip { name = "Super attack video" });
        Set(video, "normalAttVid", new VideoClip { name = "Normal attack video" });
        GameObject videoImage = Make("Video image", tutorial.transform, true);
        Set(video, "rawImage", videoImage.AddComponent<RawImage>());
        Set(video, "videoPlayer", videoImage.AddComponent<VideoPlayer>());
        Button("Super attack", tutorial.transform, video.SuperAttTutorial);
        Button("Normal attack", tutorial.transform, video.NormalAttTutorial);
        tutorial.SetActive(false);
    }

    // Fantasy and Future. Geometry: player and target at z = -21, spawn points on z = 0, the
    // reflection wall around z = -16.8, where a fireball is at its perfect time.
    public static void Level()
    {
        Transform prefabs = Prefabs();
        Transform canvas = Make("Canvas", null, true).transform;
        Label("Score", "Score: 0", canvas);
        Label("Combo", "Combo: 0", canvas);

        // Player, target and special target share the point at z = -21; only the player carries a
        // script.
        var player = At("Player", 0, 0, -21).AddComponent<Player>();
        player.target = At("Target", 0, 0, -21).transform;
        player.specialTarget = At("Special target", 0, 0, -21).transform;
        // One Miss object serves as hitBad for both Player and Projectile.
        player.hitBad = Thing("Miss", prefabs, 0, 0, 0);
        player.hitBad.AddComponent<HitFeedback>();

        // The fireball template lives under the inactive prefabs root. Its blue particle object PS
        // starts active and the red PSreflect starts inactive.
        GameObject fireball = Thing("Fireball", prefabs, 0, 0, 0);
        fireball.AddComponent<BoxCollider>();
        var projectile = fireball.AddComponent<Projectile>();
        projectile.PS = Make("PS", fireball.transform);
        projectile.fireballBlue = projectile.PS.AddComponent<ParticleSystem>();
        projectile.PSreflect = Make("PSreflect", fireball.transform);
        projectile.fireballRed = projectile.PSreflect.AddComponent<ParticleSystem>();
        projectile.PSreflect.SetActive(false);
        projectile.hitableColor = Color.red;
        projectile.hitBad = player.hitBad;
        projectile.hitGood = Thing("Good", prefabs, 0, 0, 0);
        projectile.hitPerfect = Thing("Perfect", prefabs, 0, 0, 0);
        projectile.hitGood.AddComponent<HitFeedback>();
        projectile.hitPerfect.AddComponent<HitFeedback>();
        // 4410 samples at 44100 Hz make a silent clip of 0.1 second, set into a private field.
        Set(projectile, "_clipHitSound", AudioClip.Create("Hit sound", 4410, 1, 44100, false));

        var spawner = new GameObject("Spawner").AddComponent<Spawner>();
        spawner.spawnPoints = new GameObject[7];
        spawner.indicatorPoints = new GameObject[7];
        for (int i = 0; i < 7; i++)
        {
            // x = (i - 3) * 3 puts position 0 at -9, position 3 at 0 and position 6 at 9. The
            // index is therefore the beatmap position, with 3 the middle that Analyzer uses for
            // super attacks.
            spawner.spawnPoints[i] = At("Spawn point " + i, (i - 3) * 3, 0, 0);
            // The indicators have no parent and start at the origin. Each IndicatorPos is given
            // the player and its spawn point.
            spawner.indicatorPoints[i] = Thing("Indicator " + i, null, 0, 0, 0);
            var indicator = spawner.indicatorPoints[i].AddComponent<IndicatorPos>();
            indicator.player = player.gameObject;
            indicator.spawnPoint = spawner.spawnPoints[i];
        }
        // The array order is the beatmap's enemy type as Spawner indexes it: 0 Enemy, 1 Boss. Both
        // get the Enemy tag, a 2 by 2 by 2 collider and the one fireball as their only shot.
        spawner.enemyPrefabs = new[] { "Enemy", "Boss" }.Select(name =>
        {
            GameObject g = Thing(name, prefabs, 0, 0, 0);
            g.tag = "Enemy";
            g.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
            var enemy = g.AddComponent<Enemy>();
            enemy.boss = name == "Boss";
            enemy.Special = g.AddComponent<Animator>();
            Set(enemy, "shots", new[] { fireball });
            return g;
        }).ToArray();
        spawner.ringIndicator = Thing("Ring indicator", prefabs, 0, 0, 0);
        spawner.ringIndicator.AddComponent<RingIndicator>();

        GameObject wall = At("ReflectionWall", 0, 0, -16.8f);
        wall.tag = "ReflectionWall";
        // The wall's collider is 4 deep and spans z from -18.8 to -14.8 around the perfect point.
        // The PlayerHit collider is 1 deep and spans -21.5 to -20.5 at the player.
        wall.AddComponent<BoxCollider>().size = new Vector3(40, 20, 4);
        GameObject playerHit = At("PlayerHit", 0, 0, -21);
        playerHit.tag = "PlayerHit";
        playerHit.AddComponent<BoxCollider>().size = new Vector3(40, 20, 1);

        // The firework starts inactive and is handed to the level component. The three debris
        // bodies sit above the origin at x = -2, 0 and 2, each with a collider and a rigidbody.
        GameObject firework = At("Firework", 0, 10, 20);
        Make("Sparks", firework.transform).AddComponent<ParticleSystem>();
        firework.AddComponent<ParticleSystemMultiplier>().multiplier = 2;
        firework.AddComponent<ExplosionPhysicsForce>();
        firework.SetActive(false);
        for (int i = 0; i < 3; i++)
        {
            GameObject debris = Thing("Debris " + i, null, i * 2 - 2, 12, 20);
            debris.AddComponent<BoxCollider>();
            debris.AddComponent<Rigidbody>();
        }

        new GameObject("AudioProcessor").AddComponent<AudioProcessor>();
        // The component named frequency is the level script; its pop-up animator starts disabled.
        var level = new GameObject("Level").AddComponent<frequency>();
        GameObject popUp = Make("Pop-up", canvas, true);
        level.animator = popUp.AddComponent<Animator>();
        level.animator.enabled = false;
        level.textField = Label("Message", "", popUp.transform);
        // The prompt is built from Spawner.closePopUpKey, so it names whatever key that static
        // holds: "Press M to start" with the default.
        level.pressText = Label("Press text", "Press " + Spawner.closePopUpKey + " to start", canvas);
        level.statsWindow = Make("Stats window", canvas, true);
        level.textFieldStats = Label("Stats", "", level.statsWindow.transform);
        level.statsWindow.SetActive(false);
        level.backToMenuButton = Button("Back to menu", canvas, () => MySceneManager.Instance.BackToMenu());
        level.firework = firework;

        var pause = new GameObject("PauseMenu").AddComponent<PauseMenu>();
        pause.menu = Make("Pause panel", canvas, true);
        pause.options = Make("Pause options panel", canvas, true);
        // Resume calls PauseMenu's own method; both pause panels start hidden.
        Button("Resume", pause.menu.transform, pause.Resume);
        Button("Options", pause.menu.transform, () => pause.options.SetActive(true));
        Button("Back to menu", pause.menu.transform, () => MySceneManager.Instance.BackToMenu());
        pause.menu.SetActive(false);
        pause.options.SetActive(false);

        // The scenery
        var generator = new GameObject("Level generator").AddComponent<GenerateLevel>();
        // The three section templates stay under the inactive prefabs root, so none of them is
        // active in the scene.
        generator.section = new[] { "Section A", "Section B", "Section C" }.Select(name => Thing(name, prefabs, 0, 0, 0)).ToArray();
        generator.waitTime = 2;
        Thing("First section", null, 0, -5, 0).AddComponent<DestroyOriginal>().waitTime = 5;
        GameObject mage = Thing("Mage", null, 0, 0, 5);
        mage.AddComponent<Animator>();
        mage.AddComponent<FireballTest>();
        GameObject campfire = Thing("Campfire", null, 10, -2, -12);
        Make("Flames", campfire.transform).AddComponent<ParticleSystem>();
        campfire.AddComponent<ExtinguishableParticleSystem>();
        campfire.AddComponent<AudioSource>();
        // Each extinguish sound is 22050 samples at 44100 Hz, a silent half second.
        campfire.AddComponent<SmokeParticles>().extinguishSounds = new[] { "Extinguish 1", "Extinguish 2" }
            .Select(name => AudioClip.Create(name, 22050, 1, 44100, false)).ToArray();
        GameObject fireLight = Make("Fire light", campfire.transform);
        fireLight.AddComponent<Light>();
        fireLight.AddComponent<FireLight>();
    }

    public static void EditorLevel()
    {
        Transform canvas = Make("Canvas", null, true).transform;
        var editor = new GameObject("Level editor").AddComponent<LevelEditorScript>();
        // Play and Pause get no listener here; Quit calls the editor's QuitAndSave.
        editor.play = Button("Play", canvas, null);
        editor.pause = Button("Pause", canvas, null);
        editor.quit = Button("Quit", canvas, editor.QuitAndSave);
        editor.myText = Label("Editor text", "", canvas);
        for (int i = 1; i <= 9; i++)
        {
            // Indicator_1 to Indicator_9 lie at x = (i - 5) * 3, from -12 to 12, on the reflection
            // wall's z = -16.8.
            Thing("Indicator_" + i, null, (i - 5) * 3, 0, -16.8f);
        }
    }

    // An inactive root, so that the prefabs under it are neither found nor run.
    static Transform Prefabs()
    {
        // Each scene makes its own root. Templates parented to it stay inactive in the hierarchy.
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        return prefabs.transform;
    }

    static GameObject Make(string name, Transform parent, bool ui = false)
    {
        // UI objects get a RectTransform from the start; a null parent leaves the object at the
        // root.
        GameObject g = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        g.transform.SetParent(parent);
        return g;
    }

    static GameObject At(string name, float x, float y, float z)
    {
        // A bare point in world space with no renderer, so show prints nothing for it unless its
        // scale is changed.
        GameObject g = new GameObject(name);
        g.transform.position = new Vector3(x, y, z);
        return g;
    }

    // Something seen in the level: a placeholder model.
    static GameObject Thing(string name, Transform parent, float x, float y, float z)
    {
        GameObject g = Make(name, parent);
        // The position is local to the parent. The MeshRenderer is what makes show report the
        // object's position.
        g.transform.localPosition = new Vector3(x, y, z);
        g.AddComponent<MeshRenderer>();
        return g;
    }

    static TextMeshProUGUI Label(string name, string text, Transform parent)
    {
        var label = Make(name, parent, true).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static Button Button(string name, Transform parent, UnityAction onClick)
    {
        // A button gets an Image, so show reports its colour. It also gets a child Label with the
        // button's name, so click finds it by object name or by label text. A null onClick adds no
        // listener.
        GameObject g = Make(name, parent, true);
        g.AddComponent<Image>();
        var button = g.AddComponent<Button>();
        Label("Label", name, g.transform);
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    // A menu button with its hover effect: the hovered label and the glitter instead of the label.
    static void MenuButton(string name, Transform parent, UnityAction onClick)
    {
        Button button = Button(name, parent, onClick);
        // The hovered label is a legacy Text and the glitter is an Image. ButtonHoverChange gets
        // both through private fields, and the pointer enter and exit events call its two hover
        // methods.
        Make("Hovered label", button.transform, true).AddComponent<Text>().text = name;
        Image glitter = Make("Glitter", button.transform, true).AddComponent<Image>();
        var hover = button.gameObject.AddComponent<ButtonHoverChange>();
        Set(hover, "parentButton", button.gameObject);
        Set(hover, "_glitter", glitter);
        var trigger = button.gameObject.AddComponent<EventTrigger>();
        trigger.pointerEnter.AddListener(hover.EnableOnHover);
        trigger.pointerExit.AddListener(hover.DisableOnHover);
    }

    // An inspector field that the script keeps private.
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    // A plain click: a short low tone every half second.
    static AudioClip Clicks(string name, float seconds)
    {
        const int rate = 44100;
        float[] data = new float[(int)(seconds * rate)];
        for (int i = 0; i < data.Length; i++)
        {
            // rate / 2 is 22050 samples, so t counts seconds within each half second. For the
            // first 0.05 s, or 2205 samples, a 100 Hz sine of amplitude 0.8 plays for five cycles;
            // the rest is silence.
            float t = (float)(i % (rate / 2)) / rate;
            data[i] = t < 0.05f ? 0.8f * (float)Math.Sin(2 * Math.PI * 100 * t) : 0f;
        }
        // One channel at 44100 Hz, with the data copied in whole.
        AudioClip clip = AudioClip.Create(name, data.Length, 1, rate, false);
        clip.SetData(data, 0);
        return clip;
    }
}
