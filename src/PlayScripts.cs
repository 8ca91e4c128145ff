/*
 * Enables the assigned GameManagers component when this object wakes.
 */
using UnityEngine;

public class PlayScripts : MonoBehaviour
{
    [SerializeField]
    GameManagers gameManager;

    void Awake ()
    {
        gameManager.enabled = true;
    }
	
	
}
