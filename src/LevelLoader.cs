/*
 * Plays the crossFade animator's "Start" trigger, then loads the named scene after 1 real second.
 * The realtime wait lets a paused game proceed, and the timeScale reset keeps the new scene from
 * starting frozen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelLoader : MonoBehaviour
{   

    public GameObject crossFade;
    
    public void PlayGame ()
    {
        StartCoroutine(LoadSceneTransition("sss"));
    }

    public void LoadLevel (string scene)
    {
        StartCoroutine(LoadSceneTransition(scene));
    }

    IEnumerator LoadSceneTransition(string scene)
    {
        Debug.Log("Start Corout");
        crossFade.GetComponent<Animator>().SetTrigger("Start");

        yield return new WaitForSecondsRealtime(1);

        Time.timeScale = 1;
        SceneManager.LoadScene(scene);
    }

    void Update()
    {

    }
}
