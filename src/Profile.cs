/*
 * Holds per-slot profile values that Main_Menu loads, saves and resets.
 */
using UnityEngine;
using UnityEngine.UI;

public class Profile : MonoBehaviour {

    public Text Name_Profile;
    public int Level = 1;
    public int Destroy_Block = 20;
    public int BG;
    public int Music = 1;
    public int Id;
}
