/*
 * Shows four demo overlays on start until the player has finished the demo. A stored integer under
 * the key "demo" holds that state, and it is created as 0 on first launch. While it stays 0, each
 * overlay's CanvasGroup is made visible, interactable and able to block raycasts.
 */
using UnityEngine;

public class GENERATOR_DEMO : MonoBehaviour {

//DEMO
    public GameObject demoBadgeList;
    public GameObject demoHelperCard;
    public GameObject demoDeleteItemSuggesed;
    public GameObject demoTimer;
	void Start () 
    {
        // The key is created only once, so a value set elsewhere (for example 1) survives later
        // launches and the overlays stay hidden.
        if (!PlayerPrefs.HasKey("demo"))
        {
            PlayerPrefs.SetInt("demo", 0);
        }
        if (PlayerPrefs.GetInt("demo") == 0)
        {
            demoBadgeList.GetComponent<CanvasGroup>().alpha = 1f;
            demoBadgeList.GetComponent<CanvasGroup>().interactable = true;
            demoBadgeList.GetComponent<CanvasGroup>().blocksRaycasts = true;

            demoHelperCard.GetComponent<CanvasGroup>().alpha = 1f;
            demoHelperCard.GetComponent<CanvasGroup>().interactable = true;
            demoHelperCard.GetComponent<CanvasGroup>().blocksRaycasts = true;

            demoDeleteItemSuggesed.GetComponent<CanvasGroup>().alpha = 1f;
            demoDeleteItemSuggesed.GetComponent<CanvasGroup>().interactable = true;
            demoDeleteItemSuggesed.GetComponent<CanvasGroup>().blocksRaycasts = true;

            demoTimer.GetComponent<CanvasGroup>().alpha = 1f;
            demoTimer.GetComponent<CanvasGroup>().interactable = true;
            demoTimer.GetComponent<CanvasGroup>().blocksRaycasts = true;
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
