using UnityEngine;
using UnityEngine.UI;

public class trySuggestion : MonoBehaviour {

	// The goal of this script is to attach to each button and fire the method to make the choice
	public trySuggestion ()
	{}


	// this method will open the next questioin if yes
	// or the result panel 
	// this method is called imediatly after validating the answer
	public void trySug()
	{
		// A right answer is found by matching the button's child text to currentFlag. Both
		// branches clean the level, score it and advance the question, and only the score argument
		// differs.
		if(gameObject.GetComponentInChildren<Text>().text == GameObject.Find("GENERATOR_GAME").GetComponent<GENERATOR_GAME>().currentFlag)
		{
			GameObject.Find("GENERATOR_GAME").GetComponent<GENERATOR_GAME>().cleanLevel();
			GameObject.Find("GENERATOR_GAME").GetComponent<GENERATOR_GAME>().score(true);
			GameObject.Find("GENERATOR_GAME").GetComponent<GENERATOR_GAME>().currentQuestion+=1;
		}
		else{
			GameObject.Find("GENERATOR_GAME").GetComponent<GENERATOR_GAME>().cleanLevel();
			GameObject.Find("GENERATOR_GAME").GetComponent<GENERATOR_GAME>().score(false);
			GameObject.Find("GENERATOR_GAME").GetComponent<GENERATOR_GAME>().currentQuestion+=1;
		}

		// PlayerPrefs.GetInt returns 0 when the key is unset, so the demo overlay is hidden after
		// the first answer until the demo flag is set to 1.
		if(PlayerPrefs.GetInt("demo") == 0)
		{
			GameObject.Find("demoDeleteItemSuggesed").GetComponent<CanvasGroup>().alpha = 0;
			GameObject.Find("demoDeleteItemSuggesed").GetComponent<CanvasGroup>().interactable = false;
			GameObject.Find("demoDeleteItemSuggesed").GetComponent<CanvasGroup>().blocksRaycasts = false;
		}
	}
}
