using UnityEngine;

/// <summary>
/// Interface of the falling-block level, read by Level.
/// </summary>
public class Level_UI : MonoBehaviour
{
    public GameObject Win_Panel;
    public GameObject Loose_Panel;
    public int Add_Score;
    public Animator Animator_FadeOut;
}
