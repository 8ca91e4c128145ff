/*
 * Enables the assigned LevelManagers component as soon as this object wakes.
 */
using UnityEngine;




public class LevelSave : MonoBehaviour
{
    /// <summary>
    /// Must be assigned in the Inspector before Awake runs.
    /// </summary>
    [SerializeField] private LevelManagers levelManagers;
    private void Awake()
    {
        levelManagers.enabled = true;
    }
}
