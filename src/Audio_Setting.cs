/*
 * Runs the audio and settings controller that outlives scene loads. Awake publishes it as the
 * static Instatnce and keeps its parent object alive. Start restores the saved window mode and
 * slider values, then starts menu music clip 0. Sliders drive the mixer, play methods pick clips
 * by index from _level_Machine's lists, and button handlers show or hide the settings, help and
 * exit objects. Slider values go through Save_Load only at application quit, and Load_Setting
 * reads back what the last quit stored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class Audio_Setting : MonoBehaviour {

   
    /// <summary>
    /// Set in Awake and read by other scripts such as LevelManagers and Main_Menu, so it holds
    /// nothing until this Awake has run.
    /// </summary>
    public static Audio_Setting Instatnce;

   

    [SerializeField]
    public Level_Machine _level_Machine;
    [SerializeField]
    AudioMixer _audio_Mixer;
    [SerializeField]
    public AudioSource _source_Music;
    [SerializeField]
    AudioSource _source_FX_Menu;
    [SerializeField]
    List<AudioSource> _source_FX_Level;

    [SerializeField]
    Slider _slider_Volume_Music;
    [SerializeField]
    Slider _slider_Volume_FX;

    [SerializeField]
    GameObject _setting_Window;
    [SerializeField]
    GameObject _help_Window;
    [SerializeField]
    GameObject _button_Exit;

    public GameObject Setting_Panel
    {
        get { return _setting_Window; }
        set { _setting_Window = value; }
    }

    Fade_Screen _fade_Screen;

    int _wanted_Res_X;
    int _wanted_Res_Y;
    bool _window_Mode;

    [SerializeField]
    List<GameObject> _panel_Help;
    int _count_Help;

    private void Awake()
    {
       
        Instatnce = this;   //делам неуничтожаемым

        // The parent is kept rather than only this object, so the sliders and windows under it
        // survive scene changes; transform.parent must exist here.
        DontDestroyOnLoad(transform.parent.gameObject);
    }

    void Start ()
    {
        _fade_Screen = Fade_Screen.Instance;

        _wanted_Res_X = Screen.width;
        _wanted_Res_Y = Screen.height;

        Load_Setting();

       
        Play_Music_Sound(0, true, true);

       
	}

    /// <summary>
    /// Each call hides every help page and advances the counter. Past the last page it resets to 0,
    /// leaves page 0 visible for the next opening and closes the window. With 3 pages the count
    /// goes 1, 2, then 3, which wraps to 0.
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

            _count_Help = 0;

            _help_Window.SetActive(false);
        }
        else
        {
            _panel_Help[_count_Help].SetActive(true);
        }
    }

    public void Set_Effect_Volume(float sliderValue)    //слайдер эффектов
    {
        // Converts the linear slider value to decibels: 1 gives 0 dB, 0.5 about -6 dB and 0.1
        // gives -20 dB; a value of 0 would give negative infinity.
        _audio_Mixer.SetFloat("fxVolume", Mathf.Log10(sliderValue) * 20);
    }

    public void Set_Music_Volume(float sliderValue)     //слайдер музыки
    {
        _audio_Mixer.SetFloat("musicVolume", Mathf.Log10(sliderValue) * 20);
    }

    public void Play_FX_Menu(int count)                 //проигрывает звук по кнопкам в меню
    {
        _source_FX_Menu.clip = _level_Machine.FX_Clip_Menu[count];
        _source_FX_Menu.Play();
    }

    public void Play_FX_Level(int count, int clip)      //проигрывает фокусные эффекты на уровне
    {
        // A channel that is still playing is left alone, so a repeated request on it is dropped
        // instead of cutting off the current clip.
        if (!_source_FX_Level[count].isPlaying)
        {
            _source_FX_Level[count].clip = _level_Machine.FX_Clip_Level[clip];
            _source_FX_Level[count].Play();
        }
        
    }

    public void Play_Music_Sound(int count, bool loop, bool menu)   //проигрывает музыку разных цепочек
    {
        // Looping clips come from the menu or level list depending on menu; a non-looping call
        // always plays from Music_Clip_Complete and ignores menu.
        if (loop)
        {
            _source_Music.loop = loop;

            if (menu)
            {  
                 _source_Music.clip = _level_Machine.Music_Clip_Menu[count];
                _source_Music.Play();
            }
            else
            {
                _source_Music.clip = _level_Machine.Music_Clip_Level[count];
                _source_Music.Play();
            }
        }
        else
        {
            _source_Music.loop = loop;

            _source_Music.clip = _level_Machine.Music_Clip_Complete[count];
            _source_Music.Play();
        }
    }

    public void Button_Windowed_Mode()                 // оконный режим
    {
        _window_Mode = !_window_Mode;

        Save_Load.SetBool("windowMode", _window_Mode);

        Screen.SetResolution(1360, 768, !_window_Mode);

    }

    public void Button_Setting(bool show)
    {
        _setting_Window.SetActive(show);
    }

    public void Button_Help(bool show)
    {
        _help_Window.SetActive(show);
    }

    public void Button_Setting_Level(bool show)
    {
        _setting_Window.SetActive(show);
        _button_Exit.SetActive(show);
    }

    void Save_Setting()
    {
        Save_Load.SetBool("windowMode", _window_Mode);

        // Only the key's presence matters, because Load_Setting checks HasKey and never reads this
        // stored value.
        Save_Load.SetInt("audioPrefsSaved", 0);

        Save_Load.SetFloat("fxVolume", _slider_Volume_FX.value);
        Save_Load.SetFloat("musicVolume", _slider_Volume_Music.value);
    }

    void Load_Setting()
    {
        if (Save_Load.HasKey("windowMode"))
        {
            _window_Mode = Save_Load.GetBool("windowMode");
        }
        else
        {
            // With no saved mode, the toggle runs once and turns the default false into true, so
            // the first launch runs windowed at 1360x768 and saves that choice.
            Button_Windowed_Mode();
        }

        if (Save_Load.HasKey("audioPrefsSaved"))
        {
            _slider_Volume_FX.value = Save_Load.GetFloat("fxVolume");
            _slider_Volume_Music.value = Save_Load.GetFloat("musicVolume");
        }
    }

    public void Load_Main_Menu()
    {
        StartCoroutine(Load_Main_Menu_Delay());
    }

    IEnumerator Load_Main_Menu_Delay()
    {
        _fade_Screen.FadeOut_Fade();

        yield return new WaitForSeconds(0.3f);

        Button_Setting_Level(false);

        Play_Music_Sound(0, true, true);

        SceneManager.LoadScene(1);

        StopCoroutine(Load_Main_Menu_Delay());
    }

	/// <summary>
	/// Slider volumes are stored only here, while window mode is also saved each time it is
	/// toggled.
	/// </summary>
	void OnApplicationQuit()
    {
        Save_Setting();             //сохраняем установки
        Save_Load.SaveToDisk();     //отправляем на диск
    }
}
