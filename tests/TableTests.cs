/*
 * Exercises the FreeCell table: dealing per level and per seed, moving cards by click, undo,
 * winning, the clock and panels, win counting and the chosen card back. Helpers either start a
 * fresh game at a level and load scene 4, or override the static cell, suit and stack counts and
 * deal seed 1 again. Cards are named rank-suit, such as "K-0", and a card's pile is read from its
 * parent's name.
 */
using System.Collections.Generic;
using System.Linq;
using FreeCell;
using TMPro;
using UnityEngine;
using Xunit;

public class TableTests
{
    static FreeCellBehavior Table(int level)
    {
        Game.Start();
        SaveData.instance.level = level;
        Game.Load(4);
        return Game.Find<FreeCellBehavior>();
    }

    /// <summary>
    /// The counts are static, so setting them after the level 1 table is built only affects the new
    /// deal with seed 1.
    /// </summary>
    static FreeCellBehavior Deal(int cells, int suits, int stacks)
    {
        var table = Table(1);
        FreeCellBehavior.Cells = cells;
        FreeCellBehavior.Suits = suits;
        FreeCellBehavior.Stacks = stacks;
        table.StartCoroutine(table.NewGame(1));
        return table;
    }

    static Card Card(string name) => Game.Object(name).GetComponent<Card>();

    static string Pile(string card) => Game.Object(card).transform.parent.name;

    /// <summary>
    /// Joins each pile's card names in child order with commas and the piles with "|", so two table
    /// states compare as one string.
    /// </summary>
    static string Layout(FreeCellBehavior table) => string.Join("|", Enumerable.Range(0, table.transform.childCount)
        .Select(table.transform.GetChild).Select(p => string.Join(",", Enumerable.Range(0, p.childCount).Select(i => p.GetChild(i).name))));

    static void Click(string card) => Card(card).OnPointerClick(null);

    static string Moves() => Game.Object("Moves").GetComponent<TextMeshProUGUI>().text;

    [Fact]
    public void Each_level_deals_its_own_table_and_a_seed_deals_the_same_twice()
    {
        // Expected (cells, suits, stacks) for levels 1 to 8: each deal puts all suits × 13
        // distinct cards in the stacks and leaves the cells and foundations empty.
        var shapes = new[] { (4, 4, 9), (5, 5, 11), (4, 5, 10), (6, 6, 12), (4, 4, 8), (4, 5, 9), (4, 6, 11), (3, 4, 8) };
        for (int level = 1; level <= 8; level++)
        {
            var (cells, suits, stacks) = shapes[level - 1];
            var table = Table(level);
            var piles = Enumerable.Range(0, table.transform.childCount).Select(table.transform.GetChild).ToList();
            var cards = UnityEngine.Object.FindObjectsOfType<Card>();
            Assert.Equal(stacks, piles.Count(p => p.name.StartsWith("Stack")));
            Assert.Equal(cells, piles.Count(p => p.name.StartsWith("Cell") && p.childCount == 0));
            Assert.Equal(suits, piles.Count(p => p.name.StartsWith("Foundation") && p.childCount == 0));
            Assert.Equal(suits * 13, cards.Select(c => (c.Suit, c.Rank)).Distinct().Count());
            Assert.All(cards, c => Assert.StartsWith("Stack", c.transform.parent.name));
        }

        var last = Game.Find<FreeCellBehavior>();
        // Two deals with seed 7 must give the same layout.
        last.StartCoroutine(last.NewGame(7));
        string first = Layout(last);
        last.StartCoroutine(last.NewGame(7));
        Assert.Equal(first, Layout(last));
    }

    [Fact]
    public void A_click_moves_a_card_by_FreeCell_rules_and_counts_the_move()
    {
        Deal(cells: 2, suits: 2, stacks: 3);
        var spare = new GameObject("Spare").transform;
        foreach (var card in UnityEngine.Object.FindObjectsOfType<Card>())
            card.transform.SetParent(spare);
        // All cards are parked on Spare, then a small position is built: Stack1 has K-0 under A-0,
        // Stack2 has 6-1, Stack3 has 9-1 under 5-0, and Cell2 holds Q-1.
        foreach (var (pile, cards) in new[] { ("Stack1", "K-0 A-0"), ("Stack2", "6-1"), ("Stack3", "9-1 5-0"), ("Cell2", "Q-1") })
            foreach (var name in cards.Split(' '))
                Game.Object(name).transform.SetParent(Game.Object(pile).transform);

        // K-0 is covered and stays; A-0 goes to a foundation; 5-0 goes onto 6-1; K-0, now
        // uncovered, takes Cell1; 9-1 has nowhere to go; Q-1 leaves Cell2 for the empty Stack1;
        // K-0 cannot go onto Q-1. The four moves that changed a pile give "4".
        Click("K-0");
        Assert.Equal("Stack1", Pile("K-0"));
        Click("A-0");
        Assert.Equal("Foundation1", Pile("A-0"));
        Click("5-0");
        Assert.Equal("Stack2", Pile("5-0"));
        Click("K-0");
        Assert.Equal("Cell1", Pile("K-0"));
        Click("9-1");
        Assert.Equal("Stack3", Pile("9-1"));
        Click("Q-1");
        Assert.Equal("Stack1", Pile("Q-1"));
        Click("K-0");
        Assert.Equal("Cell1", Pile("K-0"));
        Assert.Equal("4", Moves());
    }

    [Fact]
    public void Undo_takes_back_the_last_moves_and_a_new_deal_forgets_them()
    {
        var table = Deal(cells: 1, suits: 1, stacks: 13);
        var game = Game.Find<GameManagers>();
        string dealt = Layout(table);
        Click("A-0");
        Click("5-0");
        Assert.Equal("Cell1", Pile("5-0"));
        game.Undo();
        Assert.Equal("Foundation1", Pile("A-0"));
        game.Undo();
        Assert.Equal(dealt, Layout(table));
        // Undo with no moves left leaves the dealt layout as it is.
        game.Undo();
        Assert.Equal(dealt, Layout(table));

        Click("A-0");
        // A new deal forgets the earlier move, so the later Undo leaves the seed 1 deal equal to
        // the first one.
        table.StartCoroutine(table.NewGame(1));
        table.Undo();
        Assert.Equal(dealt, Layout(table));
    }

    [Fact]
    public void The_last_card_on_its_foundation_wins_once_and_opens_the_win_panel()
    {
        var table = Deal(cells: 0, suits: 1, stacks: 13);
        int wins = 0;
        // The winner event is static, so the handler is removed in finally to keep it from
        // counting wins in later tests.
        System.Action count = () => wins++;
        FreeCellBehavior.winner += count;
        try
        {
            foreach (var rank in "A 2 3 4 5 6 7 8 9 10 J Q K".Split(' '))
                Click(rank + "-0");
            // Undoing the king and playing it again must not raise a second win.
            table.Undo();
            Click("K-0");
        }
        finally
        {
            FreeCellBehavior.winner -= count;
        }
        Assert.Equal(1, wins);
        Assert.Null(Game.Object("Menu2"));
        // The win panel Menu2 appears only after about 1.6 seconds, and the table's audio source
        // is playing by then.
        Game.Run(1.6f);
        Assert.NotNull(Game.Object("Menu2"));
        Assert.True(Game.Find<GameManagers>().GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void The_clock_stops_while_paused_and_the_panels_switch()
    {
        Table(2);
        var game = Game.Find<GameManagers>();
        Game.Run(65);
        // The clock shows minutes and seconds without padding, so 65 seconds reads "1:5", and five
        // seconds under Settings leave it unchanged.
        Assert.Equal("1:5", Game.Object("Time").GetComponent<TextMeshProUGUI>().text);
        game.Settings();
        Game.Run(5);
        Assert.Equal("1:5", Game.Object("Time").GetComponent<TextMeshProUGUI>().text);
        Assert.NotNull(Game.Object("Menu1"));
        game.ResumeGame();
        Assert.Equal(1, Time.timeScale);
        game.Help();
        Assert.NotNull(Game.Object("Help_Image0"));
        game.NextImage();
        Assert.NotNull(Game.Object("Menu5"));
        game.Options();
        Assert.NotNull(Game.Object("Setting_Window"));
        game.Help_Show();
        Assert.NotNull(Game.Object("Help_Window"));
        game.RestartGame();
        Game.Run(0.1f);
        Assert.NotSame(game, Game.Find<GameManagers>());
        Game.Find<GameManagers>().Menu();
        Game.Run(1.6f);
        Assert.NotNull(Game.Find<Main_Menu>());
    }

    [Fact]
    public void A_win_is_counted_saved_and_shown_in_the_level_background()
    {
        Game.Start();
        SaveData.instance.level = 3;
        // Four level 3 wins plus this one make five, so the background shows Progress5 and
        // openlevelthree is saved as 5.
        SaveData.instance.countLevelsThree = 4;
        SaveData.instance.countLevelsOne = 1;
        Game.Load(4);
        Game.Find<GameManagers>().NextGame();
        Assert.Equal("Progress5", Game.Object("Background").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(5, PlayerPrefs.GetInt("openlevelthree"));
        Game.Run(0.1f);
        Assert.Equal("Progress5", Game.Object("Background").GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void Ten_wins_of_level_one_open_level_two_and_its_badge()
    {
        Table(1);
        // The tenth win of level 1 raises wins to 1, which opens Level2 and Badge1 in the level
        // select while Level3 stays shut.
        for (int win = 1; win <= 10; win++)
        {
            Game.Find<GameManagers>().NextGame();
            Game.Run(0.1f);
        }
        Assert.Equal(1, PlayerPrefs.GetInt("wins"));
        Assert.True(Game.Object("Level2").GetComponent<UnityEngine.UI.Button>().enabled);
        Assert.False(Game.Object("Level3").GetComponent<UnityEngine.UI.Button>().enabled);
        Assert.True(Game.Object("Badge1").GetComponent<UnityEngine.UI.Image>().enabled);
    }

    [Fact]
    public void The_tenth_win_of_level_eight_shows_the_closing_slides()
    {
        Game.Start();
        SaveData.instance.level = 8;
        // With nine earlier wins this is the tenth, which shows Slide3 and resets the saved level
        // to 0.
        SaveData.instance.countLevelsEight = 9;
        Game.Load(4);
        Game.Find<GameManagers>().NextGame();
        Game.Run(0.1f);
        Assert.Equal("Slide3", Game.Object("Slide").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal(0, SaveData.instance.level);
    }

    [Fact]
    public void A_chosen_card_back_is_kept_and_taken_by_the_running_table()
    {
        Table(1);
        Game.Find<Audio_Setting>().Button_Setting(true);
        Game.Run(0.1f);
        var shirt = Game.Object("Card_Shirt2");
        // Picking card back 2 saves it under Card_Shirt, raises it to y 25 while back 0 stays at
        // 0, and gives each card on the table that sprite.
        shirt.GetComponent<Card_Shirt>().OnPointerClick(null);
        Assert.Equal(2, PlayerPrefs.GetInt("Card_Shirt"));
        Assert.Equal(25, shirt.transform.position.y);
        Assert.Equal(0, Game.Object("Card_Shirt0").transform.position.y);
        Assert.All(UnityEngine.Object.FindObjectsOfType<Card>(), c => Assert.Equal("Card_Shirt2", c.GetComponent<SpriteRenderer>().sprite.name));
    }
}
