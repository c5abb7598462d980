/*
 * Runs a flag quiz: each round shows one country flag and a grid of name buttons, one of which is
 * the correct name. Start saves the two layout pointer positions and builds the first round, the
 * score markers, the saved progress and the badge display. A round is rebuilt by initiateLevel,
 * either directly or through cleanLevel, which empties the "LEVEL" container first. Rebuilding
 * first checks win and loss against current_score and currentQuestion, so it also settles the
 * previous answer. Progress persists in PlayerPrefs under "bestLevel", and that value drives the
 * level menu and the badges. An optional countdown coroutine ends the round as a loss when it runs
 * out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
public class GENERATOR_GAME :MonoBehaviour {

    public GameObject flag_obj;
    public Transform flag_pointer;
    public Transform suggestion_pointer;
    private Vector2 suggestion_pointer_savePosition;
    public Button suggestion_bt;
    public GameObject panel_result_win_obj;
    public GameObject panel_result_lose_obj;
    public Transform condition_question_pointer;
    private Vector2 condition_question_pointer_savePosition;
    public GameObject condition_question_prefab;

    /// <summary>
    /// Marker sprites by index: 0 is unanswered, 1 is correct and 2 is wrong, as used by initScore
    /// and score.
    /// </summary>
    public Sprite[] condition_question_icon;
    [System.Serializable]
    public class Flags_structer {
    public Sprite countryFlag;
    public string[] Fr;
    public string[] Ang;
    }

    [System.Serializable]
    public class Level_structer
    {
        public string name;
        /// <summary>
        /// The number of correct answers that wins the level. win compares it with ==, so the score
        /// must land on it exactly.
        /// </summary>
        public int conditionForSucces;
        public int numberOfQuestions;
        public int numberOfSuggestion;
        public Flags_structer[] flags;
        public bool isDone;
        /// <summary>
        /// The countdown start in seconds, read by the Timer coroutine.
        /// </summary>
        public int Timer;
    }

    public List<Level_structer> levels = new List<Level_structer>();

    /// <summary>
    /// stepX is the horizontal gap between the two buttons in a row; stepY is the vertical drop to
    /// the next row.
    /// </summary>
    public float stepX;
    public float stepY;
    public int current_score;
    public string currentLanguage;

    /// <summary>
    /// Static, so the selected level is shared by every instance and survives between rounds.
    /// </summary>
    public static int currentLevel;
    public string currentFlag;
    public int currentQuestion;
    /// <summary>
    /// Holds the buttons created for the current round. numberOfSuggestion must not exceed its
    /// length of 6.
    /// </summary>
    public GameObject[] flagSuggested = new GameObject[6];
    private int flagSuggested_counter;


    [Header("Display Interface")]
    public Text currentLevel_txt;
    public Text current_score_txt;

    public List<GameObject> condition_question = new List<GameObject>();
    [Header("Score")]
    public GameObject[] levelsMenu;
    public Sprite levelDisabled;
    public Sprite levelEnabled;
    [Header("Badge Player")]
    public GameObject[] BadgePlayer;
    public Sprite[] BadgePlayer_thumber;
    public Text currentBadge_txt;
    public GameObject currentBadge_sprite;

    /// <summary>
    /// Flag indices already asked in this level. A value of 0 marks an empty slot, which
    /// checkQuestion relies on.
    /// </summary>
    public int[] questionProposed;
    public int flag_random;

    [Header("Help card")]
    public int nbr_HelperCard_Used;

    [Header("Timer")]
    public Text timer_txt;
    [Header("Interface")]
    public int interface_Game;
	void Start () 
    {
        interface_Game = 1;
        nbr_HelperCard_Used = 0;
        flagSuggested_counter = 0;
        current_score = 0;
        currentQuestion = 0;
        suggestion_pointer_savePosition =suggestion_pointer.localPosition;
        condition_question_pointer_savePosition = condition_question_pointer.localPosition;
        // This order matters. initiateLevel builds the round, and initScore then resets the score
        // and lays out the markers. The progress key must exist before setlevelsMenu and
        // setBadgePlayer read it.
        initiateLevel();
        initScore();
        initLevelPlayer();
        setlevelsMenu();
        setBadgePlayer();
	}
    void Update()
    {
        returnButtonDevice();
    }
    /// <summary>
    /// Restarts the countdown only after the demo key is 1, so no timer runs during the demo.
    /// StopAllCoroutines runs first so two timers never count at once.
    /// </summary>
    public void startCoroutine_fn()
    {
        if (PlayerPrefs.GetInt("demo") == 1)
        {
        StopAllCoroutines();
        StartCoroutine("Timer");
        }
        }
    public void initiateLevel()
    {
        GameObject obj = GameObject.Find("LEVEL");
        // Destroy takes effect at the end of the frame, so the old children still exist while the
        // new round is built below.
        foreach (Transform child in obj.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        startCoroutine_fn();
        // These checks run before the new flag is chosen, so an answer given last round can end
        // the level here.
        win();
        gameOver(false);
        for (int i = 0; i < flagSuggested.Length; i++)
        {
            flagSuggested[i] = null;
        }
        flagSuggested_counter = 0;
        suggestion_pointer.localPosition = suggestion_pointer_savePosition;
        // Starting at 0 makes checkQuestion match the first empty slot and return true, which
        // forces at least one random draw. The loop repeats until it draws an index not yet asked,
        // and that index is recorded.
        flag_random = 0;
        while (checkQuestion(flag_random))
        {
            flag_random = Random.Range(0, levels[currentLevel].flags.Length);
        }
        GameObject flag_object_clone = Instantiate(flag_obj, new Vector2(0,0), Quaternion.identity) as GameObject;
        flag_object_clone.transform.SetParent(GameObject.Find("LEVEL").transform);
        flag_object_clone.transform.localPosition = new Vector2(flag_pointer.localPosition.x,flag_pointer.localPosition.y);
        flag_object_clone.transform.localScale = new Vector3(6,6, 6);
        // The flag object is named after its correct answer (Fr[0]), and currentFlag keeps that
        // name for comparing answers.
        flag_object_clone.name = levels[currentLevel].flags[flag_random].Fr[0];
        currentFlag = flag_object_clone.name;
        flag_object_clone.GetComponent<Image>().sprite = levels[currentLevel].flags[flag_random].countryFlag;
        createSuggestion_bt(flag_random);
        currentLevel_txt.text = "Level" + (currentLevel + 1).ToString();
        // Displays progress toward the goal, for example "0/5" when conditionForSucces is 5.
        current_score_txt.text = current_score.ToString() + "/" + levels[currentLevel].conditionForSucces ;
        nbr_HelperCard_Used = 0;
    }
    public void gameOver(bool isTimer)
    {
        // A loss happens either when every question has been asked while the score is still below
        // the goal, or when it is forced by the timer.
        if ((currentQuestion == levels[currentLevel].numberOfQuestions && current_score < levels[currentLevel].conditionForSucces)|| isTimer==true)
        {
            GameObject panel_result_object_clone = Instantiate(panel_result_lose_obj, new Vector2(0, 0), Quaternion.identity) as GameObject;
            panel_result_object_clone.transform.SetParent(GameObject.Find("Panel_Game").transform);
            panel_result_object_clone.GetComponent<RectTransform>().anchoredPosition = new Vector2(501, 947);
            panel_result_object_clone.transform.localScale = new Vector3(1, 1, 1);
            panel_result_object_clone.name = "Panel_result";
            if (isTimer)
            {
                // Child 3 of the panel's first child is a text shown only for a timeout.
                panel_result_object_clone.transform.GetChild(0).GetChild(3).GetComponent<Text>().enabled= true;
                timer_txt.text = "00:00";
            }
        }
    }
    public void win()
    {
        // On a win, the timer stops, the counters and markers reset, and the win panel is shown.
        if (current_score == levels[currentLevel].conditionForSucces)
        {
            StopAllCoroutines();
            current_score = 0;
            currentQuestion = 0;
            initScore();
            GameObject panel_result_object_clone = Instantiate(panel_result_win_obj, new Vector2(0, 0), Quaternion.identity) as GameObject;
            panel_result_object_clone.transform.SetParent(GameObject.Find("Panel_Game").transform);
            panel_result_object_clone.GetComponent<RectTransform>().anchoredPosition = new Vector2(501, 947);
            panel_result_object_clone.transform.localScale = new Vector3(1, 1, 1);
            panel_result_object_clone.name = "Panel_result";
            // At levels 2, 5, 8, 11 and 14, a badge appears only when currentLevel equals the
            // stored best level, which means the level is being cleared for the first time.
            // setLevelPlayer raises that value afterwards, so later clears show no badge. Each of
            // these levels uses the next BadgePlayer_thumber entry, 0 through 4.
            if (currentLevel == 2 && currentLevel == PlayerPrefs.GetInt("bestLevel"))
            {
                panel_result_object_clone.transform.GetChild(0).GetChild(4).GetChild(0).GetComponent<Image>().overrideSprite = BadgePlayer_thumber[0];
                panel_result_object_clone.transform.GetChild(0).GetChild(4).gameObject.SetActive(true);
                panel_result_object_clone.transform.GetChild(0).GetChild(4).GetChild(1).GetComponent<Text>().text = BadgePlayer_thumber[0].name;
            }
            if (currentLevel == 5 && currentLevel == PlayerPrefs.GetInt("bestLevel"))
            {
                panel_result_object_clone.transform.GetChild(0).GetChild(4).GetChild(0).GetComponent<Image>().overrideSprite = BadgePlayer_thumber[1];
                panel_result_object_clone.transform.GetChild(0).GetChild(4).gameObject.SetActive(true);
                panel_result_object_clone.transform.GetChild(0).GetChild(4).GetChild(1).GetComponent<Text>().text = BadgePlayer_thumber[1].name;
            }
            if (currentLevel == 8 && currentLevel == PlayerPrefs.GetInt("bestLevel"))
            {
                panel_result_object_clone.transform.GetChild(0).GetChild(4).GetChild(0).GetComponent<Image>().overrideSprite = BadgePlayer_thumber[2];
                panel_result_object_clone.transform.GetChild(0).GetChild(4).gameObject.SetActive(true);
                panel_result_object_clone.transform.GetChild(0).GetChild(4).GetChild(1).GetComponent<Text>().text = BadgePlayer_thumber[2].name;
            }
            if (currentLevel == 11 && currentLevel == PlayerPrefs.GetInt("bestLevel"))
            {
                panel_result_object_clone.transform.GetChild(0).GetChild(4).GetChild(0).GetComponent<Image>().overrideSprite = BadgePlayer_thumber[3];
                panel_result_object_clone.transform.GetChild(0).GetChild(4).gameObject.SetActive(true);
                panel_result_object_clone.transform.GetChild(0).GetChild(4).GetChild(1).GetComponent<Text>().text = BadgePlayer_thumber[3].name;
            }
            if (currentLevel == 14 && currentLevel == PlayerPrefs.GetInt("bestLevel"))
            {
                panel_result_object_clone.transform.GetChild(0).GetChild(4).GetChild(0).GetComponent<Image>().overrideSprite = BadgePlayer_thumber[4];
                panel_result_object_clone.transform.GetChild(0).GetChild(4).gameObject.SetActive(true); 
                panel_result_object_clone.transform.GetChild(0).GetChild(4).GetChild(1).GetComponent<Text>().text = BadgePlayer_thumber[4].name;
            }
            setLevelPlayer();
            setBadgePlayer();
        }
    }
    public void initClearQuestionProposed()
    {
        for (int i = 0; i < questionProposed.Length; i++)
        {
            questionProposed[i] = 0;
        }
    }
    /// <summary>
    /// Scans in order and returns true if flag_random is already recorded. Otherwise it writes
    /// flag_random into the first zero slot and returns false. If the array is full with no match,
    /// it returns false without recording anything.
    /// </summary>
    public bool checkQuestion(int flag_random)
    {
        for (int i = 0; i < questionProposed.Length; i++)
        {
            if (questionProposed[i] == flag_random)
            {
                return true;
            }
            else if (questionProposed[i] == 0)
            {
                questionProposed[i] = flag_random;
                return false;
            }
        }
        return false;
    }
    public void createSuggestion_bt(int flag_random)
    {
        // Lays the buttons out two per row. Example with stepX 300 and a start of (0,0): the first
        // button goes at (0,0) and the pointer moves to (300,0). The second goes at (300,0), and
        // the pointer returns to x 0 at y 0 minus stepY. From level 6 up, the new row starts 250
        // further right.
        int numberOfSuggestion_perline = 2;
        int suggestion_positionInLine = 1;
        while (flagSuggested_counter < levels[currentLevel].numberOfSuggestion)
        {
            // Picks a random name from the same flag's Fr list and skips it if a button already
            // shows that name, so the labels are distinct.
            int name_random = Random.Range(0, levels[currentLevel].flags[flag_random].Fr.Length);

            if (!searchByIndex(flag_random, name_random))
            {

                Button suggestion_bt_clone = Instantiate(suggestion_bt, suggestion_pointer.localPosition, Quaternion.identity) as Button;
                suggestion_bt_clone.transform.SetParent(GameObject.Find("LEVEL").transform);
                suggestion_bt_clone.transform.localPosition = new Vector2(suggestion_pointer.localPosition.x, suggestion_pointer.localPosition.y);
                suggestion_bt_clone.transform.localScale = new Vector3(1, 1, 1);
                suggestion_bt_clone.GetComponentInChildren<Text>().text = levels[currentLevel].flags[flag_random].Fr[name_random];
                suggestion_bt_clone.name = levels[currentLevel].flags[flag_random].Fr[name_random];
                if (suggestion_positionInLine < numberOfSuggestion_perline)
                {
                    suggestion_pointer.localPosition = new Vector2(suggestion_pointer.localPosition.x + stepX, suggestion_pointer.localPosition.y);
                }
                else
                {
                    suggestion_pointer.localPosition = new Vector2(suggestion_pointer_savePosition.x, suggestion_pointer_savePosition.y - stepY);
                    if (currentLevel >= 6)
                    {
                        suggestion_pointer.localPosition = new Vector2(suggestion_pointer_savePosition.x + 250, suggestion_pointer_savePosition.y - stepY);
                    }
                    // The counter is set to 0 and then raised to 1 below, so the next button
                    // counts as the first in its row.
                    suggestion_positionInLine = 0;
                }
                suggestion_positionInLine++;
                flagSuggested[flagSuggested_counter] = suggestion_bt_clone.gameObject;
                flagSuggested_counter++;
            }
        }
        int randomSuggestion = 0;
        // Picks a random filled slot. If no button shows the correct name Fr[0], that slot is
        // relabelled with it, which guarantees the right answer is among the choices.
        while (flagSuggested[randomSuggestion] == null)
        {
            randomSuggestion = Random.Range(0, flagSuggested.Length);
        }
        if (!searchByName(levels[currentLevel].flags[flag_random].Fr[0]))
        {
            flagSuggested[randomSuggestion].name = levels[currentLevel].flags[flag_random].Fr[0];
            flagSuggested[randomSuggestion].transform.GetChild(0).gameObject.GetComponent<Text>().text = levels[currentLevel].flags[flag_random].Fr[0];
            
        }
    }
    /// <summary>
    /// Reports whether any created button already carries the name at Fr[name_index] of the given
    /// flag. Empty slots are skipped.
    /// </summary>
    public bool searchByIndex(int flag_index, int name_index)
    {
        for (int i = 0; i < flagSuggested.Length; i++)
        {
            if (flagSuggested[i] != null)
            {
                if (flagSuggested[i].name == levels[currentLevel].flags[flag_index].Fr[name_index])
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Same search as searchByIndex, but it takes the name directly.
    /// </summary>
    public bool searchByName(string flag)
    {
        for (int i = 0; i < flagSuggested.Length; i++)
        {
            if ((flagSuggested[i] != null))
            {
                if (flagSuggested[i].name == flag)
                {
                    return true;
                }
            }
        }
        return false;
    }
    public void cleanLevel()
    {
        StartCoroutine("cleanLevel_CORROTINE");
    }
    IEnumerator cleanLevel_CORROTINE()
    {
        // Destroys one child per frame. Because Destroy is deferred, childCount only drops after
        // the yield, and a zero-second wait returns on the next frame.
        while (GameObject.Find("LEVEL").transform.childCount != 0)
        {
            GameObject.Destroy(GameObject.Find("LEVEL").transform.GetChild(0).gameObject);
            yield return new WaitForSeconds(0);
        }
        StopCoroutine("cleanLevel_CORROTINE");
        // Builds the next round only once the container is empty.
        initiateLevel();
    }
    public void initScore()
    {
        foreach (GameObject go in condition_question)
        {
            GameObject.Destroy(go);
        }
        current_score = 0;
        currentQuestion = 0;

        // Clears the list after the marker objects have been destroyed, so no destroyed references
        // are left in it.
        condition_question.RemoveRange(0, condition_question.Count);

        for(int i = 0; i < levels.Count;i++)
        {
            // Matches levels by their name field, so the entry for currentLevel 0 must be named
            // "0".
            if (levels[i].name == currentLevel.ToString())
            {
                for (int j = 0; j < levels[i].numberOfQuestions; j++)
                {
                    GameObject condition_object_clone = Instantiate(condition_question_prefab, new Vector2(0, 0), Quaternion.identity) as GameObject;
                    condition_object_clone.name = j.ToString();
                    condition_object_clone.transform.SetParent(GameObject.Find("SCORE").transform);
                    condition_object_clone.transform.localPosition = new Vector2(condition_question_pointer.localPosition.x, condition_question_pointer.localPosition.y);
                    condition_object_clone.transform.localScale = new Vector3(7,7, 7);
                    condition_object_clone.GetComponent<Image>().sprite = condition_question_icon[0];
                    condition_question.Add(condition_object_clone);
                    // Marker spacing is 200 from level 6 up and 90 otherwise. Example with five
                    // markers starting at x 0 below level 6: 0, 90, 180, 270, 360.
                    if (currentLevel >= 6)
                    {
                        condition_question_pointer.localPosition = new Vector2(condition_question_pointer.localPosition.x + 200, condition_question_pointer.localPosition.y);
                    }
                    else
                    {
                        condition_question_pointer.localPosition = new Vector2(condition_question_pointer.localPosition.x + 90, condition_question_pointer.localPosition.y);
                    }
                }
            }
        }
        // Restores the pointer so the next layout starts from the saved spot.
        condition_question_pointer.localPosition = new Vector2(condition_question_pointer_savePosition.x, condition_question_pointer_savePosition.y);
    }
    /// <summary>
    /// Colours the marker at currentQuestion and, on a correct answer, adds a point. A wrong answer
    /// sets the camera shake to 0.5. currentQuestion is not advanced here.
    /// </summary>
    public void score(bool isCorrectAnswer)
    {
        if (isCorrectAnswer)
        {
            condition_question[currentQuestion].GetComponent<Image>().sprite = condition_question_icon[1];
            current_score++;
            soundManager.PlayAudio(soundManager._correctAnswer,false);

        }
        else
        {
            condition_question[currentQuestion].GetComponent<Image>().sprite = condition_question_icon[2];
            Camera.main.GetComponent<shakeCamera>().shake=0.5f;
            soundManager.PlayAudio(soundManager._wrongAnswer, false);
        }
    }
    /// <summary>
    /// The stored value is one past the highest level index cleared. Example: clearing level 2 when
    /// it is 2 raises it to 3, which unlocks the menu button named 3.
    /// </summary>
    public void setLevelPlayer()
    {
        if (currentLevel+1 > PlayerPrefs.GetInt("bestLevel"))
            PlayerPrefs.SetInt("bestLevel", currentLevel+1);
        setlevelsMenu();
    }
    public void setlevelsMenu()
    {
            for (int i = 0; i < levelsMenu.Length; i++)
            {
              // Menu buttons are named by number, and levels is read with the same index i, so
              // levels needs at least as many entries. isDone marks a button as already unlocked,
              // so it is skipped on later calls.
              if (int.Parse(levelsMenu[i].name) <= PlayerPrefs.GetInt("bestLevel")&&!levels[i].isDone){
                levelsMenu[i].transform.GetChild(0).gameObject.SetActive(true);
                levelsMenu[i].GetComponent<Image>().overrideSprite = levelEnabled;
                levelsMenu[i].GetComponent<Button>().interactable = true;  

                  levels[i].isDone = true;
              }else if(!levels[i].isDone){
                  levelsMenu[i].GetComponent<Image>().overrideSprite = levelDisabled;
                  levelsMenu[i].GetComponent<Button>().interactable = false;  
              }
            }
        }
        
    public void initLevelPlayer()
    {
        if (!PlayerPrefs.HasKey("bestLevel"))
        {
            PlayerPrefs.SetInt("bestLevel",0);
        }
    }
    public void setBadgePlayer()
    {
         for (int i = 0; i < BadgePlayer.Length; i++)
        {
            // A badge unlocks when its numeric name is below the stored best level; the rest are
            // greyed. The current-badge text and sprite end up showing the last unlocked badge in
            // array order.
            if (int.Parse(BadgePlayer[i].name) < PlayerPrefs.GetInt("bestLevel"))
            {
                BadgePlayer[i].GetComponent<RawImage>().color = Color.white;
                currentBadge_txt.text = BadgePlayer[i].transform.GetChild(0).name;
                for (int j = 0; j < BadgePlayer_thumber.Length; j++)
                {
                    // Finds the thumbnail whose asset name equals the badge's first child's name.
                    if (currentBadge_txt.text == BadgePlayer_thumber[j].name)
                    {
                        currentBadge_sprite.GetComponent<Image>().overrideSprite = BadgePlayer_thumber[j];
                    }
                }
            }
            else
            {
                 BadgePlayer[i].GetComponent<RawImage>().color = Color.gray;
            }
        }
    }
    public void returnButtonDevice()
    {
        // Prints the interface value on every frame.
        print("interfffff" + interface_Game);
    // Escape on interface 3 stops the timer and shows the "Quite" panel. Escape on any other
    // interface above 1 calls back on the button manager. On interface 1, Escape does nothing.
    if(Input.GetKeyUp(KeyCode.Escape)&&interface_Game==3)
    {
        StopAllCoroutines();

        GameObject.Find("Quite").GetComponent<CanvasGroup>().alpha = 1f;
    GameObject.Find("Quite").GetComponent<CanvasGroup>().interactable = true;
    GameObject.Find("Quite").GetComponent<CanvasGroup>().blocksRaycasts = true;

    }
    else if(Input.GetKeyUp(KeyCode.Escape)&&interface_Game>1){
        GameObject.Find("buttonManager").GetComponent<button_events>().back();
    }
    }
    /// <summary>
    /// Same as the Escape handling for interface 3, for an on-screen button.
    /// </summary>
    public void returnButtonInGame()
    {
        StopAllCoroutines();

        GameObject.Find("Quite").GetComponent<CanvasGroup>().alpha = 1f;
        GameObject.Find("Quite").GetComponent<CanvasGroup>().interactable = true;
        GameObject.Find("Quite").GetComponent<CanvasGroup>().blocksRaycasts = true;
    }
    IEnumerator Timer()
    {
        int timer_count = levels[currentLevel].Timer;
        // Counts down from the level's Timer value, updating the text once per second. Example
        // with 30: it shows 00:30 after 1 s and 00:00 after 31 s, then the count reaches -1, the
        // loop ends and the round is lost.
        while (timer_count >= 0)
        {
            yield return new WaitForSeconds(1);

            timer_txt.text = "00:" + timer_count.ToString("00");
            timer_count--;
        }
        gameOver(true);
    }

}
