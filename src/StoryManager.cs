/*
 * Plays a run of dialogue lines when the player enters the trigger, then finishes the level's
 * story step. SetStory shows Dialogues[StoryLine] through writeText, which types it and unlocks
 * NextButton; DialogueOkButton then advances StoryLine and calls SetStory again. Past the last
 * line, SetStory sets GM.StoryDone, runs level-specific actions, clears the dialogue state and
 * restores control.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoryManager : MonoBehaviour
{
    public MyGameManager GM;
    public UIManager UIM;
    public string[] Dialogues;
    public Text DialogueText;
    int StoryLine=0;
    public GameObject DialoguePanel;
    public GameObject NextButton;
    public GameObject SToryObject;
    public HintManager HM;

    // The player reaching the story point (the level's SPoint, which carries this) starts the
    // story at its first line, without control until it ends.
    void OnTriggerEnter(Collider col)
    {
        // The StoryDone check keeps the story from starting again when the player re-enters the
        // trigger after it has ended.
        if (col.tag == "MyPlayer" && !GM.StoryDone)
        {
            GM.HERO[1].GetComponent<TPSA_PlayerController>().CanControll = false;
            GM.TPSCam.GetComponent<TPSA_PlayerCamera>().CanControll = false;
            StartCoroutine(SetStory());
        }
    }

    public void DialogueOkButton()
    {
        print("Ok Button Pressed!");
        StoryLine++;
        StartCoroutine(SetStory());
        // SetStory waits 0.1 s before typing, so the button is disabled here before the next line
        // starts and stays locked until writeText reaches that line's last character.
        NextButton.transform.GetComponentInChildren<Button>().interactable = false;
    }

    public void DestroyHint()
    {
        // Levels is zero-based while CurrentLevel starts at 1, so level 1 uses Levels[0]; a
        // "Hints" child nested under the level's "Hints" object also has DestroyItem(true) called
        // on its minimap item.
        if (GM.Levels[GM.CurrentLevel - 1].transform.FindChild("Hints"))
        {
            GM.Levels[GM.CurrentLevel - 1].transform.FindChild("Hints").gameObject.SetActive(false);
            if (GM.Levels[GM.CurrentLevel - 1].transform.FindChild("Hints").gameObject.transform.FindChild("Hints") && GM.Levels[GM.CurrentLevel - 1].transform.FindChild("Hints").gameObject.transform.FindChild("Hints").gameObject.GetComponent<bl_MiniMapItem>())
            {
                GM.Levels[GM.CurrentLevel - 1].transform.FindChild("Hints").gameObject.transform.FindChild("Hints").gameObject.GetComponent<bl_MiniMapItem>().DestroyItem(true);
                print("Destroyed minimap item civillian");
            }
        }
    }

    public IEnumerator SetStory()
    {
        yield return new WaitForSeconds(0.1f);
        if (StoryLine < Dialogues.Length)
        {
            UIM.TurnOnOffCanvas(false);
            DialoguePanel.SetActive(true);
            print("Text" + Dialogues[StoryLine]);
            StartCoroutine(writeText(DialogueText, Dialogues[StoryLine], 0.01f));
        }
        else
        {
            GM.StoryDone = true;
            if(GM.CurrentLevel==1)
            {
                GM.HERO[1].GetComponent<TPSA_WeaponController>().SelectWeaponByIndex(1);
                GM.EnemyGenerator.GetComponent<Generate_Prisoner>().enabled = true;
                DestroyHint();
            }
            if (GM.CurrentLevel == 2)
            {
                DestroyHint();
            }
            // The check reads the saved TotalMoney, but the new saved value is computed from the
            // static MyGameManager.TotalMoney minus 300, and timeScale 0 freezes scaled time while
            // the hint shows.
            if(GM.CurrentLevel == 5 && PlayerPrefs.GetInt("TotalMoney")>=300)
            {
                GM.WeaponChange.SetActive(true);
                PlayerPrefs.SetInt("TotalMoney", MyGameManager.TotalMoney - 300);
                print(PlayerPrefs.GetInt("TotalMoney"));
                HM.HintPanel.SetActive(true);
                HM.HintPanelText.text = "Drive to Bank!";
                Time.timeScale = 0;
            }

            Dialogues = null;
            StoryLine = 0;
            print("No Dialogue Found!");
            DialoguePanel.SetActive(false);
            UIM.TurnOnOffCanvas(true);
            UIM.ResumeBtnPressed();
            Destroy(SToryObject);
            GM.EnemyGenerator.GetComponent<Generate_Prisoner>().enabled = true;
            GM.HERO[1].GetComponent<TPSA_PlayerController>().CanControll = true;
            GM.TPSCam.GetComponent<TPSA_PlayerCamera>().CanControll = true;
        }
    }

    IEnumerator writeText(Text obj, string text, float speed)
    {
        string gradualText = string.Empty;
        obj.text = "_";
        for (int i = 0; i < text.Length; i++)
        {
            gradualText += text[i];
            obj.text = gradualText;
            yield return new WaitForSeconds(speed);
            // The button is enabled only after the wait that follows the last character: for "Go"
            // it shows "G", waits 0.01 s, shows "Go", waits, then enables it; on an empty line the
            // loop never runs and the button is not enabled.
            if (i == text.Length-1)
            {
                NextButton.transform.GetComponentInChildren<Button>().interactable = true;
            }
        }
        obj.text = text;
    }
}
