/*
 * Drives a stage-select map. It places a marker object on the current save slot's saved stage,
 * tweens it between stage objects with iTween in response to arrows, the axis or outside calls,
 * and then opens a stage info panel or loads the chosen scene. All progress is kept in PlayerPrefs
 * under keys suffixed with the slot number. A chosen stage is written as LoadStage, which ShowInfo
 * and the confirm button later read back.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class NextStages
{
    public int[] stages;
}

[Serializable]
public class map : MonoBehaviour
{
    public Swipe swipe;
    public GameObject bat;
    public MenuBat batScript;
    /// <summary>
    /// Stage objects in map order. The array index is the stage number used throughout, and each
    /// object must have a child named BtnStage.
    /// </summary>
    public GameObject[] stages;
    public NextStages[] nextStages;
    public int higherStage = 7;
    public int currentStage;
    /// <summary>
    /// Latch for the horizontal axis. After one step it stays false until the axis returns inside
    /// ±0.05, so holding the stick moves only one stage.
    /// </summary>
    public bool canMove = true;
    /// <summary>
    /// While true, Update pans the map's parent to keep the bat in view. JustMoveBatTo sets it, and
    /// its tween clears it on completion.
    /// </summary>
    public bool followBat;

    public virtual void OnLevelWasLoaded()
    {
        var goTo = PlayerPrefs.GetInt("GoToStage" + PlayerPrefs.GetInt("currentSlot"));

        // A GoToStage of 0 means no pending move, so stage 0 cannot be requested this way.
        // ShowInfo resets the key to 0 once the move finishes.
        if (goTo != 0)
            MoveBatTo(goTo);
    }

    public virtual void Start()
    {
        Time.timeScale = 1f;

        // The info panel is treated as closed on entry. Update's confirm and back buttons branch
        // on this flag.
        PlayerPrefs.SetInt("InfoOpenned", 0);
        PlayerPrefs.Save();

        for (var i = 0; i < stages.Length; i++)
        {
            var control = (BtnStage) stages[i].transform.Find("BtnStage").GetComponent("BtnStage");
            control.mapScript = this;
        }

        // The saved stage index is used directly, so it must be below stages.Length.
        var x = stages[PlayerPrefs.GetInt("stage" + PlayerPrefs.GetInt("currentSlot"))].transform.localPosition
            .x;

        bat.transform.localPosition = new Vector3(x, bat.transform.localPosition.y, bat.transform.localPosition.z);

        // Pans the parent so the bat's x is mirrored. Unlike in Update, this value is not clamped
        // to the swipe limits.
        var newX = -bat.transform.localPosition.x - 0.672315f;
        transform.parent.transform.position = new Vector3(newX, transform.parent.transform.position.y,
            transform.parent.transform.position.z);

        // The bat rests 0.2 units above its stage, the same offset the tweens use.
        var newY = stages[PlayerPrefs.GetInt("stage" + PlayerPrefs.GetInt("currentSlot"))].transform.localPosition
                       .y +
                   0.2f;
        bat.transform.localPosition = new Vector3(bat.transform.localPosition.x, newY, bat.transform.localPosition.z);

        batScript.BatDown();

        currentStage = PlayerPrefs.GetInt("stage" + PlayerPrefs.GetInt("currentSlot"));

        // Activates stages 0 to HigherStage - 2. For example, HigherStage 4 activates indices 0, 1
        // and 2; indices past the array are skipped.
        for (var i = 0; i < PlayerPrefs.GetInt("HigherStage" + PlayerPrefs.GetInt("currentSlot")) - 1; i++)
            if (i < stages.Length)
                stages[i].SetActive(true);
    }

    public virtual void MoveBatTo(int goTo)
    {
        // Only the upper bound is checked, so callers must pass a non-negative index.
        if (goTo < stages.Length)
        {
            // The scene index is stage + 3, and ShowInfo subtracts 3 to get the stage back. For
            // example, stage 2 stores 5, so confirming it loads scene 5.
            PlayerPrefs.SetInt("LoadStage" + PlayerPrefs.GetInt("currentSlot"), goTo + 3);
            PlayerPrefs.Save();

            var iTweenOptions = new Hashtable();
            iTweenOptions.Add("position",
                new Vector3(stages[goTo].transform.localPosition.x, stages[goTo].transform.localPosition.y + 0.2f,
                    bat.transform.localPosition.z));
            iTweenOptions.Add("time", 1f);
            iTweenOptions.Add("easetype", "easeInOutQuad");
            iTweenOptions.Add("oncompletetarget", gameObject);
            // ShowInfo runs when the bat arrives, so this path ends by opening the info panel.
            iTweenOptions.Add("oncomplete", "ShowInfo");
            iTweenOptions.Add("islocal", true);
            iTween.MoveTo(bat, iTweenOptions);

            currentStage = goTo;
        }
    }

    /// <summary>
    /// Uses the same tween as MoveBatTo but does not open info. The map follows the bat during the
    /// move, and StopFollowing ends that on completion.
    /// </summary>
    public virtual void JustMoveBatTo(int goTo)
    {
        if (goTo < stages.Length)
        {
            followBat = true;

            PlayerPrefs.SetInt("LoadStage" + PlayerPrefs.GetInt("currentSlot"), goTo + 3);
            PlayerPrefs.Save();

            var iTweenOptions = new Hashtable();
            iTweenOptions.Add("position",
                new Vector3(stages[goTo].transform.localPosition.x, stages[goTo].transform.localPosition.y + 0.2f,
                    bat.transform.localPosition.z));
            iTweenOptions.Add("time", 1f);
            iTweenOptions.Add("easetype", "easeInOutQuad");
            iTweenOptions.Add("oncompletetarget", gameObject);
            iTweenOptions.Add("oncomplete", "StopFollowing");
            iTweenOptions.Add("islocal", true);
            iTween.MoveTo(bat, iTweenOptions);

            currentStage = goTo;
        }
    }

    public virtual void StopFollowing() => followBat = false;
    /// <summary>
    /// Opens info for a stage without moving the bat. It goes through LoadStage so that ShowInfo
    /// saves the same stage.
    /// </summary>
    public virtual void DirectOpenInfo(int goTo)
    {
        PlayerPrefs.SetInt("LoadStage" + PlayerPrefs.GetInt("currentSlot"), goTo + 3);
        PlayerPrefs.Save();
        ShowInfo();
    }

    public virtual void ShowInfo()
    {
        // Saves LoadStage - 3 as the slot's stage, which Start uses to place the bat on the next
        // entry.
        PlayerPrefs.SetInt("stage" + PlayerPrefs.GetInt("currentSlot"),
            PlayerPrefs.GetInt("LoadStage" + PlayerPrefs.GetInt("currentSlot")) - 3);
        PlayerPrefs.SetInt("GoToStage" + PlayerPrefs.GetInt("currentSlot"), 0);
        PlayerPrefs.Save();

        GameObject.FindGameObjectWithTag("stageinfo").SendMessage("OpenInfo");
    }

    public virtual void Update()
    {
        if (followBat)
        {
            // Same pan as in Start, but clamped to the swipe component's limits.
            var newX = -bat.transform.localPosition.x - 0.672315f;
            newX = Mathf.Clamp(newX, swipe.xMin, swipe.xMax);
            transform.parent.transform.position = new Vector3(newX, transform.parent.transform.position.y,
                transform.parent.transform.position.z);
        }

        if (Input.GetKeyDown(KeyCode.Escape)) Application.LoadLevel(1);

        if (Input.GetButtonDown("LeftArrow"))
            if (currentStage > 0)
            {
                currentStage--;
                JustMoveBatTo(currentStage);
            }

        if (Input.GetButtonDown("RightArrow"))
            if (currentStage < PlayerPrefs.GetInt("HigherStage" + PlayerPrefs.GetInt("currentSlot")) - 2 && currentStage < stages.Length - 1)
            {
                // Clearing the latch here also blocks the axis branch below this frame, so a key
                // press and a stick tilt together move only one stage.
                canMove = false;

                currentStage++;
                JustMoveBatTo(currentStage);
            }

        if (Input.GetAxis("Horizontal") > 0.05f)
        {
            if (currentStage < PlayerPrefs.GetInt("HigherStage" + PlayerPrefs.GetInt("currentSlot")) - 2 && currentStage < stages.Length - 1)
                if (canMove)
                {
                    canMove = false;

                    currentStage++;
                    JustMoveBatTo(currentStage);
                }
        }
        else if (Input.GetAxis("Horizontal") < -0.05f)
        {
            if (currentStage > 0)
                if (canMove)
                {
                    canMove = false;

                    currentStage--;
                    JustMoveBatTo(currentStage);
                }
        }
        else
        {
            // Returning the axis near zero re-arms the latch.
            canMove = true;
        }

        // The first press opens info for the current stage. A press while the info flag is 1 loads
        // the scene stored in LoadStage.
        if (Input.GetButtonDown("X") || Input.GetButtonDown("Start"))
            if (PlayerPrefs.GetInt("InfoOpenned") == 1)
                Application.LoadLevel(PlayerPrefs.GetInt("LoadStage" + PlayerPrefs.GetInt("currentSlot")));
            else
                DirectOpenInfo(currentStage);

        // Closes the open info panel, or leaves the map for scene 1 when none is open.
        if (Input.GetButtonDown("O"))
            if (PlayerPrefs.GetInt("InfoOpenned") == 1)
                GameObject.FindGameObjectWithTag("stageinfo").SendMessage("CloseInfo");
            else
                Application.LoadLevel(1);
    }
}
