/*
 * Runs the main menu and its save profiles. Panels in _panel_Menu are shown one at a time, and a
 * fixed list of Profile components holds each slot's name, level, block, background and music
 * values. Start shows panel 0, and Load_Progress_Profile restores every slot from Save_Load. It
 * then applies the saved current profile, or, with none saved, opens panel 3 to create one.
 * Load_Progress copies the current slot into _level_Machine, and Reset_Progress writes defaults
 * there instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Main_Menu : MonoBehaviour {
 
    [Header("INFO")]
    [SerializeField]
    GameObject infoimg;
    [SerializeField]
    GameObject info;
 

    

    public static Main_Menu Instance;

    [SerializeField]
    Level_Machine _level_Machine;
    [SerializeField]
    List<GameObject> _panel_Menu;
    [SerializeField]
    List<GameObject> _panel_Help;
    [SerializeField]
    List<Profile> _profiles;

    [SerializeField]
    Text _text_Menu_Profile;
    
    [SerializeField]
    GameObject _cub;

    /// <summary>
    /// Index into _profiles of the active slot, stored as CurrentProfile; the loaded value is used
    /// as an index unchecked, so it must stay below the profile count.
    /// </summary>
    int _current_Profile;
    int _select_Profile;

    public Audio_Setting _audio_Setting;
    Fade_Screen _fade_Screen;

    int _count_Help;
    [SerializeField]
    GameObject effects;
    
    public void Info()
    {
        infoimg.SetActive(true);
    }
   
    public void InfoCancel()
    {
        infoimg.SetActive(false);
    }
    private void Awake()
    {
        Instance = this;
        effects.SetActive(true);
    }

    void Start()
    {
        _audio_Setting = Audio_Setting.Instatnce;
        _fade_Screen = Fade_Screen.Instance;

        Button_Show_Panel(0);

        Load_Progress_Profile();
        Load_Progress();
        info.SetActive(true);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Button_Exit_Game();
        }
    }

    /// <summary>
    /// Named slots are matched by name text, so if two slots share a name the last match becomes
    /// current. An empty slot instead records its Id and opens panel 3 to create a profile there.
    /// </summary>
    public void Button_Check_Profile_Select(Profile profile)
    {
        if(profile.Name_Profile.text != "")
        {
            for (int i = 0; i < _profiles.Count; i++)
            {
                if (profile.Name_Profile.text == _profiles[i].Name_Profile.text)
                {
                    _current_Profile = i;

                    _text_Menu_Profile.text = _profiles[_current_Profile].Name_Profile.text;

                    Save_Load.SetInt("CurrentProfile", _current_Profile);
                    Load_Progress();
                }
            }
        }
        else
        {
            _select_Profile = profile.Id;
            Button_Show_Panel(3);
        }
    }

    /// <summary>
    /// If the current slot is empty, it switches to the last named slot found. If no slot has a
    /// name, it opens creation for slot 0 and resets progress. Otherwise it keeps the current slot
    /// and returns to panel 0.
    /// </summary>
    public void Button_Check_Profile_Back()
    {
        bool check = false;

        if (_profiles[_current_Profile].Name_Profile.text == "")
        {
            for (int i = 0; i < _profiles.Count; i++)
            {
                if (_profiles[i].Name_Profile.text != "")
                {
                    check = true;

                    // _current_Profile is then used as a list index, so each profile's Id must
                    // equal its position in _profiles.
                    _current_Profile = _profiles[i].Id;

                    _text_Menu_Profile.text = _profiles[_current_Profile].Name_Profile.text;

                    Save_Load.SetInt("CurrentProfile", _current_Profile);
                    Load_Progress();
                    Button_Show_Panel(0);
                }
            }

            if(check == false)
            {
                _select_Profile = 0;
                Button_Show_Panel(3);
                Reset_Progress();
            }
        }
        else
        {
            _current_Profile = _profiles[_current_Profile].Id;

            _text_Menu_Profile.text = _profiles[_current_Profile].Name_Profile.text;

            Save_Load.SetInt("CurrentProfile", _current_Profile);
            Button_Show_Panel(0);
        }
    }

    /// <summary>
    /// Empty names are ignored. Otherwise the name goes into the slot picked earlier, that slot
    /// becomes current, all slots are saved, and panel 0 returns after the fade.
    /// </summary>
    public void Button_Create_Profile(Text name_Profile)
    {
        if (name_Profile.text != "")
        {
            for (int i = 0; i < _profiles.Count; i++)
            {
                _profiles[_select_Profile].Name_Profile.text = name_Profile.text;
            }

            _current_Profile = _select_Profile;
            _select_Profile = 0;
            Save_Load.SetInt("CurrentProfile", _current_Profile);
            Save_Progress_Profile();
            Load_Progress();

            _text_Menu_Profile.text = name_Profile.text;

            StartCoroutine(Show_Panel_Menu(0));
        }
    }

    public void Button_Delete_Profile()
    {
        _profiles[_current_Profile].Name_Profile.text = "";
        _profiles[_current_Profile].Level = 1;
        _profiles[_current_Profile].Destroy_Block = 20;
        _profiles[_current_Profile].BG = 0;
        _profiles[_current_Profile].Music = 0;

        // Per-slot flag; Button_Show_Panel shows _cub only when it equals 1.
        Save_Load.SetInt("Cub" + _current_Profile, 0);

        Reset_Progress();
        Save_Progress_Profile();
    }

    /// <summary>
    /// Keys carry the slot index as a suffix: slot 2 writes Name_Profile2, Level2, Destroy_Block2,
    /// BG2 and Music2.
    /// </summary>
    void Save_Progress_Profile()
    {
        for (int i = 0; i < _profiles.Count; i++)
        {
            Save_Load.SetString("Name_Profile" + i, _profiles[i].Name_Profile.text);
            Save_Load.SetInt("Level" + i, _profiles[i].Level);
            Save_Load.SetInt("Destroy_Block" + i, _profiles[i].Destroy_Block);
            Save_Load.SetInt("BG" + i, _profiles[i].BG);

            Save_Load.SetInt("Music" + i, _profiles[i].Music);
        }
    }

    /// <summary>
    /// Each field is read only when its key exists, so unsaved fields keep their inspector values.
    /// </summary>
    void Load_Progress_Profile()
    {
        for (int i = 0; i < _profiles.Count; i++)
        {
            if (Save_Load.HasKey("Name_Profile" + i))
            {
                _profiles[i].Name_Profile.text = Save_Load.GetString("Name_Profile" + i);
            }

            if (Save_Load.HasKey("Level" + i))
            {
                _profiles[i].Level = Save_Load.GetInt("Level" + i);
            }

            if (Save_Load.HasKey("Destroy_Block" + i))
            {
                _profiles[i].Destroy_Block = Save_Load.GetInt("Destroy_Block" + i);
            }

            if (Save_Load.HasKey("BG" + i))
            {
                _profiles[i].BG = Save_Load.GetInt("BG" + i);
            }

            if (Save_Load.HasKey("Music" + i))
            {
                _profiles[i].Music = Save_Load.GetInt("Music" + i);
            }
        }

        if (Save_Load.HasKey("CurrentProfile"))
        {
            _current_Profile = Save_Load.GetInt("CurrentProfile");

            _text_Menu_Profile.text = _profiles[_current_Profile].Name_Profile.text;

            Load_Progress();
        }
        else
        {
            Button_Show_Panel(3);
            Reset_Progress();
        }
        
    }

    void Load_Progress()
    {
        _level_Machine.Level = _profiles[_current_Profile].Level;
        _level_Machine.Destroy_block = _profiles[_current_Profile].Destroy_Block;
        _level_Machine.Background_count = _profiles[_current_Profile].BG;
        _level_Machine.Music_Count = _profiles[_current_Profile].Music;
    }

    void Reset_Progress()
    {
        _level_Machine.Level = 1;
        _level_Machine.Destroy_block = 50;
        _level_Machine.Background_count = 0;
        _level_Machine.Music_Count = 0;
    }

    IEnumerator Show_Panel_Menu(int count)
    {
        _fade_Screen.FadeOut_Fade();

        yield return new WaitForSeconds(0.3f);

        Button_Show_Panel(count);

        StopCoroutine(Show_Panel_Menu(0));
    }

    public void Button_Show_Panel(int count)
    {
        for (int i = 0; i < _panel_Menu.Count; i++)
        {
            _panel_Menu[i].SetActive(false);
        }

        // Reads the saved CurrentProfile key rather than the field, so the flag follows the slot
        // last written to Save_Load.
        if (Save_Load.HasKey("Cub" + Save_Load.GetInt("CurrentProfile")))
        {
            if(Save_Load.GetInt("Cub" + Save_Load.GetInt("CurrentProfile")) == 1)
            {
                _cub.SetActive(true);
            }
            else
            {
                _cub.SetActive(false);
            }
        }
        else
        {
            _cub.SetActive(false);
        }

        _panel_Menu[count].SetActive(true);
    }

    public void Button_Show_Setting()
    {
        _audio_Setting.Button_Setting(true);
    }

    /// <summary>
    /// Past the last help page it resets to page 0 and returns to panel 0.
    /// </summary>
    public void Button_Change_Help()
    {
        _count_Help++;

        for (int i = 0; i < _panel_Help.Count; i++)
        {
            _panel_Help[i].SetActive(false);
        }

        if (_count_Help >= _panel_Help.Count)
        {
            _panel_Help[0].SetActive(true);

            Button_Show_Panel(0);

            _count_Help = 0;
        }
        else
        {
            _panel_Help[_count_Help].SetActive(true);
        }
    }

    public void Button_Load_Scene()
    {
        _audio_Setting.Play_FX_Menu(0);
        // The coroutine runs on the StartGamess instance, so it keeps going independently of this
        // menu object.
        StartGamess.instance.StartCoroutine(StartGamess.instance.Starts());
    }

    public void Button_FX(int count)
    {
        _audio_Setting.Play_FX_Menu(count);
    }

    public void Button_Exit_Game()
    {
        Application.Quit();
    }

    /// <summary>
    /// Profiles are also saved on create and delete; other in-session changes are stored only here.
    /// </summary>
    void OnApplicationQuit()
    {
        Save_Progress_Profile();
    }
}
