/*
 * Initializes Unity Ads in Awake with the configured game id and test flag, and shows an ad zone
 * on request. When an ad finishes, the player is rewarded: one suggested answer on the
 * GENERATOR_GAME object is grayed out and disabled. When no ad is ready, a text object named
 * "wrong" is shown for ten seconds instead. The finished path and the not-ready path both set
 * PlayerPrefs "demo" to 1. The scene must contain objects named GENERATOR_GAME and wrong.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class AdManager : MonoBehaviour {

	[SerializeField]
	public string gameID;
	public bool isTestMode;

	void Awake()
	{
		Advertisement.Initialize (gameID, isTestMode);
	}

	// Show the desired ad zone 
	public void ShowAd(string zone = "")
	{
		// Initializes again here in case the call from Awake has not completed.
		if (!Advertisement.isInitialized) {
			Advertisement.Initialize (gameID, isTestMode);
		}
		// An empty zone becomes null, which isReady and Show treat as the default zone.
		if (string.Equals (zone, string.Empty)) {
			zone = null;
		}
		ShowOptions options = new ShowOptions ();
		options.resultCallback = this.AdCallbackhandler;
		if (Advertisement.isReady (zone)) {
			Advertisement.Show (zone, options);
		}
		else 
		{
			// The coroutine is started by name, so this string must match the errorMsg method
			// name.
			StartCoroutine ("errorMsg");
			print ("no connection");
		}

	}
	IEnumerator errorMsg()
	{
		PlayerPrefs.SetInt("demo",1);
		GameObject.Find ("wrong").GetComponent<Text>().enabled = true;
		yield return new WaitForSeconds(10);
		GameObject.Find ("wrong").GetComponent<Text>().enabled = false;

	}
	void AdCallbackhandler(ShowResult result)
	{

		switch (result) 
		{
		case ShowResult.Finished:
			Debug.Log ("ad finished. Rewarding player ...");

				// Picks a random slot among the suggested answer buttons.
				int i = Random.Range(0, GameObject.Find("GENERATOR_GAME").GetComponent<GENERATOR_GAME>().flagSuggested.Length);
				if(GameObject.Find("GENERATOR_GAME").GetComponent<GENERATOR_GAME>().nbr_HelperCard_Used < 3)
				{
					print (i);
					// While fewer than three helpers are used, this re-rolls until the slot is
					// non-null, is not the correct answer (its label differs from currentFlag) and
					// is not already gray. From three helpers on, the first roll is used as is.
					while(GameObject.Find("GENERATOR_GAME").GetComponent<GENERATOR_GAME>().flagSuggested[i] == null || GameObject.Find("GENERATOR_GAME").GetComponent<GENERATOR_GAME>().currentFlag == GameObject.Find("GENERATOR_GAME").GetComponent<GENERATOR_GAME>().flagSuggested[i].transform.GetChild(0).gameObject.GetComponent<Text>().text || GameObject.Find("GENERATOR_GAME").GetComponent<GENERATOR_GAME>().flagSuggested[i].GetComponent<Image>().color == Color.gray)
					{
						i = Random.Range(0, GameObject.Find("GENERATOR_GAME").GetComponent<GENERATOR_GAME>().flagSuggested.Length);
					}
				}

				// Gray is the marker the loop above checks, so a removed answer is never picked
				// twice.
				GameObject.Find("GENERATOR_GAME").GetComponent<GENERATOR_GAME>().flagSuggested[i].GetComponent<Button>().interactable = false;
				GameObject.Find("GENERATOR_GAME").GetComponent<GENERATOR_GAME>().flagSuggested[i].GetComponent<Image>().color = Color.gray;
				GameObject.Find("GENERATOR_GAME").GetComponent<GENERATOR_GAME>().nbr_HelperCard_Used++;

			PlayerPrefs.SetInt("demo",1);
			break;
		case ShowResult.Skipped:
			Debug.Log ("ad skipped. Son, I am dissapointed in you");

			break;
		case ShowResult.Failed:
			Debug.Log ("I swear this has never happened to me before");
			break;
		}
	}
	
	IEnumerator WaitForAd()
	{
		// Saves the time scale and pauses the game. It waits one frame so isShowing can turn true,
		// then waits while the ad shows and restores the saved scale.
		float currentTimeScale = Time.timeScale;
		Time.timeScale = 0f;
		
		yield return null;
		
		while (Advertisement.isShowing)
			yield return null;
		
		Time.timeScale = currentTimeScale;
	}
}
