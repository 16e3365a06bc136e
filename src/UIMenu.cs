/*
 * Returns to scene index 0 through both the legacy and SceneManager loaders.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIMenu : MonoBehaviour {


    public void BackToMenu()
    {
        Debug.Log("lol");
        Application.LoadLevel(0);

        SceneManager.LoadScene(0);
        
    }

}
