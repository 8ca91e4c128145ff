/*
 * Drives the level-select screen. Awake turns finished stages into unlock progress: each SaveData
 * stage counter equal to 10 is cleared and its winner icon shown, and the stored "wins" count
 * rises only when it equals that stage's number minus one, so stages count in order. Wins then
 * unlocks levels 1 through wins+1 by swapping in their sprites and enabling their buttons. Load
 * stores the clicked level on SaveData. After the seconds countdown in Update, level 1 loads scene
 * 3 and other levels pick a random level track and load scene 4.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelManagers : MonoBehaviour
{

    [Header("Anim")]
    [SerializeField]
    private Animator anim;
    /// <summary>
    /// Read from Audio_Setting.Instatnce in Awake, so the persistent settings object must already
    /// exist when this scene wakes.
    /// </summary>
    private Audio_Setting audio;
 
    [Header("Levels")]
    [SerializeField]
    GameObject[] levels;
    [SerializeField]
    GameObject[] winner;
    [SerializeField]
    Sprite[] sprites;
    [SerializeField]
    bool[] openLvl;
    SaveData instance;
    int indexLevel;
    [SerializeField]
    int winCount;

    [Header("Play")]
    [SerializeField]
    GameObject start;
    /// <summary>
    /// Set by Load and cleared in Update when the countdown ends, so one click leads to one scene
    /// change.
    /// </summary>
    bool play;
    [SerializeField]
    float seconds = 1.5f;
    int i = 1;
   
    private void Start()
    {
        StartCoroutine(StartGame());
    }

    IEnumerator StartGame()
    {
        anim.SetTrigger("one");
        yield return null;
    }

    /// <summary>
    /// Each of these waits 1.5 s after the "two" trigger so the fade plays out before the scene
    /// switch.
    /// </summary>
    IEnumerator StartSlides()
    {
         anim.SetTrigger("two");
        yield return new WaitForSeconds(1.5f);
        SceneManager.LoadScene(3); 
    }
    IEnumerator StartTable()
    {
        anim.SetTrigger("two");
        yield return new WaitForSeconds(1.5f);
        SceneManager.LoadScene(4);
        
    }

    IEnumerator StartMenu()
    {
        anim.SetTrigger("two");
        yield return new WaitForSeconds(1.5f);
        SceneManager.LoadScene(1);

    }

    void Awake()
    {
        audio = Audio_Setting.Instatnce;
        instance = SaveData.instance;
        // A full run of a stage sets its counter to 10; it is cleared here so the win is counted
        // once per visit.
        if (instance.countLevelsOne == 10)
        {
            instance.countLevelsOne = 0;
           PlayerPrefs.SetInt("openlevelone", instance.countLevelsOne);
            winner[1].GetComponent<Image>().enabled = true;
            

            // The stored count moves only from 0 to 1 here; if it is already higher, only the icon
            // is shown and the count is kept.
            winCount = PlayerPrefs.GetInt("wins");
            if(winCount == 0)
            {
                winCount = 1;
               
                PlayerPrefs.SetInt("wins", winCount);
                PlayerPrefs.Save();
            }
            
        }
        if (instance.countLevelsTwo == 10)
        {
            instance.countLevelsTwo = 0;
            PlayerPrefs.SetInt("openleveltwo", instance.countLevelsTwo);
            winner[2].GetComponent<Image>().enabled = true;
            winCount = PlayerPrefs.GetInt("wins");
           if(winCount == 1)
            {
                winCount = 2;
                PlayerPrefs.SetInt("wins", winCount);
                PlayerPrefs.Save();
            }
            
        }
        if (instance.countLevelsThree == 10)
        {
            instance.countLevelsThree = 0;
            PlayerPrefs.SetInt("openlevelthree", instance.countLevelsThree);
            winner[3].GetComponent<Image>().enabled = true;
            winCount = PlayerPrefs.GetInt("wins");
            if (winCount == 2)
            {
                winCount = 3;
                PlayerPrefs.SetInt("wins", winCount);
                PlayerPrefs.Save();
            }
        }
        if (instance.countLevelsFour == 10)
        {
            instance.countLevelsFour = 0;
            PlayerPrefs.SetInt("openlevelfour", instance.countLevelsFour);
            winner[4].GetComponent<Image>().enabled = true;
            winCount = PlayerPrefs.GetInt("wins");
            if (winCount == 3)
            {
                winCount = 4;
                PlayerPrefs.SetInt("wins", winCount);
                PlayerPrefs.Save();
            }
        }
        if (instance.countLevelsFive == 10)
        {
            instance.countLevelsFive = 0;
            PlayerPrefs.SetInt("openlevelfive", instance.countLevelsFive);
            winner[5].GetComponent<Image>().enabled = true;
            winCount = PlayerPrefs.GetInt("wins");
            if (winCount == 4)
            {
                winCount = 5;
                PlayerPrefs.SetInt("wins", winCount);
                PlayerPrefs.Save();
            }
        }
        if (instance.countLevelsSix == 10)
        {
            instance.countLevelsSix = 0;
            PlayerPrefs.SetInt("openlevelsix", instance.countLevelsSix);
            winner[6].GetComponent<Image>().enabled = true;
            winCount = PlayerPrefs.GetInt("wins");
            if (winCount == 5)
            {
                winCount = 6;
                PlayerPrefs.SetInt("wins", winCount);
                PlayerPrefs.Save();
            }
        }
        if (instance.countLevelsSeven == 10)
        {
            instance.countLevelsSeven = 0;
            PlayerPrefs.SetInt("openlevelseven", instance.countLevelsSeven);
            winner[7].GetComponent<Image>().enabled = true;
            winCount = PlayerPrefs.GetInt("wins");
            if (winCount == 6)
            {
                winCount = 7;
                PlayerPrefs.SetInt("wins", winCount);
                PlayerPrefs.Save();
            }
        }
        if (instance.countLevelsEight == 10)
        {
            instance.countLevelsEight = 0;
            PlayerPrefs.SetInt("openleveleight", instance.countLevelsEight);
            winner[8].GetComponent<Image>().enabled = true;
            winCount = PlayerPrefs.GetInt("wins");
            if (winCount == 7)
            {
                winCount = 8;
                PlayerPrefs.SetInt("wins", winCount);
                PlayerPrefs.Save();
            }
        }
        PlayerPrefs.Save();

        // Unlocks indices 1 to wins+1. With wins = 2, the loop marks openLvl[3], [2] and [1], and
        // index 0 is never set here. openLvl therefore needs at least wins+2 entries.
        indexLevel = PlayerPrefs.GetInt("wins");
        indexLevel++;
        while (indexLevel > 0)
        {
            openLvl[indexLevel] = true;
            indexLevel--;

        }

        // Only unlocked entries change, each taking its matching sprite and an enabled button, so
        // levels and sprites must be at least as long as openLvl.
        for (int i=0; i<openLvl.Length; i ++)
        {
            if (openLvl[i] == true)
            {       
                levels[i].GetComponent<Image>().sprite = sprites[i];
                levels[i].GetComponent<Button>().enabled = true;

            }
            
                
        }

        // Shows icons 1 through wins, so icons earned on earlier visits appear again; winner[0] is
        // never touched.
        winCount = PlayerPrefs.GetInt("wins");
        while (winCount>0) {
            winner[winCount].GetComponent<Image>().enabled = true;
            winCount--;
           
        }

       

    }
   
   
    
    public void Load(int index)
    {  
            audio.Play_FX_Menu(0);
            // The chosen index is kept on the shared SaveData, and Update reads it back to decide
            // which scene to load.
            instance.level = index;
            play = true;
        
            
    }

    /// <summary>
    /// Counts seconds down once play is set. Below 0, the scene change starts and the timer goes
    /// back to 1.5 for the next selection.
    /// </summary>
    private void Update()
    {
        if (play)
        {
            if(i == 1)
            {
                i--;
                
            }
            if (seconds > 0)
            {
                seconds -= Time.deltaTime;
            }
            if (seconds < 0)
            {
                if (instance.level == 1)
                {
                 
                   play = false;
                    StartCoroutine(StartSlides());
                    seconds = 1.5f;
                }
                else
                {

                    // Random.Range with int bounds excludes the upper one, so this picks index 0
                    // to 3, and Music_Clip_Level needs at least four clips.
                    audio._source_Music.clip = audio._level_Machine.Music_Clip_Level[UnityEngine.Random.Range(0,4)];
                    audio._source_Music.Play();
                    play = false;
                    StartCoroutine(StartTable());
                    seconds = 1.5f;
                }
            }
        }
    }

    public void Menu()
    {
        StartCoroutine(StartMenu());
    }
}
