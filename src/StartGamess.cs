/*
 * Fires the "one" animator trigger at scene start; Starts fires "two", then loads scene 2.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartGamess : MonoBehaviour
{
    public static StartGamess instance;

    [SerializeField] private Animator start;

    private void Start()
    {
        instance = this; 
        StartCoroutine(StartGame());
    }
    
    IEnumerator StartGame()
    { 
       start.SetTrigger("one");
       yield break;
    }

    /// <summary>
    /// Must be run through StartCoroutine; calling it alone only creates the iterator.
    /// </summary>
    public IEnumerator Starts()
    {
        start.SetTrigger("two");
        yield return new WaitForSeconds(1.5f);
        SceneManager.LoadScene(2);
    }
}
