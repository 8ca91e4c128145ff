using UnityEngine;

/// <summary>
/// The falling-block field that Level builds under itself.
/// </summary>
public class Level_Field : MonoBehaviour
{
    public float fallSpeed;
    public int colorCount;
}
