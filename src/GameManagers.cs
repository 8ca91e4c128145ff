/*
 * Runs one FreeCell game scene and also drives the picture sequence shown when endgame is set. On
 * wake it reads the saved level, gives the shared board its cell, suit and stack counts, and
 * starts a randomly seeded deal. During play it counts card events as moves, shows the elapsed
 * time, and swaps menu panels on button calls. A board win opens the win panel after a short
 * delay. NextGame then advances that level's saved progress counter and either reloads the game
 * scene or, on the tenth step, unlocks the next level and returns to level select.
 */
using FreeCell;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using System;

/// <summary>
/// One instance per scene; the menu, img and sprite arrays are indexed by fixed positions, so they
/// must be filled in the inspector with enough entries.
/// </summary>
public class GameManagers : MonoBehaviour
{
    // Animations
    [Header("Anim")]

    [SerializeField]
    private Animator anim;

    // Background Object
    [Header("Background")]

    [SerializeField]
    private GameObject Background;

    // Array of sprites
    [Header("Sprites Background")]

    [SerializeField]
    private Sprite[] sprites;

    // Time
    [SerializeField]
    private TextMeshProUGUI timeeer;
    /// <summary>
    /// Seconds accumulated in Update while play is true; only the whole-second part is ever shown.
    /// </summary>
    private float timer;

    // End Machine
    [Header("End")]

    [SerializeField]
    private bool endgame;
    /// <summary>
    /// Starts true and is cleared on a win or when moving to the next game, which freezes the
    /// displayed time.
    /// </summary>
    private bool play = true;

    // Setting
    private Audio_Setting _audio_Setting;

    // Array panel's Menu
    [Header("Menu")]

    [SerializeField]
    private GameObject[] menu;

    // Variables
    private int level;
    /// <summary>
    /// Label holding the move count, rewritten on each card event.
    /// </summary>
    [SerializeField]
    private TextMeshProUGUI text;
    /// <summary>
    /// Counts card events since this component was created; NextGame sets it back to zero.
    /// </summary>
    private int moves;
    /// <summary>
    /// Both singletons are fetched in Awake, and most handlers use them, so Awake must have run
    /// before any button or event callback.
    /// </summary>
    private SaveData instance;
    private Audio_Setting audio;

    // End image
    [Header("Help")]

    [SerializeField]
    private GameObject[] img;

    [SerializeField]
    private int imag;


    // Arrays of background 
    [Header("Backgrounds")]

    [SerializeField]
    private Sprite[] sprite;

    /// <summary>
    /// UI image showing sprite[indexer] while endgame is set.
    /// </summary>
    [SerializeField]
    private Image background;

    /// <summary>
    /// Position in sprite for the endgame picture sequence; the values 1 and 4 act as exits rather
    /// than pictures, as NextImage(int) shows.
    /// </summary>
    [SerializeField]
    private int indexer;

    // Call when Game Manager work first
    private void Start()
    {
        // StartGame finishes in its first step, so the opening trigger is set immediately.
        StartCoroutine(StartGame());
    }

    // Animator for menus of level
    private IEnumerator StartGame()
    {
        anim.SetTrigger("one");
        yield break;
    }
    /// <summary>
    /// WaitForSeconds runs on scaled time, so the caller must unpause first; Menu sets timeScale to
    /// 1 before starting this.
    /// </summary>
    private IEnumerator ExitToMenu()
    {
        anim.SetTrigger("two");
        yield return new WaitForSeconds(1.5f);
        Time.timeScale = 1;
        audio._source_Music.clip = audio._level_Machine.Music_Clip_Menu[0];
        audio._source_Music.Play();
        SceneManager.LoadScene(1);
    }
    /// <summary>
    /// Same closing transition as ExitToMenu, but it loads scene 2; NextImage(int) starts it when
    /// indexer reaches 4.
    /// </summary>
    private IEnumerator ExitToLevels()
    {
        anim.SetTrigger("two");
        yield return new WaitForSeconds(1.5f);
        Time.timeScale = 1;
        audio._source_Music.clip = audio._level_Machine.Music_Clip_Menu[0];
        audio._source_Music.Play();
        SceneManager.LoadScene(2);
    }
    /// <summary>
    /// Closing transition that switches to level music and loads the game scene 4.
    /// </summary>
    private IEnumerator InGame()
    {
        anim.SetTrigger("two");
        yield return new WaitForSeconds(1.5f);
        Time.timeScale = 1;
        // Integer Random.Range excludes its upper bound, so one of the first four level clips is
        // picked.
        audio._source_Music.clip = audio._level_Machine.Music_Clip_Level[UnityEngine.Random.Range(0, 4)];
        audio._source_Music.Play();
        SceneManager.LoadScene(4);
    }
    // Append first in awake
    private void Awake()
    {
        // Singletons are read here because Awake runs before OnEnable, so the event callbacks
        // subscribed there can use them.
        audio = Audio_Setting.Instatnce;
        instance = SaveData.instance;
        level = instance.level;

        // Only a game scene builds a board; with endgame set, the board is left untouched.
        if (endgame == false)
        {
            // Condition of levels
            switch (instance.level)
            {
                case 1:
                    FreeCellBehavior.Cells = 4;
                    FreeCellBehavior.Suits = 4;
                    FreeCellBehavior.Stacks = 9;
                    FreeCellBehavior.Instance.StartCoroutine(FreeCellBehavior.Instance.NewGame(UnityEngine.Random.Range(1, 20000)));
                    // PlayerPrefs.GetInt returns 0 for a key that was never saved, so a fresh
                    // profile shows the first sprite.
                    Background.GetComponent<SpriteRenderer>().sprite = sprites[PlayerPrefs.GetInt("openlevelone")];
                    break;
                case 2:
                    FreeCellBehavior.Cells = 5;
                    FreeCellBehavior.Suits = 5;
                    FreeCellBehavior.Stacks = 11;
                    FreeCellBehavior.Instance.StartCoroutine(FreeCellBehavior.Instance.NewGame(UnityEngine.Random.Range(1, 20000)));
                    Background.GetComponent<SpriteRenderer>().sprite = sprites[PlayerPrefs.GetInt("openleveltwo")];
                    break;
                case 3:
                    FreeCellBehavior.Cells = 4;
                    FreeCellBehavior.Suits = 5;
                    FreeCellBehavior.Stacks = 10;
                    FreeCellBehavior.Instance.StartCoroutine(FreeCellBehavior.Instance.NewGame(UnityEngine.Random.Range(1, 20000)));
                    Background.GetComponent<SpriteRenderer>().sprite = sprites[PlayerPrefs.GetInt("openlevelthree")];
                    break;
                case 4:
                    FreeCellBehavior.Cells = 6;
                    FreeCellBehavior.Suits = 6;
                    FreeCellBehavior.Stacks = 12;
                    FreeCellBehavior.Instance.StartCoroutine(FreeCellBehavior.Instance.NewGame(UnityEngine.Random.Range(1, 20000)));
                    Background.GetComponent<SpriteRenderer>().sprite = sprites[PlayerPrefs.GetInt("openlevelfour")];
                    break;
                case 5:
                    FreeCellBehavior.Cells = 4;
                    FreeCellBehavior.Suits = 4;
                    FreeCellBehavior.Stacks = 8;
                    FreeCellBehavior.Instance.StartCoroutine(FreeCellBehavior.Instance.NewGame(UnityEngine.Random.Range(1, 20000)));
                    Background.GetComponent<SpriteRenderer>().sprite = sprites[PlayerPrefs.GetInt("openlevelfive")];
                    break;
                case 6:
                    FreeCellBehavior.Cells = 4;
                    FreeCellBehavior.Suits = 5;
                    FreeCellBehavior.Stacks = 9;
                    FreeCellBehavior.Instance.StartCoroutine(FreeCellBehavior.Instance.NewGame(UnityEngine.Random.Range(1, 20000)));
                    Background.GetComponent<SpriteRenderer>().sprite = sprites[PlayerPrefs.GetInt("openlevelsix")];
                    break;
                case 7:
                    FreeCellBehavior.Cells = 4;
                    FreeCellBehavior.Suits = 6;
                    FreeCellBehavior.Stacks = 11;
                    FreeCellBehavior.Instance.StartCoroutine(FreeCellBehavior.Instance.NewGame(UnityEngine.Random.Range(1, 20000)));
                    Background.GetComponent<SpriteRenderer>().sprite = sprites[PlayerPrefs.GetInt("openlevelseven")];
                    break;
                case 8:
                    FreeCellBehavior.Cells = 3;
                    FreeCellBehavior.Suits = 4;
                    FreeCellBehavior.Stacks = 8;
                    FreeCellBehavior.Instance.StartCoroutine(FreeCellBehavior.Instance.NewGame(UnityEngine.Random.Range(1, 20000)));
                    Background.GetComponent<SpriteRenderer>().sprite = sprites[PlayerPrefs.GetInt("openleveleight")];
                    break;
            }
        }

        // On the endgame screen after level 8, the picture sequence starts at index 3, and the
        // saved level is cleared to 0.
        if (instance.level == 8 && endgame == true)
        {
            indexer = 3;
            background.sprite = sprite[indexer];
            instance.level = 0;
        }
    }











    // Next game load scene of Level

    public void NextGame()
    {
        // Stops the clock and unpauses before anything else, so the music and scene changes below
        // run at normal time.
        play = false;
        audio.Play_FX_Menu(0);
        Time.timeScale = 1;
        // Each case adds one to that level's progress counter, shows the matching background,
        // saves the counter under the level's own key and reads it back. At exactly 10, levels 1
        // to 7 set countOpenLevel to the next level number, save it under openlevel and load scene
        // 2. Level 8 loads scene 3 instead and unlocks nothing. Below 10, scene 4 reloads for
        // another deal. For example, countLevelsThree at 9 becomes 10, so countOpenLevel becomes
        // 4.
        switch (instance.level)
        {
            case 1:
                instance.countLevelsOne++;

                // The counter after the increment indexes sprites, so each step shows the next
                // background.
                Background.GetComponent<SpriteRenderer>().sprite = sprites[instance.countLevelsOne];
                PlayerPrefs.SetInt("openlevelone", instance.countLevelsOne);
                PlayerPrefs.Save();
                // Reading the value back leaves the in-memory counter equal to what PlayerPrefs
                // holds.
                instance.countLevelsOne = PlayerPrefs.GetInt("openlevelone");

                // Only exact equality ends the level, so this fires on the step from 9 to 10.
                if (instance.countLevelsOne == 10)
                {
                    audio._source_Music.clip = audio._level_Machine.Music_Clip_Menu[0];
                    audio._source_Music.Play();
                    instance.countOpenLevel = 2;
                    PlayerPrefs.SetInt("openlevel", instance.countOpenLevel);
                    PlayerPrefs.Save();
                    SceneManager.LoadScene(2);
                }
                else
                {
                    SceneManager.LoadScene(4);
                }

                break;
            case 2:
                instance.countLevelsTwo++;

                Background.GetComponent<SpriteRenderer>().sprite = sprites[instance.countLevelsTwo];
                PlayerPrefs.SetInt("openleveltwo", instance.countLevelsTwo);
                PlayerPrefs.Save();
                instance.countLevelsTwo = PlayerPrefs.GetInt("openleveltwo");

                if (instance.countLevelsTwo == 10)
                {
                    audio._source_Music.clip = audio._level_Machine.Music_Clip_Menu[0];
                    audio._source_Music.Play();
                    instance.countOpenLevel = 3;
                    PlayerPrefs.SetInt("openlevel", instance.countOpenLevel);
                    PlayerPrefs.Save();
                    SceneManager.LoadScene(2);
                }
                else
                {
                    SceneManager.LoadScene(4);
                }

                break;
            case 3:
                instance.countLevelsThree++;

                Background.GetComponent<SpriteRenderer>().sprite = sprites[instance.countLevelsThree];
                PlayerPrefs.SetInt("openlevelthree", instance.countLevelsThree);
                PlayerPrefs.Save();
                instance.countLevelsThree = PlayerPrefs.GetInt("openlevelthree");

                if (instance.countLevelsThree == 10)
                {
                    audio._source_Music.clip = audio._level_Machine.Music_Clip_Menu[0];
                    audio._source_Music.Play();
                    instance.countOpenLevel = 4;
                    PlayerPrefs.SetInt("openlevel", instance.countOpenLevel);
                    PlayerPrefs.Save();
                    SceneManager.LoadScene(2);
                }
                else
                {
                    SceneManager.LoadScene(4);
                }

                break;
            case 4:
                instance.countLevelsFour++;

                Background.GetComponent<SpriteRenderer>().sprite = sprites[instance.countLevelsFour];
                PlayerPrefs.SetInt("openlevelfour", instance.countLevelsFour);
                PlayerPrefs.Save();
                instance.countLevelsFour = PlayerPrefs.GetInt("openlevelfour");

                if (instance.countLevelsFour == 10)
                {
                    audio._source_Music.clip = audio._level_Machine.Music_Clip_Menu[0];
                    audio._source_Music.Play();
                    instance.countOpenLevel = 5;
                    PlayerPrefs.SetInt("openlevel", instance.countOpenLevel);
                    PlayerPrefs.Save();
                    SceneManager.LoadScene(2);
                }
                else
                {
                    SceneManager.LoadScene(4);
                }

                break;
            case 5:
                instance.countLevelsFive++;

                Background.GetComponent<SpriteRenderer>().sprite = sprites[instance.countLevelsFive];
                PlayerPrefs.SetInt("openlevelfive", instance.countLevelsFive);
                PlayerPrefs.Save();
                instance.countLevelsFive = PlayerPrefs.GetInt("openlevelfive");

                if (instance.countLevelsFive == 10)
                {
                    audio._source_Music.clip = audio._level_Machine.Music_Clip_Menu[0];
                    audio._source_Music.Play();
                    instance.countOpenLevel = 6;
                    PlayerPrefs.SetInt("openlevel", instance.countOpenLevel);
                    PlayerPrefs.Save();
                    SceneManager.LoadScene(2);
                }
                else
                {
                    SceneManager.LoadScene(4);
                }

                break;
            case 6:
                instance.countLevelsSix++;

                Background.GetComponent<SpriteRenderer>().sprite = sprites[instance.countLevelsSix];
                PlayerPrefs.SetInt("openlevelsix", instance.countLevelsSix);
                PlayerPrefs.Save();
                instance.countLevelsSix = PlayerPrefs.GetInt("openlevelsix");

                if (instance.countLevelsSix == 10)
                {
                    audio._source_Music.clip = audio._level_Machine.Music_Clip_Menu[0];
                    audio._source_Music.Play();
                    instance.countOpenLevel = 7;
                    PlayerPrefs.SetInt("openlevel", instance.countOpenLevel);
                    PlayerPrefs.Save();
                    SceneManager.LoadScene(2);
                }
                else
                {
                    SceneManager.LoadScene(4);
                }

                break;
            case 7:
                instance.countLevelsSeven++;

                Background.GetComponent<SpriteRenderer>().sprite = sprites[instance.countLevelsSeven];
                PlayerPrefs.SetInt("openlevelseven", instance.countLevelsSeven);
                PlayerPrefs.Save();
                instance.countLevelsSeven = PlayerPrefs.GetInt("openlevelseven");

                if (instance.countLevelsSeven == 10)
                {
                    audio._source_Music.clip = audio._level_Machine.Music_Clip_Menu[0];
                    audio._source_Music.Play();
                    instance.countOpenLevel = 8;
                    PlayerPrefs.SetInt("openlevel", instance.countOpenLevel);
                    PlayerPrefs.Save();
                    SceneManager.LoadScene(2);
                }
                else
                {
                    SceneManager.LoadScene(4);
                }

                break;
            case 8:
                // The last level has no next level to unlock; finishing it leads to scene 3.
                instance.countLevelsEight++;

                Background.GetComponent<SpriteRenderer>().sprite = sprites[instance.countLevelsEight];
                PlayerPrefs.SetInt("openleveleight", instance.countLevelsEight);
                PlayerPrefs.Save();
                instance.countLevelsEight = PlayerPrefs.GetInt("openleveleight");

                if (instance.countLevelsEight == 10)
                {
                    audio._source_Music.clip = audio._level_Machine.Music_Clip_Menu[0];
                    audio._source_Music.Play();
                    SceneManager.LoadScene(3);
                }
                else
                {
                    SceneManager.LoadScene(4);
                }

                break;
        }
        // LoadScene only requests the change, which completes later, so this reset still runs.
        moves = 0;
    }











    // Subscribe to card and win events
    private void OnEnable()
    {
        // Each card event counts as one move, and a board win opens the win panel. The events are
        // static, so the handlers are removed in OnDisable to stop calls into a disabled or
        // destroyed component.
        Card.action += Down;
        FreeCellBehavior.winner += OpenWin;
    }

    private void OnDisable()
    {
        Card.action -= Down;
        FreeCellBehavior.winner -= OpenWin;
    }
    private void Down()
    {
        moves++;
        text.text = moves.ToString();
    }

    /// <summary>
    /// Hides every panel in menu and shows index 4, so menu needs at least five entries.
    /// </summary>
    public void Help()
    {
        audio.Play_FX_Menu(0);
        foreach (var item in menu)
        {
            item.SetActive(false);
        }
        menu[4].SetActive(true);
    }


    // Next image
    public void NextImage()
    {
        // Switches the help pictures from the second back to the first, returns to panel 5 and
        // unpauses.
        print("TEST2");
        audio.Play_FX_Menu(0);
        img[1].SetActive(false);
        img[0].SetActive(true);

        foreach (var item in menu)
        {
            item.SetActive(false);
        }
        menu[5].SetActive(true);

        Time.timeScale = 1;
        imag = 0;
    }

    /// <summary>
    /// Reached through FreeCellBehavior.winner; the clock stops at once, and the panel is deferred
    /// to End.
    /// </summary>
    public void OpenWin()
    {
        play = false;
        audio.Play_FX_Menu(0);
        StartCoroutine(End());
    }

    private IEnumerator End()
    {
        // Waits on scaled time, so if the game is paused, the win panel stays hidden until time
        // runs again.
        yield return new WaitForSeconds(1.5f);
        // Plays the AudioSource on this same GameObject, which must have one.
        GetComponent<AudioSource>().Play();
        foreach (var item in menu)
        {
            item.SetActive(false);
        }
        menu[2].SetActive(true);
    }
    /// <summary>
    /// Reloading scene 4 runs Awake again, which gives a new random deal at the same level.
    /// </summary>
    public void RestartGame()
    {
        audio.Play_FX_Menu(0);
        Time.timeScale = 1;
        SceneManager.LoadScene(4);
    }
    public void Settings()
    {
        audio.Play_FX_Menu(0);
        // Pauses scaled time while panel 1 is open; ResumeGame, Menu, RestartGame and NextGame set
        // it back to 1.
        Time.timeScale = 0;
        foreach (var item in menu)
        {
            item.SetActive(false);
        }
        menu[1].SetActive(true);
    }
    public void Options()
    {
        audio.Play_FX_Menu(0);
        audio.Button_Setting(true);
    }
    public void Help_Show()
    {
        audio.Play_FX_Menu(0);
        audio.Button_Help(true);
    }

    /// <summary>
    /// Acts only while endgame is set. It adds index to indexer: landing on 1 starts the game
    /// scene, landing on 4 returns to level select, and any other value shows that sprite. For
    /// example, starting from 3, +1 gives 4 and exits, while -1 gives 2 and shows sprite[2].
    /// </summary>
    public void NextImage(int index)
    {
        print("TEST1");
        print(indexer);
        if (endgame == true)
        {
            audio.Play_FX_Menu(0);
            indexer = indexer + index;

            if (indexer == 1)
            {
                StartCoroutine(InGame());
            }
            else if (indexer == 4)
            {
                StartCoroutine(ExitToLevels());
            }
            else
            {
                background.sprite = sprite[indexer];
            }

        }
    }
    /// <summary>
    /// Forwards to the board's Undo; the move counter is left as it is.
    /// </summary>
    public void Undo()
    {
        audio.Play_FX_Menu(0);
        FreeCellBehavior.Instance.Undo();
    }
    /// <summary>
    /// Unpauses before starting the coroutine so its 1.5 second wait can elapse.
    /// </summary>
    public void Menu()
    {
        audio.Play_FX_Menu(0);
        Time.timeScale = 1;
        StartCoroutine(ExitToMenu());
    }
    /// <summary>
    /// Unpauses and returns to panel 5, the same panel NextImage() shows.
    /// </summary>
    public void ResumeGame()
    {
        audio.Play_FX_Menu(0);
        Time.timeScale = 1;
        foreach (var item in menu)
        {
            item.SetActive(false);
        }
        menu[5].SetActive(true);
    }
    public void ExitGame()
    {
        Application.Quit();
    }

    // Cahnge float to convert time
    private void Update()
    {
        // Counts only while play is true. Minutes and seconds print without padding, and hours are
        // dropped: 65.7 s shows 1:5, and 3700 s shows 1:40.
        if (play == true)
        {
            timer += Time.deltaTime;
            TimeSpan time = TimeSpan.FromSeconds((int)timer);
            // Without a time label assigned, the timer still runs but nothing is displayed.
            if (timeeer != null)
                timeeer.text = time.Minutes + ":" + time.Seconds;
        }
    }
}
