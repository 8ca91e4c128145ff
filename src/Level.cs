/*
 * Builds a level by spawning a field from a prefab under this object, then gives it a fall speed
 * and a color count based on the level number. It also clears the result panels, fades in and
 * starts music. At level 101, it fades out and returns to the main menu instead. Button_Next_Level
 * destroys the current field before loading again, so only one field exists at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Level : MonoBehaviour
{
    [SerializeField]
    private float _fall_Speed = 4.3f;

    [SerializeField]
    private Level_Machine _scene_Machine;

    [SerializeField]
    private Level_Field _pref_level_Field;

    [SerializeField]
    private Level_UI _level_UI;

    private Level_Field _level_Field;

    private Fade_Screen _fade_Screen;

    private Audio_Setting _audio_Setting;

    private void Start()
    {
        _audio_Setting = Audio_Setting.Instatnce;
        _fade_Screen = Fade_Screen.Instance;
        Load_Level();
    }

    public void Button_Next_Level()
    {
        Destroy(_level_Field.gameObject);
        Load_Level();
    }

    private void Load_Level()
    {
        // Color count by level: below 20 gives 4, 20 to 49 gives 5, and 50 or more gives 4, so
        // level 30 gets 5.
        if (_scene_Machine.Level != 101)
        {
            if (_level_UI.Win_Panel.activeSelf)
                _level_UI.Win_Panel.SetActive(false);
            if (_level_UI.Loose_Panel.activeSelf)
                _level_UI.Loose_Panel.SetActive(false);
            _level_UI.Add_Score = 0;
            _level_UI.Animator_FadeOut.SetTrigger("Fade");
            _audio_Setting.Play_Music_Sound(_scene_Machine.Music_Count, true, false);
            
            _level_Field = Instantiate(_pref_level_Field, transform);
            _level_Field.fallSpeed = _fall_Speed;
            if (_scene_Machine.Level < 20)
                _level_Field.colorCount = 4;
            if (_scene_Machine.Level >= 20 && _scene_Machine.Level < 50)
                _level_Field.colorCount = 5;
            if (_scene_Machine.Level >= 50)
                _level_Field.colorCount = 4;

            GameObject.FindGameObjectWithTag("LevelUI").GetComponent<Image>().sprite = _scene_Machine.Background[_scene_Machine.Background_count];
        }
        else
            Load_Main_Menu();
    }

    public void Load_Main_Menu()
    {
        StartCoroutine(Load_Main_Menu_Delay());
        // Level 101 or above also writes 1 under the Cub key of the current profile.
        if (_scene_Machine.Level >= 101)
            Save_Load.SetInt("Cub" + Save_Load.GetInt("CurrentProfile"), 1);
    }

    IEnumerator Load_Main_Menu_Delay()
    {
        _fade_Screen.FadeOut_Fade_Save();
        // The three-second wait lets the fade finish before the music switches and scene 1 loads.
        yield return new WaitForSeconds(3);
        _audio_Setting.Play_Music_Sound(0, true,true);
        SceneManager.LoadScene(1);
        StopCoroutine(Load_Main_Menu_Delay());
    }
}
