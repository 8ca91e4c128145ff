/*
 * Drives the level select, the slide scene, the falling block level, the menu logo and the phone
 * number validator, checking which objects each scene builds and what state its buttons and audio
 * end in. Each test starts a fresh game with its own save folder, loads scenes by index and runs
 * frames in 0.05 second steps so that delayed scene changes finish before the asserts.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    [Fact]
    public void Level_select_opens_levels_by_wins_and_starts_slides_or_a_table()
    {
        Game.Start();
        // With two wins saved, levels up to wins + 1 = 3 open and badges up to 2 show, while
        // Level4 and Badge3 stay off.
        PlayerPrefs.SetInt("wins", 2);
        Game.Load(2);
        Assert.True(Game.Object("Level3").GetComponent<Button>().enabled);
        Assert.False(Game.Object("Level4").GetComponent<Button>().enabled);
        Assert.True(Game.Object("Badge2").GetComponent<Image>().enabled);
        Assert.False(Game.Object("Badge3").GetComponent<Image>().enabled);

        Game.Find<LevelManagers>().Load(1);
        // About 3.2 seconds lets the delayed change into the chosen level finish: level 1 opens
        // the slides and level 3 opens a table.
        Game.Run(3.2f);
        Assert.NotNull(Game.Object("Slides"));

        Game.Load(2);
        Game.Find<LevelManagers>().Load(3);
        Game.Run(3.2f);
        // Level 3 deals ten stacks, so Stack10 exists and Stack11 does not, which matches the (4,
        // 5, 10) shape in TableTests.
        Assert.NotNull(Game.Object("Stack10"));
        Assert.Null(Game.Object("Stack11"));
        Assert.StartsWith("Music_Level", Game.Find<Audio_Setting>()._source_Music.clip.name);

        Game.Load(2);
        Game.Find<LevelManagers>().Menu();
        Game.Run(1.6f);
        Assert.NotNull(Game.Find<Main_Menu>());
    }

    [Fact]
    public void Slides_step_back_to_a_table_or_on_to_the_level_select()
    {
        Game.Start();
        SaveData.instance.level = 1;
        Game.Load(3);
        var slides = Game.Find<GameManagers>();
        // From the first slide, -1 steps to Slide2 and a second -1 leaves for a table; +1 from the
        // first slide goes to the level select instead.
        slides.NextImage(-1);
        Assert.Equal("Slide2", Game.Object("Slide").GetComponent<Image>().sprite.name);
        slides.NextImage(-1);
        Game.Run(1.6f);
        Assert.NotNull(Game.Find<FreeCell.FreeCellBehavior>());

        Game.Load(3);
        Game.Find<GameManagers>().NextImage(1);
        Game.Run(1.6f);
        Assert.NotNull(Game.Find<LevelManagers>());
    }

    [Fact]
    public void A_level_button_opens_the_slides()
    {
        Game.Start();
        Game.Load(2);
        Game.Find<LevelSelection>().Level();
        Game.Run(0.1f);
        Assert.NotNull(Game.Object("Slides"));
    }

    [Fact]
    public void A_falling_block_level_builds_its_field_music_and_background()
    {
        Game.Start();
        // Level 25 is expected to give fall speed 4.3 and five colours, and Music_Count 2 and
        // Background_count 1 pick the clip and sprite at those indexes.
        Scenes.Machine.Level = 25;
        Scenes.Machine.Music_Count = 2;
        Scenes.Machine.Background_count = 1;
        Game.Load(5);
        var level = Game.Find<Level>();
        var field = level.transform.GetChild(0).GetComponent<Level_Field>();
        Assert.Equal(1, level.transform.childCount);
        Assert.Equal((4.3f, 5), (field.fallSpeed, field.colorCount));
        Assert.Null(Game.Object("Win_Panel"));
        Assert.Null(Game.Object("Loose_Panel"));
        Assert.Same(Scenes.Machine.Music_Clip_Level[2], Game.Find<Audio_Setting>()._source_Music.clip);
        Assert.True(Game.Find<Audio_Setting>()._source_Music.loop);
        Assert.Same(Scenes.Machine.Background[1], GameObject.FindGameObjectWithTag("LevelUI").GetComponent<Image>().sprite);

        // The next level replaces the field, so the level still has one child.
        level.Button_Next_Level();
        Assert.Equal(1, level.transform.childCount);
    }

    [Fact]
    public void After_level_100_the_menu_returns_and_the_profile_gets_its_cube()
    {
        Game.Start();
        Game.Menu_With_Profile("Ann");
        // Past level 100 no field is built, and the menu returns between about 3.0 and 3.2 seconds
        // later with Cub0 set for the first profile.
        Scenes.Machine.Level = 101;
        Game.Load(5);
        Assert.Equal(0, Game.Find<Level>().transform.childCount);
        Game.Run(2.9f);
        Assert.Null(Game.Find<Main_Menu>());
        Game.Run(0.2f);
        Assert.NotNull(Game.Find<Main_Menu>());
        Assert.Equal(1, Save_Load.GetInt("Cub0"));
        Assert.NotNull(Game.Object("Cub"));
    }

    [Fact]
    public void The_logo_fires_its_trigger_every_three_seconds()
    {
        Game.Start();
        Game.Load(1);
        var animator = Game.Object("Logo").GetComponent<Animator>();
        Game.Run(2.9f);
        Assert.Empty(animator.triggers);
        Game.Run(3.1f);
        // No trigger has fired by 2.9 seconds, and two "1" triggers have fired by about 6 seconds.
        Assert.Equal(new[] { "1", "1" }, animator.triggers);
    }

    [Fact]
    public void The_phone_number_field_formats_digits_and_drops_other_characters()
    {
        var validator = ScriptableObject.CreateInstance<TMP_PhoneNumberValidator>();
        string text = "";
        int pos = 0;
        // The x is dropped, the ten digits become "(123) 456-7890", and a letter typed after that
        // returns char 0.
        foreach (char ch in "123x4567890")
            validator.Validate(ref text, ref pos, ch);
        Assert.Equal("(123) 456-7890", text);
        Assert.Equal((char)0, validator.Validate(ref text, ref pos, 'a'));
    }
}
