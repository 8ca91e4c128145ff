/*
 * Provides a persistent fade helper through the static Instance; its methods only fire animator
 * triggers, so callers time their own waits around the animation.
 */
using UnityEngine;

public class Fade_Screen : MonoBehaviour {

    public static Fade_Screen Instance;

    [SerializeField]
    Animator _animator;

    private void Awake()
    {
        Instance = this;

        DontDestroyOnLoad(transform.parent.gameObject);
    }

    public void FadeOut_Fade()
    {
        _animator.SetTrigger("FadeOut_Fade");
    }
    
    public void FadeOut_Fade_Save()
    {
        _animator.SetTrigger("FadeOut_Fade_Save");
    }
}
