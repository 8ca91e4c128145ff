/*
 * Plays two splash logos in turn, then loads scene index 1. Each frame eases both logo colours
 * toward white or clear. A logo's flag flips to fading out once its alpha reaches 0.95. When a
 * fading logo drops to 0.1 alpha, logo one hands over to logo two, and logo two loads the scene. A
 * mouse click skips the current stage the same way.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Preview_Logo : MonoBehaviour
{

    [SerializeField]
    Image _image_Logo_One;
    [SerializeField]
    Image _image_Logo_Two;

    [SerializeField]
    float _fade_Speed = 0.5f;

    bool _logo_One;
    bool _logo_Two;

    bool _logo_One_Stage = true;

    // Use this for initialization
    void Start()
    {
        _logo_One = true;
        _logo_Two = false;

        _image_Logo_One.color = Color.clear;
        _image_Logo_Two.color = Color.clear;
    }

    // Update is called once per frame
    void Update()
    {
        if (_logo_One)
        {
            // Lerp by _fade_Speed times deltaTime closes a fixed share of the remaining gap each
            // frame, so fades slow near the target: at 0.5 and 60 fps, about 0.8% per frame.
            _image_Logo_One.color = Color.Lerp(_image_Logo_One.color, Color.white, _fade_Speed * Time.deltaTime);
        }
        else
        {
            _image_Logo_One.color = Color.Lerp(_image_Logo_One.color, Color.clear, _fade_Speed * Time.deltaTime);
        }

        if (_logo_Two)
        {
            _image_Logo_Two.color = Color.Lerp(_image_Logo_Two.color, Color.white, _fade_Speed * Time.deltaTime);
        }
        else
        {
            _image_Logo_Two.color = Color.Lerp(_image_Logo_Two.color, Color.clear, _fade_Speed * Time.deltaTime);
        }

        if (_image_Logo_One.color.a >= 0.95f)
        {
            _logo_One = false;
        }

        if (_image_Logo_Two.color.a >= 0.95f)
        {
            _logo_Two = false;
        }

        if (Input.GetMouseButtonDown(0))
        {
            if (_logo_One_Stage)
            {
                _image_Logo_One.gameObject.SetActive(false);

                _logo_Two = true;
                _logo_One_Stage = false;
            }
            else
            {
                SceneManager.LoadScene(1);
            }
        }

        if (_logo_One_Stage)
        {
            if (_image_Logo_One.color.a <= 0.1f && !_logo_One)
            {
                _image_Logo_One.gameObject.SetActive(false);

                _logo_Two = true;
                _logo_One_Stage = false;
            }
        }
        else
        {
            if (_image_Logo_Two.color.a <= 0.1f && !_logo_Two)
            {
                SceneManager.LoadScene(1);
            }
        }
    }
}
