/*
 * Scene loading helpers: one loads any scene by name and the other loads the scene named
 * TitleScreen, each replacing the loaded scenes.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class LevelLoader : MonoBehaviour
{

    public void LoadSpecificSceneByName(string levelToLoad)
    {//Our function of loading a scene

        SceneManager.LoadScene(levelToLoad);
    }

    public void LoadMainMenu()
    {
        SceneManager.LoadScene("TitleScreen");
    }
}
