/*
 * Checks the intro, the main menu, profiles, settings, audio, help pages and the binary save
 * loader by calling the menu's button methods directly and reading private fields through
 * Game.Get. Times add up from 0.05 second frames after Game.Start's first frame. The test that
 * checks saving passes Game.Start's folder into a second Game.Start, so the next launch reads the
 * same files.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void Intro_shows_logo_one_then_logo_two_then_the_menu()
    {
        Game.Start();
        // At about 5 seconds the first logo still shows, by about 12 it is gone with no menu yet,
        // and by about 24 the menu is up.
        Game.Run(5);
        Assert.NotNull(Game.Object("Logo_One"));
        Game.Run(7);
        Assert.Null(Game.Object("Logo_One"));
        Assert.Null(Game.Find<Main_Menu>());
        Game.Run(12);
        Assert.NotNull(Game.Find<Main_Menu>());
    }

    [Fact]
    public void A_click_skips_each_intro_stage()
    {
        Game.Start();
        Game.Run(0.1f);
        // Each mouse press skips one stage: the first removes Logo_One within a frame and the
        // second brings up the menu.
        Host.PressMouse(0);
        Game.Run(0.05f);
        Assert.Null(Game.Object("Logo_One"));
        Host.PressMouse(0);
        Game.Run(0.1f);
        Assert.NotNull(Game.Find<Main_Menu>());
    }

    [Fact]
    public void A_profile_and_the_settings_are_kept_across_a_quit_and_a_new_start()
    {
        string folder = Game.Start();
        Game.Load(1);
        var menu = Game.Find<Main_Menu>();
        var profiles = Game.Get<List<Profile>>(menu, "_profiles");
        Assert.True(Game.Object("Panel_Menu3") != null);
        // An empty name creates no profile: the first slot stays blank and no CurrentProfile key
        // is written.
        menu.Button_Create_Profile(Game.Typed(""));
        Assert.Equal("", profiles[0].Name_Profile.text);
        Assert.False(Save_Load.HasKey("CurrentProfile"));

        menu.Button_Create_Profile(Game.Typed("Ann"));
        var audio = Game.Find<Audio_Setting>();
        // The window starts 1360 wide and not full screen, and the windowed mode button turns full
        // screen on.
        Assert.Equal(1360, Screen.width);
        Assert.False(Screen.fullScreen);
        audio.Button_Windowed_Mode();
        Assert.True(Screen.fullScreen);
        // Setting a slider's value raises onValueChanged in the stub, so the settings code reacts
        // as it would to a drag.
        Game.Get<Slider>(audio, "_slider_Volume_Music").value = 0.5f;
        Game.Get<Slider>(audio, "_slider_Volume_FX").value = 0.25f;
        // Quitting is expected to write the profile and the settings that the restart with the
        // same folder reads back.
        Application.Quit();

        Game.Start(folder);
        Game.Load(1);
        menu = Game.Find<Main_Menu>();
        audio = Game.Find<Audio_Setting>();
        Assert.Equal("Ann", Game.Get<Text>(menu, "_text_Menu_Profile").text);
        Assert.Equal("Ann", Game.Get<List<Profile>>(menu, "_profiles")[0].Name_Profile.text);
        Assert.False(Game.Get<bool>(audio, "_window_Mode"));
        Assert.Equal(0.5f, Game.Get<Slider>(audio, "_slider_Volume_Music").value);
        Assert.Equal(0.25f, Game.Get<Slider>(audio, "_slider_Volume_FX").value);
    }

    [Fact]
    public void A_save_file_of_another_type_is_refused()
    {
        string path = Path.GetTempFileName();
        // A file holding a BinaryFormatter list of strings instead of the save type must make
        // LoadBinary throw SerializationException.
        using (var stream = File.Create(path))
            new BinaryFormatter().Serialize(stream, new List<string> { "Level0" });
        Assert.Throws<SerializationException>(() => SerializatorBinary.LoadBinary(path));
    }

    [Fact]
    public void Profiles_are_selected_deleted_and_hand_their_progress_on()
    {
        Game.Start();
        var menu = Game.Menu_With_Profile("Ann");
        var profiles = Game.Get<List<Profile>>(menu, "_profiles");
        var machine = Scenes.Machine;
        menu.Button_Show_Panel(1);
        // Slot 1 is filled by hand with level 30, 7 destroyed blocks, background 2, music 3 and a
        // Cub1 flag, so that selecting it can be checked field by field.
        profiles[1].Name_Profile.text = "Bob";
        profiles[1].Level = 30;
        profiles[1].Destroy_Block = 7;
        profiles[1].BG = 2;
        profiles[1].Music = 3;
        Save_Load.SetInt("Cub1", 1);

        menu.Button_Check_Profile_Select(profiles[1]);
        Assert.Equal((30, 7, 2, 3), (machine.Level, machine.Destroy_block, machine.Background_count, machine.Music_Count));
        menu.Button_Show_Panel(0);
        Assert.True(Game.Get<GameObject>(menu, "_cub").activeSelf);

        // Selecting the empty third slot opens Panel_Menu3, the panel that also showed before any
        // profile existed.
        menu.Button_Check_Profile_Select(profiles[2]);
        Assert.True(Game.Object("Panel_Menu3") != null);

        // Deleting clears slot 1's name and its Cub1 flag and resets the level to 1, and going
        // back restores Ann as profile 0 on Panel_Menu0.
        menu.Button_Delete_Profile();
        Assert.Equal("", profiles[1].Name_Profile.text);
        Assert.Equal(0, Save_Load.GetInt("Cub1"));
        Assert.Equal(1, machine.Level);
        menu.Button_Check_Profile_Back();
        Assert.Equal("Ann", Game.Get<Text>(menu, "_text_Menu_Profile").text);
        Assert.Equal(0, Save_Load.GetInt("CurrentProfile"));
        Assert.True(Game.Object("Panel_Menu0") != null);
    }

    [Fact]
    public void Menu_shows_info_settings_and_sounds_and_Escape_quits()
    {
        string folder = Game.Start();
        var menu = Game.Menu_With_Profile("Ann");
        menu.Info();
        Assert.NotNull(Game.Object("Info_Image"));
        menu.InfoCancel();
        Assert.Null(Game.Object("Info_Image"));
        menu.Button_Show_Setting();
        Assert.NotNull(Game.Object("Setting_Window"));
        menu.Button_FX(2);
        Assert.Same(Scenes.Machine.FX_Clip_Menu[2], Game.Object("FX_Menu").GetComponent<AudioSource>().clip);

        // Escape is expected to write Profile.bin into this test's save folder.
        Host.PressKey(KeyCode.Escape);
        Game.Run(0.05f);
        Assert.True(File.Exists(Path.Combine(folder, "Profile.bin")));
    }

    [Fact]
    public void Help_pages_step_one_by_one_then_close()
    {
        Game.Start();
        var menu = Game.Menu_With_Profile("Ann");
        var pages = Game.Get<List<GameObject>>(menu, "_panel_Help");
        menu.Button_Show_Panel(2);
        // The menu's three help pages cycle 0, 1, 2, 0, and wrapping back to page 0 also returns
        // to Panel_Menu0.
        menu.Button_Change_Help();
        Assert.True(pages[1].activeSelf && !pages[0].activeSelf);
        menu.Button_Change_Help();
        Assert.True(pages[2].activeSelf && !pages[1].activeSelf);
        menu.Button_Change_Help();
        Assert.True(pages[0].activeSelf && !pages[2].activeSelf);
        Assert.NotNull(Game.Object("Panel_Menu0"));

        var audio = Game.Find<Audio_Setting>();
        pages = Game.Get<List<GameObject>>(audio, "_panel_Help");
        // The settings help follows the same cycle and closes Help_Window when it wraps to page 0.
        audio.Button_Help(true);
        audio.Button_Change_Help();
        audio.Button_Change_Help();
        Assert.True(pages[2].activeSelf && !pages[1].activeSelf);
        audio.Button_Change_Help();
        Assert.True(pages[0].activeSelf);
        Assert.Null(Game.Object("Help_Window"));
    }

    [Fact]
    public void Volume_sliders_set_the_mixer_in_decibels()
    {
        Game.Start();
        var audio = Game.Find<Audio_Setting>();
        var mixer = Game.Get<AudioMixer>(audio, "_audio_Mixer");
        Game.Get<Slider>(audio, "_slider_Volume_Music").value = 0.1f;
        Game.Get<Slider>(audio, "_slider_Volume_FX").value = 0.01f;
        mixer.GetFloat("musicVolume", out float music);
        mixer.GetFloat("fxVolume", out float fx);
        // The values fit 20·log10 of the slider: 0.1 gives -20 dB and 0.01 gives -40 dB, checked
        // to three decimals.
        Assert.Equal(-20, music, 3);
        Assert.Equal(-40, fx, 3);
    }

    [Fact]
    public void Music_and_effects_play_and_a_level_returns_to_the_menu()
    {
        Game.Start();
        Game.Run(0.1f);
        var audio = Game.Find<Audio_Setting>();
        Assert.Same(Scenes.Machine.Music_Clip_Menu[0], audio._source_Music.clip);
        Assert.True(audio._source_Music.loop);
        audio.Play_Music_Sound(0, false, false);
        Assert.Same(Scenes.Machine.Music_Clip_Complete[0], audio._source_Music.clip);
        Assert.False(audio._source_Music.loop);

        var fx = Game.Object("FX_Level").GetComponent<AudioSource>();
        audio.Play_FX_Level(0, 1);
        // A second level effect asked for at once is ignored, so clip 1 stays; after 1.1 seconds
        // the same request switches to clip 2.
        audio.Play_FX_Level(0, 2);
        Assert.Same(Scenes.Machine.FX_Clip_Level[1], fx.clip);
        Game.Run(1.1f);
        audio.Play_FX_Level(0, 2);
        Assert.Same(Scenes.Machine.FX_Clip_Level[2], fx.clip);

        Game.Load(4);
        // From the table scene, the settings show an exit button, and loading the main menu closes
        // them and restores the menu music.
        audio.Button_Setting_Level(true);
        Assert.NotNull(Game.Object("Button_Exit"));
        audio.Load_Main_Menu();
        Game.Run(0.5f);
        Assert.NotNull(Game.Find<Main_Menu>());
        Assert.Null(Game.Object("Setting_Window"));
        Assert.Same(Scenes.Machine.Music_Clip_Menu[0], audio._source_Music.clip);
    }

    [Fact]
    public void The_start_button_fades_and_opens_the_level_select()
    {
        Game.Start();
        var menu = Game.Menu_With_Profile("Ann");
        // The start button sets the "two" trigger on the StartGamess animator, and the level
        // select follows within 1.6 seconds.
        menu.Button_Load_Scene();
        Assert.Contains("two", Game.Object("StartGamess").GetComponent<Animator>().triggers);
        Game.Run(1.6f);
        Assert.NotNull(Game.Find<LevelManagers>());
    }
}
