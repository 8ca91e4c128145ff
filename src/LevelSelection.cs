/*
 * Loads scene index 3 as soon as Level is called, with no fade or delay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class LevelSelection : MonoBehaviour
{

    int level;

    void Start()
    {
       

    }

   

    public void Level()                                //метод загрузки выбранного уровня
    {
        SceneManager.LoadScene(3);                     //отрисовывает 3 cцену
    }
   
}
