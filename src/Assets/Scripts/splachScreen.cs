/*
 * Loads the named scene after waiting timeToWait seconds; a separate button handler opens a fixed
 * web page.
 */
using UnityEngine;
using System.Collections;

public class splachScreen : MonoBehaviour {

    public float timeToWait;
    public string scene;
	void Start () 
    {
        StartCoroutine(splachScreenLogo());
	}
    IEnumerator splachScreenLogo()
    {
        yield return new WaitForSeconds(timeToWait);

        Application.LoadLevel(scene);
    }

    public void redirectionWebPage()
    {
        print("clicked");
        Application.OpenURL("https://www.facebook.com/ExampleGames");
    }
}
