/*
 * Replaces the current scene with the scene named main.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loader : MonoBehaviour
{
    public void LoadGame()
    {
        SceneManager.LoadScene("main", LoadSceneMode.Single);
    }
}
