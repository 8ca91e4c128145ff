/*
 * Loads level progress from Unity's PlayerPrefs, not the Save_Load file, into public fields on an
 * object that persists across scenes. The static instance gives other code access to it. Each
 * field keeps its Inspector value unless its key exists.
 */
using UnityEngine;

public class SaveData : MonoBehaviour
{
   /// <summary>
   /// Assigned in Awake. If several SaveData objects wake, this refers to the last one whose Awake
   /// ran.
   /// </summary>
   public static SaveData instance;
    
   [SerializeField] public int level;
   [SerializeField] public int countOpenLevel;

   [Header ("Levels")]
   [SerializeField] public int countLevelsOne;
   [SerializeField] public int countLevelsTwo;
   [SerializeField] public int countLevelsThree;
   [SerializeField] public int countLevelsFour;
   [SerializeField] public int countLevelsFive;
   [SerializeField] public int countLevelsSix;
   [SerializeField] public int countLevelsSeven;
   [SerializeField] public int countLevelsEight;
   
   
   

   /// <summary>
   /// Read with GetInt without a HasKey check, so a missing "wins" key sets this to 0 instead of
   /// keeping the Inspector value.
   /// </summary>
   [SerializeField] private int number;
   
   private void Awake()
   {
      // Keeps the loaded values alive across scene loads. This class only reads PlayerPrefs and
      // never writes to them.
      DontDestroyOnLoad(gameObject);
      number = PlayerPrefs.GetInt("wins");
      
      instance = this;
      
      if(PlayerPrefs.HasKey("level"))
         level = PlayerPrefs.GetInt("level");
      
      if(PlayerPrefs.HasKey("openlevel"))
         countOpenLevel = PlayerPrefs.GetInt("openlevel");

      if(PlayerPrefs.HasKey("openlevelone"))
         countLevelsOne = PlayerPrefs.GetInt("openlevelone");
      
      if(PlayerPrefs.HasKey("openleveltwo"))
         countLevelsTwo = PlayerPrefs.GetInt("openleveltwo");
      
      if(PlayerPrefs.HasKey("openlevelthree"))
         countLevelsThree = PlayerPrefs.GetInt("openlevelthree");
      
      if(PlayerPrefs.HasKey("openlevelfour"))
         countLevelsFour = PlayerPrefs.GetInt("openlevelfour");
      if(PlayerPrefs.HasKey("openlevelfive"))
         countLevelsFive = PlayerPrefs.GetInt("openlevelfive");
      if(PlayerPrefs.HasKey("openlevelsix"))
         countLevelsSix = PlayerPrefs.GetInt("openlevelsix");
      
      if(PlayerPrefs.HasKey("openlevelseven"))
         countLevelsSeven = PlayerPrefs.GetInt("openlevelseven");
      
      if(PlayerPrefs.HasKey("openleveleight"))
         countLevelsEight = PlayerPrefs.GetInt("openleveleight");
     
     
     
   }
}
