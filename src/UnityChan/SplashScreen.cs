/*
 * Switches scenes in build order: NextLevel loads the build index after the active scene's, so
 * scene 2 leads to scene 3.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityChan
{
    /*
     * SplashScreeen.cs
     * This script exectues switching to next level.
     */

    [ExecuteInEditMode]
    public class SplashScreen : MonoBehaviour
    {
        private void NextLevel()
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex + 1);
        }
    }
}
