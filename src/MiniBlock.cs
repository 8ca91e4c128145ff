/*
 * Holds a block's id, its destroy particle effect and a move flag that is on by default.
 */
using UnityEngine;

public class MiniBlock : MonoBehaviour
{
    public int blockId;
    public ParticleSystem Effect_Destroy;
    public bool moveEnable = true;
}
