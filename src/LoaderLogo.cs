/*
 * Waits two seconds of scaled time after Start, then loads the scene at build index 1, using a
 * coroutine started by its method name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class LoaderLogo : MonoBehaviour
{
    public LoaderLogo()
    {
    }

    void Start()
    {
        StartCoroutine("LogoWait");
    }

    IEnumerator LogoWait()
    {
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene(1);
    }
}
