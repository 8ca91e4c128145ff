using UnityEngine;

/// <summary>
/// Asset shared by the menu, the audio and the levels: the current profile's progress and the clips.
/// </summary>
public class Level_Machine : ScriptableObject
{
    public int Level;
    public int Destroy_block;
    public int Background_count;
    public int Music_Count;

    public Sprite[] Background;

    public AudioClip[] FX_Clip_Menu;
    public AudioClip[] FX_Clip_Level;
    public AudioClip[] Music_Clip_Menu;
    public AudioClip[] Music_Clip_Level;
    public AudioClip[] Music_Clip_Complete;
}
