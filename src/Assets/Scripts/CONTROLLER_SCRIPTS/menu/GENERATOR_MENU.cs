/*
 * Builds the level-select buttons at Start in a grid of two per row. It moves level_pointer as a
 * cursor, parents each button to Canvas, and hands the array to GENERATOR_GAME.levelsMenu. The
 * pointer is left at the position after the last button.
 */
using UnityEngine;
using UnityEngine.UI;

public class GENERATOR_MENU : MonoBehaviour {

	public int nomber_level;
	public Button level_bt;
	public Transform level_pointer;
	private Vector2 level_pointer_savePosition;
	

	void Start () 
	{
		// The starting x is saved so each new row returns to it.
		level_pointer_savePosition = level_pointer.localPosition;
		createMenu ();
	}

	void Update () {
	
	}
	
	public void createMenu()
	{
		float level_spacebetween = 68;
		float level_lineSpacebeetween = 70;
		int level_perlines = 2;

		int level_comptertopposition = 1;
		GameObject[] levelsMenu = new GameObject[nomber_level];
		
		for (int i = 0; i< nomber_level; i++)
		{

			Button level_button = Instantiate (level_bt, level_pointer.localPosition, Quaternion.identity) as Button;
			level_button.transform.SetParent (GameObject.Find ("Canvas").transform);
			level_button.transform.localPosition = new Vector2 (level_pointer.localPosition.x,level_pointer.localPosition.y);
			// The zero-based name is what button_events.InitGame parses as the level number.
			level_button.name = i.ToString ();
			levelsMenu[i] = level_button.gameObject;
			
			level_button.GetComponentInChildren<Text>().text =  (i + 1).ToString ();
			// The counter starts at 1, so button 0 shifts the cursor 68 to the right. At button 1
			// the counter is 2, so x returns to the saved value, y drops 70 and the counter resets
			// to 0, then is incremented to 1. Buttons 0 and 1 fill row one, 2 and 3 row two.
			if(level_comptertopposition < level_perlines)
			{
				level_pointer.localPosition = new Vector2 (level_pointer.localPosition.x + level_spacebetween, level_pointer.localPosition.y );
			}else{
				level_pointer.localPosition = new Vector2 (level_pointer_savePosition.x,level_pointer.localPosition.y - level_lineSpacebeetween );
				level_comptertopposition = 0;
			}
			level_comptertopposition++;
			
			
		}
		GameObject.Find ("GENERATOR_GAME").GetComponent<GENERATOR_GAME>().levelsMenu = levelsMenu;
	}

}
