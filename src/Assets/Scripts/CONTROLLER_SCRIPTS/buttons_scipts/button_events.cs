/*
 * Holds the UI button handlers. Panels open and close by setting a CanvasGroup's alpha,
 * interactable and blocksRaycasts together. Handlers move between screens by setting
 * GENERATOR_PANELS.lerp_Distance relative to the container's current x, and keep interface_Game in
 * step with that move. Others start levels, toggle sound icons and reset saved progress. The
 * GENERATOR_GAME reference is cached in Start, so handlers using it need Start to have run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class button_events : MonoBehaviour
{
	private GENERATOR_GAME GENERATOR_GAME_OBJ;
	public Sprite beginner_badge;
	public GameObject[] sound_SFX_Obj;
	public Sprite sound_SFX_Disabled;
	public Sprite sound_SFX_Enabled;
	public GameObject[] sound_MAIN_Obj;
	public Sprite sound_MAIN_Disabled;
	public Sprite sound_MAIN_Enabled;
	
	void Start()
	{
		GENERATOR_GAME_OBJ = GameObject.Find("GENERATOR_GAME").GetComponent<GENERATOR_GAME>();
	}
	
	public void language()
	{
		GameObject.Find("Panel_language").GetComponent<CanvasGroup>().alpha = 1;
		GameObject.Find("Panel_language").GetComponent<CanvasGroup>().interactable = true;
		GameObject.Find("Panel_language").GetComponent<CanvasGroup>().blocksRaycasts = true;
	}
	
	public void badge()
	{
		GameObject.Find("Panel_badge").GetComponent<CanvasGroup>().alpha = 1;
		GameObject.Find("Panel_badge").GetComponent<CanvasGroup>().interactable = true;
		GameObject.Find("Panel_badge").GetComponent<CanvasGroup>().blocksRaycasts = true;
	}
	
	public void closePopUp()
	{
		// Hides this button's parent, so the button must be a direct child of the popup panel it
		// closes.
		gameObject.transform.parent.gameObject.GetComponent<CanvasGroup>().alpha = 0;
		gameObject.transform.parent.gameObject.GetComponent<CanvasGroup>().interactable = false;
		gameObject.transform.parent.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
	}
	
	public void continuePlaying()
	{
		Destroy(GameObject.Find("Panel_result"));
	}
	
	public void levels()
	{
		// The move target is the container's current x plus next_distance, and interface_Game
		// counts the step forward.
		GENERATOR_PANELS.lerp_Distance = GENERATOR_PANELS.panel_Container.GetComponent<RectTransform>().localPosition.x + GENERATOR_PANELS.next_distance; 
		GENERATOR_GAME_OBJ.interface_Game++;
	}
	
	public void next()
	{
		GENERATOR_PANELS.lerp_Distance = GENERATOR_PANELS.panel_Container.GetComponent<RectTransform>().localPosition.x + GENERATOR_PANELS.next_distance; 
		GENERATOR_GAME_OBJ.interface_Game++;
		InitGame();
	}

	/// <summary>
	/// Level buttons are named by zero-based index in GENERATOR_MENU, so a button named "3" selects
	/// level 3. A "continuer" button advances by one. The game is then cleared, scored and
	/// initiated before its coroutine starts, and the result panel is destroyed last.
	/// </summary>
	public void InitGame()
	{
		if(gameObject.tag == "level")
		{
			GENERATOR_GAME.currentLevel = int.Parse(gameObject.name);
		}

		if(gameObject.tag == "continuer")
		{
			GENERATOR_GAME.currentLevel ++;
		}
		GENERATOR_GAME_OBJ.initClearQuestionProposed();
		GENERATOR_GAME_OBJ.initScore();
		GENERATOR_GAME_OBJ.initiateLevel();
		GENERATOR_GAME_OBJ.startCoroutine_fn();
		continuePlaying();
	}
	
	public void back()
	{
		if(GameObject.Find("Panel_result"))
		{
			Destroy(GameObject.Find("Panel_result"));
		}
		GENERATOR_PANELS.lerp_Distance = GENERATOR_PANELS.panel_Container.GetComponent<RectTransform>().localPosition.x + GENERATOR_PANELS.back_distance;
		// A value of -1 marks that no level is selected after returning.
		GENERATOR_GAME.currentLevel = -1;
		GENERATOR_GAME_OBJ.interface_Game--;
	}

	public void stopSound_SFX() // menu interface sounds included
	{
		soundManager.StopSound_SFX();
		// Flips each icon by comparing sprites. Any icon not showing the enabled sprite, including
		// one with no override, becomes enabled.
		for(int i = 0; i < sound_SFX_Obj.Length;i++)
		{
			if(sound_SFX_Obj[i].GetComponent<Image>().overrideSprite == sound_SFX_Enabled)
			{
				sound_SFX_Obj[i].GetComponent<Image>().overrideSprite = sound_SFX_Disabled;	
			}else
			{
				sound_SFX_Obj[i].GetComponent<Image>().overrideSprite = sound_SFX_Enabled;
			}
		}
	}
	
	public void stopSound_MAIN() // menu interface sounds included
	{
		soundManager.StopSound_MAIN();
		for(int i = 0; i < sound_MAIN_Obj.Length;i++)
		{
			if(sound_MAIN_Obj[i].GetComponent<Image>().overrideSprite == sound_MAIN_Enabled)
			{
				sound_MAIN_Obj[i].GetComponent<Image>().overrideSprite = sound_MAIN_Disabled;	
			}else
			{
				sound_MAIN_Obj[i].GetComponent<Image>().overrideSprite = sound_MAIN_Enabled;
			}
		}
	}

	public void redirectionWebPage(string URL)
	{
		Application.OpenURL(URL);
	}

	public void displayResetData()
	{
		// The confirmation panel must be this object's first child.
		GameObject resetData = gameObject.transform.GetChild(0).gameObject;
		resetData.GetComponent<CanvasGroup>().alpha = 1;
		resetData.GetComponent<CanvasGroup>().interactable = true;
		resetData.GetComponent<CanvasGroup>().blocksRaycasts = true;
	}

	public void resetData()
	{
		PlayerPrefs.DeleteAll();
		// Starts at 1 so the first level stays unlocked. The levels array must be at least as long
		// as levelsMenu.
		for(int i = 1; i< GENERATOR_GAME_OBJ.levelsMenu.Length;i++)
		{
			GENERATOR_GAME_OBJ.levelsMenu[i].GetComponent<Image>().overrideSprite = GENERATOR_GAME_OBJ.levelDisabled;
			GENERATOR_GAME_OBJ.levelsMenu[i].GetComponent<Button>().interactable = false;
			GENERATOR_GAME_OBJ.levelsMenu[i].transform.GetChild(0).gameObject.SetActive(false);
			GENERATOR_GAME_OBJ.levels[i].isDone = false;
		}
		GameObject panel_badge = GameObject.Find("Panel_badge");
		// Skips child 0, the last child and any child named title. For example, with 6 children,
		// indices 1 to 4 are grayed.
		for(int i = 1; i < panel_badge.transform.childCount - 1;i++)
		{
			if(panel_badge.transform.GetChild(i).name != "title")
			{
				panel_badge.transform.GetChild(i).GetComponent<RawImage>().color = Color.gray;
			}

		}
		GameObject.Find("title_badge").GetComponent<Text>().text = "pas de badge";
		GameObject.Find("icon_badge").GetComponent<Image>().overrideSprite = beginner_badge;
		closePopUp();
	}

	/// <summary>
	/// The demo panel is found by the object name passed in from the button.
	/// </summary>
	public void closeDemo(string demo)
	{
		GameObject.Find(demo).GetComponent<CanvasGroup>().alpha = 0;
		GameObject.Find(demo).GetComponent<CanvasGroup>().interactable = false;
		GameObject.Find(demo).GetComponent<CanvasGroup>().blocksRaycasts = false;
	}
}
