// The engine's part: builds the objects of the game's scenes as the scripts imply them, fills the
// serialized fields they read and gives them blank placeholder art and clips. No scene files.
using System;
using System.Collections.Generic;
using System.Linq;
using FreeCell;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Host calls Build while building is set, so AddComponent wakes nothing. Awake and OnEnable run
/// for the whole scene after Build returns, once every Host.Set has filled its field.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Built by Intro in scene 0 and reused by Menu and Falling_Blocks, so those scenes need scene
    /// 0 built first in the same run; Table relies on _shirts in the same way.
    /// </summary>
    public static Level_Machine Machine;
    static List<Sprite> _shirts;

    public static void Build(int index)
    {
        // Any other index builds an empty scene.
        switch (index)
        {
            case 0: Intro(); break;
            case 1: Menu(); break;
            case 2: Level_Select(); break;
            case 3: Slides(); break;
            case 4: Table(); break;
            case 5: Falling_Blocks(); break;
        }
    }

    /// <summary>
    /// Makes blank sprites named by index, e.g. Art("Level", 3) gives Level0, Level1 and Level2.
    /// </summary>
    static List<Sprite> Art(string name, int count) => Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToList();
    /// <summary>
    /// Each clip lasts one second, which is how long AudioSource reports it playing unless it
    /// loops.
    /// </summary>
    static List<AudioClip> Clips(string name, int count) => Enumerable.Range(0, count).Select(i => new AudioClip { name = name + i, length = 1 }).ToList();

    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        // Every object gets a RectTransform as its transform, as UI objects have.
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent);
        // An object made inactive hides its whole subtree from Find and FindObjectsOfType until it
        // is shown.
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component => Make(name, parent, active).AddComponent<T>();

    /// <summary>
    /// Only the panel at index shown starts active, e.g. shown 0 of 3 leaves Help_Page1 and
    /// Help_Page2 hidden.
    /// </summary>
    static List<GameObject> Panels(string name, int count, Transform parent, int shown) =>
        Enumerable.Range(0, count).Select(i => Make(name + i, parent, i == shown)).ToList();

    static void Intro()
    {
        Add<Save_Util>("Save_Util");
        Add<SaveData>("SaveData");

        Machine = ScriptableObject.CreateInstance<Level_Machine>();
        Machine.Background = Art("Background", 3).ToArray();
        Machine.FX_Clip_Menu = Clips("FX_Menu", 3).ToArray();
        Machine.FX_Clip_Level = Clips("FX_Level", 3).ToArray();
        Machine.Music_Clip_Menu = Clips("Music_Menu", 1).ToArray();
        Machine.Music_Clip_Level = Clips("Music_Level", 4).ToArray();
        Machine.Music_Clip_Complete = Clips("Music_Complete", 1).ToArray();
        _shirts = Art("Card_Shirt", 3);

        // The audio rig shares one parent, which Audio_Setting keeps across scenes.
        var rig = Make("Audio").transform;
        var audio = Add<Audio_Setting>("Audio_Setting", rig);
        var sliders = new List<Slider>();
        foreach (var name in new[] { "Slider_Music", "Slider_FX" })
        {
            var slider = Add<Slider>(name, rig);
            slider.value = 1;
            sliders.Add(slider);
        }
        // Slider 0 drives the music volume and slider 1 the effects, matching the two slider
        // fields set below.
        sliders[0].onValueChanged.AddListener(audio.Set_Music_Volume);
        sliders[1].onValueChanged.AddListener(audio.Set_Effect_Volume);

        var setting = Make("Setting_Window", rig, false);
        var chooser = Add<Select_Card_Shirt>("Select_Card_Shirt", setting.transform);
        // Set turns the lazy Select into the field's list, so the Card_Shirt children are made
        // there, one per sprite and in _shirts order. Index i here and the saved Card_Shirt index
        // that FreeCellBehavior uses therefore name the same sprite.
        Host.Set(chooser, "_cards_Shirt", _shirts.Select(sprite =>
        {
            var shirt = Add<Card_Shirt>(sprite.name, chooser.transform);
            shirt.gameObject.AddComponent<Image>().sprite = sprite;
            return shirt;
        }));
        var help = Make("Help_Window", rig, false);

        // Host.Set reaches private serialized fields by name and throws MissingFieldException if
        // the name does not exist.
        Host.Set(audio, "_level_Machine", Machine);
        Host.Set(audio, "_audio_Mixer", new AudioMixer { name = "Mixer" });
        Host.Set(audio, "_source_Music", Add<AudioSource>("Music", rig));
        Host.Set(audio, "_source_FX_Menu", Add<AudioSource>("FX_Menu", rig));
        Host.Set(audio, "_source_FX_Level", new[] { Add<AudioSource>("FX_Level", rig) });
        Host.Set(audio, "_slider_Volume_Music", sliders[0]);
        Host.Set(audio, "_slider_Volume_FX", sliders[1]);
        Host.Set(audio, "_setting_Window", setting);
        Host.Set(audio, "_help_Window", help);
        Host.Set(audio, "_button_Exit", Make("Button_Exit", rig, false));
        // Three help pages go under the hidden help window, and the first is the one shown.
        Host.Set(audio, "_panel_Help", Panels("Help_Page", 3, help.transform, 0));

        var fade = Add<Fade_Screen>("Fade_Screen", Make("Fade").transform);
        Host.Set(fade, "_animator", fade.gameObject.AddComponent<Animator>());

        var logo = Add<Preview_Logo>("Preview_Logo");
        Host.Set(logo, "_image_Logo_One", Add<Image>("Logo_One", logo.transform));
        Host.Set(logo, "_image_Logo_Two", Add<Image>("Logo_Two", logo.transform));
    }

    static void Menu()
    {
        var menu = Add<Main_Menu>("Main_Menu");
        // Panels: 0 the menu, 1 the profiles, 2 the help, 3 a new profile.
        var panels = Panels("Panel_Menu", 4, menu.transform, 0);
        Host.Set(menu, "_level_Machine", Machine);
        Host.Set(menu, "_panel_Menu", panels);
        Host.Set(menu, "_panel_Help", Panels("Help_Page", 3, panels[2].transform, 0));
        // Profiles 0 to 2 sit under panel 1, which starts hidden, so lookups that skip inactive
        // objects find none until that panel is shown.
        Host.Set(menu, "_profiles", Enumerable.Range(0, 3).Select(i =>
        {
            var profile = Add<Profile>("Profile" + i, panels[1].transform);
            profile.Name_Profile = Add<Text>("Name_Profile" + i, profile.transform);
            profile.Id = i;
            return profile;
        }));
        Host.Set(menu, "_text_Menu_Profile", Add<Text>("Text_Menu_Profile", panels[0].transform));
        Host.Set(menu, "_cub", Make("Cub", menu.transform, false));
        Host.Set(menu, "infoimg", Make("Info_Image", menu.transform, false));
        Host.Set(menu, "info", Make("Info", menu.transform, false));
        Host.Set(menu, "effects", Make("Effects", menu.transform, false));

        var start = Add<StartGamess>("StartGamess");
        Host.Set(start, "start", start.gameObject.AddComponent<Animator>());

        Add<Logo_Swap_Color>("Logo").gameObject.AddComponent<Animator>();
    }

    static void Level_Select()
    {
        var manager = Add<LevelManagers>("LevelManagers");
        // Disabled, so Awake still runs at wake, but OnEnable, Start and Update wait until
        // something sets enabled.
        manager.enabled = false;
        Host.Set(manager, "anim", manager.gameObject.AddComponent<Animator>());
        // Eight wins open index 9, so buttons, their sprites and openLvl run to 9; badges to 8.
        Host.Set(manager, "levels", Enumerable.Range(0, 10).Select(i =>
        {
            var button = Add<Button>("Level" + i, manager.transform);
            button.enabled = false;
            button.gameObject.AddComponent<Image>();
            return button.gameObject;
        }));
        Host.Set(manager, "winner", Enumerable.Range(0, 9).Select(i =>
        {
            var badge = Add<Image>("Badge" + i, manager.transform);
            badge.enabled = false;
            return badge.gameObject;
        }));
        // Ten sprites and ten openLvl flags, all false at first, one for each level button.
        Host.Set(manager, "sprites", Art("Level", 10));
        Host.Set(manager, "openLvl", new bool[10]);
        Host.Set(Add<LevelSave>("LevelSave"), "levelManagers", manager);
        Add<LevelSelection>("LevelSelection");
    }

    static GameManagers Game_Manager(string name)
    {
        // Serves both Slides and Table: a disabled GameManagers with an Animator, plus a root
        // PlayScripts that points at it.
        var game = Add<GameManagers>(name);
        game.enabled = false;
        Host.Set(game, "anim", game.gameObject.AddComponent<Animator>());
        Host.Set(Add<PlayScripts>("PlayScripts"), "gameManager", game);
        return game;
    }

    static void Slides()
    {
        var slides = Game_Manager("Slides");
        var image = Add<Image>("Slide", slides.transform);
        var sprites = Art("Slide", 4);
        // The image starts on the last of the four slides, which matches indexer 3.
        image.sprite = sprites[3];
        Host.Set(slides, "endgame", true);
        Host.Set(slides, "background", image);
        Host.Set(slides, "sprite", sprites);
        Host.Set(slides, "indexer", 3);
    }

    static void Table()
    {
        // The table wakes first: GameManagers deals through it as it wakes.
        Host.Set(Add<FreeCellBehavior>("Table"), "_card_Shirts", _shirts);

        // LoadPending wakes objects in the order they were created, so the table's Awake has set
        // FreeCellBehavior.Instance before GameManagers wakes.
        var game = Game_Manager("GameManagers");
        // The win clip is one second long, so isPlaying turns false one second of unscaled time
        // after Play.
        game.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "Win", length = 1 };
        var background = Make("Background", game.transform);
        background.AddComponent<SpriteRenderer>();
        Host.Set(game, "Background", background);
        // Eleven progress sprites, Progress0 to Progress10.
        Host.Set(game, "sprites", Art("Progress", 11));
        Host.Set(game, "timeeer", Add<TextMeshProUGUI>("Time", game.transform));
        Host.Set(game, "text", Add<TextMeshProUGUI>("Moves", game.transform));
        // Panels: 1 paused, 2 won, 4 help, 5 the game's buttons.
        var menu = Panels("Menu", 6, game.transform, 5);
        Host.Set(game, "menu", menu);
        // Two help images go under panel 4, and the first is the one shown.
        Host.Set(game, "img", Panels("Help_Image", 2, menu[4].transform, 0));
    }

    static void Falling_Blocks()
    {
        var level = Add<Level>("Level");
        var ui = Add<Level_UI>("Level_UI");
        ui.Win_Panel = Make("Win_Panel", ui.transform);
        ui.Loose_Panel = Make("Loose_Panel", ui.transform);
        ui.Animator_FadeOut = ui.gameObject.AddComponent<Animator>();
        // Tagged LevelUI, so FindGameObjectWithTag finds it while it is active.
        Make("Level_Background").AddComponent<Image>().gameObject.tag = "LevelUI";
        Host.Set(level, "_scene_Machine", Machine);
        // The field gets a live Level_Field at the root. A copy made from it with Instantiate here
        // is named with "(Clone)" and wakes at once.
        Host.Set(level, "_pref_level_Field", Add<Level_Field>("Level_Field"));
        Host.Set(level, "_level_UI", ui);
    }
}
