/*
 * Controls a flying player character in a 2D stage. It turns keyboard, gamepad and touch input
 * into left or right jumps, reacts to collisions and trigger zones, and ends each run as a win or
 * a death. Start reads a per-slot stage state (0, 1 or 2) from PlayerPrefs and sets up the level
 * for that mode, and EndStage moves that state forward and saves stars, times and records. While
 * idle, the body hovers through paired iTween moves and flaps through chained Invoke calls, and a
 * jump stops both. Many actions write per-player, per-stage, per-try counters to PlayerPrefs and
 * send UI messages to the object tagged "gameover".
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class bat : MonoBehaviour {

    /// <summary>
    /// Lives left. Hit lowers this and then uses the new value as an index into lifeSprites.
    /// Starting from 8, indexes 7 down to 1 are shown. The clock pickup sets it to 1, so the next
    /// hit kills.
    /// </summary>
    public int nLives = 8;
	public SpriteRenderer life;
	public Sprite[] lifeSprites;
	public float shakeAmount = 0.5f;
	/// <summary>
	/// Jump velocity. JumpRight uses it as it is, and JumpLeft negates only x.
	/// </summary>
	public Vector2 vel;
	/// <summary>
	/// Frames 0 and 1 are the two wing poses, and Die shows frame 2. The closed-eyes array supplies
	/// frames 0 and 1 while closedEyes is set after a hit.
	/// </summary>
	public Sprite[] textures;
	public Sprite[] texturesClosedEyes;
	public SpriteRenderer sprite;
    public bool gameOver;
    public AudioClip flapAudio;
    public AudioClip dieAudio;
    public AudioClip winAudio;
    public AudioClip coinAudio;
    public AudioClip[] dropAudio;
    public AudioClip unlockAudio;
    public AudioClip orbAudio;
    public AudioClip swordAudio;
    public AudioClip popOrbAudio;
    /// <summary>
    /// Gates checkpoint, finish, drop, orb and book handling. It is cleared whenever the body is
    /// pulled onto a checkpoint or finish, and only OnTriggerExit2D from a checkpoint sets it
    /// again. It starts false unless the Inspector sets it.
    /// </summary>
    public bool canCheckCollider;
    /// <summary>
    /// Centre height of the idle hover. BatUp and BatDown move 0.1 above and below it, and
    /// checkpoints and EndStage move it to the reached point.
    /// </summary>
    public float initialY;
    public bool canRestart;
    public bool canControl = true;
    public GameObject restartTxt;
    /// <summary>
    /// Key being carried. A door opens only when its opensWithKeyId equals this key's keyId.
    /// </summary>
    public Key hasKey;
    /// <summary>
    /// Orb object parented to the body while carried. Hit breaks it and sends it back to orbPos.
    /// </summary>
    public GameObject hasOrb;
    bool triggeredBoss;
    bool closedEyes;
    /// <summary>
    /// Orb spawn point, taken in Start before anything moves it.
    /// </summary>
    public Vector3 orbPos;
    public GameObject dropPieces;
    public GameObject orbPieces;
    public AudioClip orbCrashSound;
    public AudioClip clockAudio;
    /// <summary>
    /// While timerOn is set, Update stores Time.time minus startTime in timer, rounded up to
    /// milliseconds. Otherwise timer stays 0, which EndStage treats as an untimed run.
    /// </summary>
    public bool timerOn;
    public SpriteText timerTxt;
    public float timer;
    public float startTime;
    public AudioClip canudoSound;
    /// <summary>
    /// Every object tagged "drop", cached in Start. maxDrops is its length.
    /// </summary>
    public GameObject[] coins;
    public Sprite coinRedSprite;
    public GameObject heart;
    public GameObject orb;
    public GameObject clock;
    public GameObject totalDrops;
    /// <summary>
    /// Drops collected this run. When it reaches maxDrops, the finish heart appears.
    /// </summary>
    public int nDrops;
    public int maxDrops;
    /// <summary>
    /// Cleared by Hit and restored 0.5 s later, so contacts within that window cost no life.
    /// </summary>
    bool canBeHit = true;
    int slot;
    public bool tapLeftHidden;
    public bool tapRightHidden;
    /// <summary>
    /// Last door made solid because no matching key was carried. DoorTriggerTrue turns it back into
    /// a trigger.
    /// </summary>
    GameObject currentDoor;
    /// <summary>
    /// Player id read from "nPlayers" and used in the telemetry key names.
    /// </summary>
    int currentPlayer;
    int nTapsDir;
    int nTapsEsq;
    int nHits;
    /// <summary>
    /// Attempt number for this player and stage. Start increments it, and per-try keys end in "try"
    /// plus this value.
    /// </summary>
    int nTimes;
    int OrbBroked;
    float startPlayTime;

    /// <summary>
    /// When non-empty, Update reads exactly indexes 0 to 3, so it needs four entries.
    /// </summary>
    public GameObject[] sombras;





    public void Start () {
        // Run start time. Die and EndStage subtract it to store TryDuration.
        startPlayTime = Time.time;
        currentPlayer = PlayerPrefs.GetInt("nPlayers");
        // Keeps the highest level index this player has loaded.
        if(Application.loadedLevel > PlayerPrefs.GetInt("PlayerMaxStage_"+"player"+currentPlayer))
        PlayerPrefs.SetInt("PlayerMaxStage_" + "player" + currentPlayer, Application.loadedLevel);
        // Counts attempts. For example, a stored 2 becomes 3, and this run writes its keys under
        // "try3".
        nTimes = PlayerPrefs.GetInt("nTimes_" + "player" + currentPlayer + "stage" + Application.loadedLevel);
        nTimes++;
        PlayerPrefs.SetInt("nTimes_" + "player" + currentPlayer + "stage" + Application.loadedLevel, nTimes);
        // Running try order across all stages for this player. It is incremented and also stored
        // under this stage's try key.
        int tryOrder = PlayerPrefs.GetInt("TryOrder_" + "player" + currentPlayer);
 
        PlayerPrefs.SetInt("TryOrder_" + "player" + currentPlayer, tryOrder + 1);
        PlayerPrefs.SetInt("TryOrder_" + "player" + currentPlayer + "stage" + Application.loadedLevel+"try"+nTimes, tryOrder + 1);
        PlayerPrefs.SetString("TryDateTime_" + "player" + currentPlayer + "stage" + Application.loadedLevel + "try" + nTimes, System.DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"));
        // Reset so jumps are not blocked. JumpLeft and JumpRight return early while this is 1.
        PlayerPrefs.SetInt("InfoOpenned", 0);

        PlayerPrefs.Save();
		Time.timeScale = 1;
		initialY = transform.position.y;
		// Starts the hover loop with gravity off and no velocity. The body floats until the first
		// jump turns gravity on.
		BatDown();
		rigidbody2D.gravityScale = 0;
		rigidbody2D.velocity = Vector2.zero;
		FlapWing1();

        //drops
        GameObject[] drops = GameObject.FindGameObjectsWithTag("drop");
        // The allocated array is replaced at once by the found one. coins and maxDrops then
        // describe the same set.
        coins = new GameObject[drops.Length];
        coins = drops;
        maxDrops = drops.Length;

        // FindGameObjectWithTag only finds active objects. So heart, orb, clock and totalDrops are
        // found and cached before being deactivated, and later code uses these fields rather than
        // searching again.
        if(GameObject.FindGameObjectWithTag("finishStage"))
        {
            heart = GameObject.FindGameObjectWithTag("finishStage");
            heart.SetActive(false);
        }
       
        // Unlike heart, these three are used without a null check, so every stage needs objects
        // with these tags.
        orb = GameObject.FindGameObjectWithTag("orb");
        orb.SetActive(false);
        orbPos = orb.transform.position;
        clock = GameObject.FindGameObjectWithTag("clock");
        clock.SetActive(false);
		totalDrops = GameObject.FindGameObjectWithTag("totalDrops");
		totalDrops.SetActive(false);
		
		// State 0 shows the drop counter. State 1 hides the drops and plays an orb intro. State 2
		// hides the drops until the clock is picked up. The same value is stored as this try's
		// Objective.
		int state = PlayerPrefs.GetInt("StageState_Slot" + PlayerPrefs.GetInt("currentSlot").ToString() + "level" + Application.loadedLevel.ToString());
        if(state == 0)
		{
            PlayerPrefs.SetInt("Objective_" + "player" + currentPlayer + "stage" + Application.loadedLevel+"try"+nTimes, 0);
            PlayerPrefs.Save();
			totalDrops.SetActive(true);
		}
        else if(state == 1)
        {
            PlayerPrefs.SetInt("Objective_" + "player" + currentPlayer + "stage" + Application.loadedLevel + "try" + nTimes, 1);
            PlayerPrefs.Save();
			// Control stays off for the intro. At 0.3 s the pop sound plays and the orb collider
			// turns on. The orb scales from 0 to 5 between 0.3 s and 1.3 s. At 1.5 s FocusBat
			// zooms the camera out, and TargetCamera gives control back.
			canControl = false;
			for (int i=0; i<coins.Length; i++) {
				coins [i].SetActive (false);
			}
			orb.SetActive (true);
			// Camera following stops so the camera can sit on the orb at a close 0.57 size.
			Camera.main.SendMessage ("CanFollow", false);
			Camera.main.orthographicSize = 0.57f;
			Camera.main.transform.position = new Vector3 (orb.transform.position.x, orb.transform.position.y, Camera.main.transform.position.z);
			// Starts at zero scale so ScaleTo visibly grows it.
			orb.transform.localScale = Vector3.zero;
			Invoke ("PlayPopOrbAudio", 0.3f);
			iTween.ScaleTo (orb, iTween.Hash (
                "scale", new Vector3(5, 5,5),
				"time", 1f,
                "delay", 0.3f,
				"easetype", "easeOutElastic"
            ));
            Invoke ("FocusBat", 1.5f);
		}
        else if(state == 2)
        {
            PlayerPrefs.SetInt("Objective_" + "player" + currentPlayer + "stage" + Application.loadedLevel + "try" + nTimes, 2);
            PlayerPrefs.Save();
            // Only the renderers and colliders are turned off, and the objects stay active. This
            // lets the clock pickup turn them back on through coins.
            for (int i=0; i<coins.Length; i++) 
			{
				coins[i].GetComponent<Renderer>().enabled = false;
                coins[i].GetComponent<Collider2D>().enabled = false;
            }
			clock.SetActive(true);
		}
	}

	/// <summary>
	/// Runs through Invoke 0.3 s after the orb starts growing, from both Start and Hit. Turning the
	/// collider on here makes the orb collectable again after Hit disabled it.
	/// </summary>
	public void PlayPopOrbAudio()
	{
		AudioSource.PlayClipAtPoint (popOrbAudio, Vector3.zero);
		orb.GetComponent<Collider2D> ().enabled = true;
	}

	/// <summary>
	/// Tweens a number from 0.57 to 3.3 over 1 s. UpdateCamera applies it each frame, and
	/// TargetCamera runs at the end.
	/// </summary>
	public void FocusBat()
	{
		Camera.main.SendMessage ("MoveToInitialPos");
		iTween.ValueTo (gameObject, iTween.Hash (
			"from", 0.57f,
			"to", 3.3f,
			"time", 1f,
			"easetype", "easeInOutQuad",
			"onupdate", "UpdateCamera",
			"oncomplete", "TargetCamera"
		));
	}

	public void UpdateCamera(float v)
	{
		Camera.main.orthographicSize = v;
	}

	public void TargetCamera()
	{
		canControl = true;
		Camera.main.SendMessage ("CanFollow", true);
	}

	public void Update () {

        // Each shadow's scale is a coefficient divided by its distance to the body. For example,
        // 0.5 at distance 1 gives 0.5, and at distance 0.5 gives 1.0. Shadow 1 uses 0.3.
        if (sombras.Length > 0)
        {
            float dist0 = Vector3.Distance(transform.position, sombras[0].transform.position);
            float dist1 = Vector3.Distance(transform.position, sombras[1].transform.position);
            float dist2 = Vector3.Distance(transform.position, sombras[2].transform.position);
            float dist3 = Vector3.Distance(transform.position, sombras[3].transform.position);

            
            	sombras[0].transform.localScale = 0.5f * Vector3.one * 1/dist0;
            	sombras[1].transform.localScale = 0.3f * Vector3.one * 1/dist1;
            	sombras[2].transform.localScale = 0.5f * Vector3.one * 1/dist2;
            	sombras[3].transform.localScale = 0.5f * Vector3.one * 1/dist3;
            

			// Shadows 0 and 1 track the body's x, and shadows 2 and 3 track its y. Each stays on
			// its own fixed line.
			Vector3 pos0 = sombras[0].transform.position;
			pos0.x = transform.position.x;
			sombras[0].transform.position = pos0;

            Vector3 pos1 = sombras[1].transform.position;
            pos1.x = transform.position.x;
            sombras[1].transform.position = pos1;

			Vector3 pos2 = sombras[2].transform.position;
			pos2.y = transform.position.y;
			sombras[2].transform.position = pos2;

            Vector3 pos3 = sombras[3].transform.position;
            pos3.y = transform.position.y;
            sombras[3].transform.position = pos3;

            print("dist0 = " + dist0);

			// A shadow is hidden once its distance reaches 1.5.
			if (dist0 >= 1.5f)
				sombras [0].GetComponent<Renderer> ().enabled = false;
			else
				sombras [0].GetComponent<Renderer> ().enabled = true;
            
            if (dist1 >= 1.5f)
                sombras[1].GetComponent<Renderer>().enabled = false;
            else
                sombras[1].GetComponent<Renderer>().enabled = true;

            if (dist2 >= 1.5f)
                sombras[2].GetComponent<Renderer>().enabled = false;
            else
                sombras[2].GetComponent<Renderer>().enabled = true;

            if (dist3 >= 1.5f)
                sombras[3].GetComponent<Renderer>().enabled = false;
            else
                sombras[3].GetComponent<Renderer>().enabled = true;

        }

		if (timerOn && !gameOver) {
			// Example: elapsed 3.14159 becomes ceil(3141.59) / 1000 = 3.142. That is 3 whole
			// seconds plus a fraction of 0.142, shown as "03:142".
			timer = Time.time-startTime;
			timer = Mathf.Ceil(timer * 1000) / 1000;
			float aux = Mathf.Floor (timer);
			float centesimos = timer - Mathf.Floor (timer);
			timerTxt.text = aux.ToString("00")+":"+(centesimos*1000).ToString ("000");
			timerTxt.SetColor (timerTxt.color);
		}

        // R reloads the level at any time, even mid-run.
        if (Input.GetKeyDown(KeyCode.R))
            Application.LoadLevel(Application.loadedLevel);
        if (!gameOver) {
			if (canControl) {
				if (Input.GetKeyDown (KeyCode.LeftArrow) || Input.GetKeyDown (KeyCode.A))
					JumpLeft ();
				if (Input.GetKeyDown (KeyCode.RightArrow) || Input.GetKeyDown (KeyCode.D))
					JumpRight ();
				if (Input.GetButtonDown ("JumpLeft"))
					JumpLeft ();
				if (Input.GetButtonDown ("JumpRight"))
					JumpRight ();
				// Only touches that begin this frame count. The right half of the viewport jumps
				// right and the left half jumps left, so two new touches in one frame give two
				// jumps.
				for (int j=0; j<Input.touchCount; j++) {
					if (Input.GetTouch (j).phase == TouchPhase.Began) {
						if (Camera.main.ScreenToViewportPoint (Input.GetTouch (j).position).x > 0.5f)
							JumpRight ();
						else
							JumpLeft ();
					}
				}
			}
        } else if (canRestart) {
            if (Input.GetMouseButtonDown(0))
            {
                // A click restarts unless it falls in the top-left corner, where x is under 0.065
                // and y is above 0.88.
                if ((Camera.main.ScreenToViewportPoint(Input.mousePosition).x >= 0.065f) || (Camera.main.ScreenToViewportPoint(Input.mousePosition).y <= 0.88f))
                    Application.LoadLevel(Application.loadedLevel);
            }
            if (Input.GetButtonDown("Start") || Input.GetButtonDown("X"))
                Application.LoadLevel(Application.loadedLevel);
            if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
                Application.LoadLevel(Application.loadedLevel);
        }
		
	}

	void OnCollisionEnter2D (Collision2D col)
	{
        if (col.collider.tag == "wall")
        {
            // Both x values are rounded to 0.1 to tell side contacts apart. For example, contact x
            // 1.23 gives 1.2 and body x 1.04 gives 1.0. Because they differ, Kick pushes back
            // horizontally. Every wall contact then costs a hit.
            if (Mathf.Round(col.contacts[0].point.x * 10) / 10 != Mathf.Round(transform.position.x * 10) / 10)
                Kick(col.relativeVelocity);
            Hit(col.relativeVelocity);
        }
        else if (col.collider.tag == "door")
			Hit(col.relativeVelocity);          
		else if (col.collider.tag == "boss")
			Hit (col.relativeVelocity);
		else if (col.collider.tag == "enemy")
			Hit (col.relativeVelocity);		
	}

	/// <summary>
	/// Runs 0.5 s after EndStage.
	/// </summary>
	public void ShowEndScreen()
	{
        totalDrops.SetActive(false);
		GameObject.FindGameObjectWithTag ("gameover").SendMessage ("ShowEndScreen");		
	}

	/// <summary>
	/// Runs 0.5 s after Die, and from ShowThumbs once the game is over.
	/// </summary>
	public void CanRestart()
	{
		canRestart = true;
		restartTxt.GetComponent<Renderer> ().enabled=true;
		TextMesh txt = (TextMesh)restartTxt.GetComponent ("TextMesh");
		txt.text = "Tap or Press Start\nto restart";
	}

	void OnTriggerEnter2D (Collider2D col) {
		// After the game ends, only doors are handled, and they are made solid.
		if (!gameOver) {
            if (col.tag == "checkpoint")
            {
				// Pulls the body to the checkpoint centre at z -0.5, then restarts the hover
				// there. Gravity off and zero velocity stop the fall. The flag stops re-entry
				// until the body leaves.
				if (canCheckCollider) {
					initialY = col.transform.position.y;
					iTween.MoveTo (gameObject, iTween.Hash (
						"position", new Vector3 (col.transform.position.x, col.transform.position.y, -0.5f),
						"time", 1f,
						"easetype", "easeInOutQuad",
						"oncomplete", "BatDown"
					));
					canCheckCollider = false;
					rigidbody2D.gravityScale = 0;
					rigidbody2D.velocity = Vector2.zero;
					FlapWing1 ();
				}
            }
            else if (col.tag == "finishStage")
            {
                EndStage(col);
            }
            else if (col.tag == "drop")
            {
				if (canCheckCollider) {
					// Drops add to nDrops only in states 0 and 2. For example, with 5 drops, the
					// fifth one shows the heart. The counter message, debris, sound and hiding run
					// in every state.
					int state = PlayerPrefs.GetInt("StageState_Slot" + PlayerPrefs.GetInt("currentSlot").ToString() + "level" + Application.loadedLevel.ToString());
                    if (state == 0)
                    {
						nDrops++;
						if (nDrops == maxDrops)
						{
							if (heart != null)
								heart.SetActive(true);
							AudioSource.PlayClipAtPoint (swordAudio, Vector3.zero);
						}
                    }
                    else if(state == 1)
                    {
                        //nothing t do                        
                    }
                    else if(state == 2)
                    {
						nDrops++;
						if (nDrops == maxDrops)
						{
							if (heart != null)
								heart.SetActive(true);
							AudioSource.PlayClipAtPoint (swordAudio, Vector3.zero);
						}
                    }
					totalDrops.SendMessage ("AddDrop", 1);
					Instantiate (dropPieces, col.gameObject.transform.position, Quaternion.identity);
                    
					AudioSource.PlayClipAtPoint (dropAudio [Random.Range (0, dropAudio.Length)], Vector3.zero);
					// The drop is hidden rather than destroyed so the clock pickup can re-enable
					// it.
					col.GetComponent<Renderer> ().enabled = false;
                    col.GetComponent<Collider2D> ().enabled = false;
                }
            }
            else if (col.tag == "orb")
            {
				if (canCheckCollider) {
					if (heart != null)
						heart.SetActive (true);
					AudioSource.PlayClipAtPoint (swordAudio, Vector3.zero);
					hasOrb = col.gameObject;
					// Stops any running ScaleTo on the orb so the tween does not override the
					// carried scale set below.
					iTween.Stop (orb);
					// Parented at a fixed local offset, so the orb moves with the body until Hit
					// detaches it.
					col.gameObject.transform.parent = transform;
					col.gameObject.transform.localPosition = new Vector3 (0, 0.06f, -1);
					col.gameObject.transform.localScale = Vector3.one;
				}
            }
            else if (col.tag == "book")
            {
				if (canCheckCollider) {
					col.SendMessage ("SaveTreasure");
					AudioSource.PlayClipAtPoint (orbAudio, Vector3.zero);
					Destroy (col.gameObject);
				}
            }
			else if (col.tag == "clock")
			{
				// Starts the time trial. It re-enables all drops, hides the heart so every drop
				// must be taken again, and sets one life. It also starts the timer from now. The
				// loop runs to maxDrops, which equals coins.Length.
				totalDrops.SetActive (true);
				GameObject.FindGameObjectWithTag ("gameover").SendMessage ("ShowRecords");
				for (int i=0; i<maxDrops; i++) {
					coins [i].GetComponent<Renderer> ().enabled = true;
					coins [i].GetComponent<Collider2D> ().enabled = true;
				}
				if(heart!=null)
					heart.SetActive (false);
				nLives = 1;
				timerOn = true;
				startTime = Time.time;
				timerTxt.GetComponent<Renderer>().enabled = true;
				AudioSource.PlayClipAtPoint (clockAudio, Vector3.zero);
				Destroy (col.gameObject);
			}
            else if (col.tag == "key")
            {
                // Makes the first object tagged "door" a trigger so the body can enter it and
                // reach the door branch below. The key is then carried, offset and rotated -90
                // degrees.
                GameObject.FindGameObjectWithTag("door").GetComponent<Collider2D>().isTrigger = true;
                hasKey = (Key)col.gameObject.GetComponent("Key");
                AudioSource.PlayClipAtPoint(coinAudio, Vector3.zero);
				col.gameObject.transform.parent = transform;
				col.gameObject.transform.localPosition = new Vector3 (0.02f, -0.05f, -1);
				Vector3 temp = col.gameObject.transform.localEulerAngles;
				temp.z = -90;
				col.gameObject.transform.localEulerAngles = temp;
            }
			else if (col.tag == "door") 
			{
				Door door = (Door)col.gameObject.GetComponent("Door");
				bool opened=false;

				// A matching key destroys both key and door. Otherwise the door becomes solid, and
				// the next contact goes through OnCollisionEnter2D and costs a hit.
				if (hasKey!=null && door.opensWithKeyId == hasKey.keyId) {
					AudioSource.PlayClipAtPoint (unlockAudio, Vector3.zero);
					opened=true;
					Destroy (hasKey.gameObject);
					Destroy (door.gameObject);
				}

				if (!opened) {
					col.isTrigger = false;
					currentDoor = col.gameObject;
				}
			}
			else if (col.tag == "bossTrigger") {
				// Runs once per load. It starts music, tells the boss to attack and shakes it for
				// 100 s.
				if (!triggeredBoss) {
					triggeredBoss = true;
					GameObject.FindGameObjectWithTag ("MusicManager").GetComponent<AudioSource>().Play ();
					GameObject boss = GameObject.FindGameObjectWithTag ("boss");
					boss.SendMessage ("Attack", SendMessageOptions.DontRequireReceiver);
					iTween.ShakePosition (boss, iTween.Hash (
						"amount", new Vector3 (0.1f, 0.1f, 0.1f),
						"time", 100f
					));

					iTween.ShakeRotation (boss, iTween.Hash (
						"z", 10,
						"time", 100f
					));
				}
			}
			else if(col.tag == "boss")
			{
				// Touching the boss as a trigger wins the stage and then stops the boss's attack
				// and shaking.
				EndStage(col);
				GameObject boss = GameObject.FindGameObjectWithTag ("boss");
				boss.SendMessage ("StopAttack", SendMessageOptions.DontRequireReceiver);
				iTween.Stop (boss);
			}
		} else if (col.tag == "door") {
			col.isTrigger = false;
		}

	}

	public void DoorTriggerTrue()
	{
		if (currentDoor != null)
			currentDoor.GetComponent <Collider2D>().isTrigger = true;
	}

	/// <summary>
	/// The flag keeps a finish touched right after a checkpoint from counting until the body
	/// leaves. Clearing it below also stops the stage from ending twice.
	/// </summary>
	public void EndStage(Collider2D col)
	{
		if (canCheckCollider) {
            PlayerPrefs.SetFloat("TryDuration_" + "player" + currentPlayer + "stage" + Application.loadedLevel + "try" + nTimes, Time.time - startPlayTime);
			PlayerPrefs.Save ();
			GameObject.FindGameObjectWithTag ("gameover").SendMessage ("HideThumb0");
			GameObject.FindGameObjectWithTag ("gameover").SendMessage ("HideThumb1");
			rigidbody2D.isKinematic = true;
			// CurrentTime is the trial time only if the clock started, otherwise 0.
			if(timerOn)
				PlayerPrefs.SetFloat("CurrentTime"+PlayerPrefs.GetInt("currentSlot").ToString(),timer);
			else
				PlayerPrefs.SetFloat("CurrentTime"+PlayerPrefs.GetInt("currentSlot").ToString(),0);

            int state = PlayerPrefs.GetInt("StageState_Slot" + PlayerPrefs.GetInt("currentSlot").ToString() + "level" + Application.loadedLevel.ToString());
            // Advances the mode: 0 to 1 with Star1, and 1 to 2 with Star2. State 2 stays 2, awards
            // Star3 and stores the clock time for this try.
            if (state == 0)
            {
				PlayerPrefs.SetInt("StageState_Slot" + PlayerPrefs.GetInt("currentSlot").ToString() + "level" + Application.loadedLevel.ToString(), 1);
				PlayerPrefs.SetInt("Star1"+Application.loadedLevel.ToString()+PlayerPrefs.GetInt("currentSlot").ToString(), 1);
            }
            else if (state == 1)
            {
				PlayerPrefs.SetInt("StageState_Slot" + PlayerPrefs.GetInt("currentSlot").ToString() + "level" + Application.loadedLevel.ToString(), 2);
				PlayerPrefs.SetInt("Star2"+Application.loadedLevel.ToString()+PlayerPrefs.GetInt("currentSlot").ToString(), 1);
            }
			else if (state == 2)
			{
				PlayerPrefs.SetInt("Star3"+Application.loadedLevel.ToString()+PlayerPrefs.GetInt("currentSlot").ToString(), 1);
				PlayerPrefs.SetString ("ClockTime_" + "player" + currentPlayer + "stage" + Application.loadedLevel + "try" + nTimes, timer.ToString("0.000"));
			}
            PlayerPrefs.Save();

            initialY = col.transform.position.y;
			iTween.MoveTo (gameObject, iTween.Hash (
				"position", new Vector3 (col.transform.position.x, col.transform.position.y, -0.5f),
				"time", 1f,
				"easetype", "easeInOutQuad"
			));
			canCheckCollider = false;
			rigidbody2D.gravityScale = 0;
			rigidbody2D.velocity = Vector2.zero;
			FlapWing1 ();
			gameOver = true;
			timerOn = false;
			
			AudioSource.PlayClipAtPoint (winAudio, Vector3.zero);
			PlayerPrefs.SetInt ("CompletedStage" + Application.loadedLevel.ToString()+PlayerPrefs.GetInt("currentSlot").ToString(), 1);
			if(Application.loadedLevel>PlayerPrefs.GetInt("HigherStage"+PlayerPrefs.GetInt("currentSlot").ToString()))
				PlayerPrefs.SetInt("HigherStage"+PlayerPrefs.GetInt("currentSlot").ToString(),Application.loadedLevel);
			PlayerPrefs.Save ();
			// Replaces the record only with a faster nonzero time, with 9999.9 as the default. For
			// example, stored 12.5 and timer 11.2 saves 11.2. Untimed runs have timer 0 and never
			// overwrite.
			if ((timer < PlayerPrefs.GetFloat ("Record" + Application.loadedLevel.ToString()+PlayerPrefs.GetInt("currentSlot").ToString(), 9999.9f)) && (timer != 0))
				PlayerPrefs.SetFloat ("Record" + Application.loadedLevel.ToString()+PlayerPrefs.GetInt("currentSlot").ToString(), timer);
			PlayerPrefs.Save ();
			// Invariant culture keeps the decimal separator a dot in the string sent.
			StartCoroutine (SendRecord (timer.ToString ("0.000", System.Globalization.CultureInfo.InvariantCulture)));
			GameObject.FindGameObjectWithTag ("gameover").SendMessage ("UpdateRecord");
			Invoke ("ShowEndScreen", 0.5f);
		}
	}

	void OnTriggerExit2D (Collider2D col)
	{
		if (!gameOver)
        {
			// Leaving a checkpoint re-arms canCheckCollider, which enables pickups, finishes and
			// the next checkpoint.
			if (col.tag == "checkpoint")
				canCheckCollider = true;		
				
		}
	}

	/// <summary>
	/// BatUp and BatDown call each other on completion, each taking 1 s. This gives a 2 s loop
	/// between initialY + 0.1 and initialY - 0.1 that runs until a jump calls iTween.Stop.
	/// </summary>
	public void BatUp()
	{
		iTween.MoveTo (gameObject, iTween.Hash (
			"y", initialY + 0.1f,
			"time", 1f,
			"easetype", "easeInOutQuad",
			"oncomplete", "BatDown"
		));		
	}

	public void BatDown()
	{
		iTween.MoveTo (gameObject, iTween.Hash (
			"y", initialY - 0.1f,
			"time", 1f,
			"easetype", "easeInOutQuad",
			"oncomplete", "BatUp"
		));		
	}

	/// <summary>
	/// Does nothing once the game is over, so the death sprite stays.
	/// </summary>
	public void Sprite0()
	{
		if (!gameOver) {
			if (closedEyes)
				sprite.sprite = texturesClosedEyes [0];
			else
				sprite.sprite = textures [0];
		}
	}

	public void Sprite1()
	{
		if (!gameOver) {
			if (closedEyes)
				sprite.sprite = texturesClosedEyes [1];
			else
				sprite.sprite = textures [1];
		}
	}

	/// <summary>
	/// Alternates with FlapWing1 every 0.2 s by each invoking the other. It has no gameOver check,
	/// and CancelFlap breaks the loop.
	/// </summary>
	public void FlapWing0()
	{
		if (closedEyes)
			sprite.sprite = texturesClosedEyes [0];
		else
			sprite.sprite = textures [0];
		Invoke ("FlapWing1", 0.2f);
	}

	public void FlapWing1()
	{
		if (closedEyes)
			sprite.sprite = texturesClosedEyes [1];
		else
			sprite.sprite = textures [1];
		Invoke ("FlapWing0", 0.2f);
	}

	public void CancelFlap()
	{
		CancelInvoke ("FlapWing0");
		CancelInvoke ("FlapWing1");
	}

	public void JumpLeft()
	{
        // Jumps are ignored while InfoOpenned is 1.
        if (PlayerPrefs.GetInt("InfoOpenned") == 1)
            return;

        nTapsEsq++;
        PlayerPrefs.SetInt("nTapsEsq_" + "player" + currentPlayer + "stage" + Application.loadedLevel + "try" + nTimes, nTapsEsq);
        PlayerPrefs.Save();
        // The left hint is hidden only on the first left tap.
        if(!tapLeftHidden)
        {
            tapLeftHidden = true;
            GameObject.FindGameObjectWithTag("gameover").SendMessage("HideThumb0");
        }
		

		// Stops the hover tween so it does not fight the physics. The velocity is replaced, not
		// added to, so each tap gives the same jump.
		iTween.Stop (gameObject);
		rigidbody2D.gravityScale = 1;
		rigidbody2D.velocity = new Vector2 (-vel.x,vel.y);
		if (closedEyes)
			sprite.sprite = texturesClosedEyes [1];
		else
			sprite.sprite = textures [1];
		// Shows frame 1 and returns to frame 0 after 0.1 s. Cancelling first keeps rapid taps from
		// stacking returns.
		CancelInvoke ("Sprite0");
		Invoke ("Sprite0", 0.1f);
		AudioSource.PlayClipAtPoint (flapAudio, Vector3.zero);

		CancelFlap ();
	}

	public void JumpRight()
	{
        // Mirrors JumpLeft, with positive x velocity and the right-side counters and hint.
        if (PlayerPrefs.GetInt("InfoOpenned") == 1)
            return;

        nTapsDir++;
        PlayerPrefs.SetInt("nTapsDir_" + "player" + currentPlayer + "stage" + Application.loadedLevel + "try" + nTimes, nTapsDir);
        PlayerPrefs.Save();
        if(!tapRightHidden)
        {
            tapRightHidden = true;
            GameObject.FindGameObjectWithTag("gameover").SendMessage("HideThumb1");
        }
		

		iTween.Stop (gameObject);
		rigidbody2D.gravityScale = 1;
		rigidbody2D.velocity = new Vector2 (vel.x,vel.y);
		if (closedEyes)
			sprite.sprite = texturesClosedEyes [1];
		else
			sprite.sprite = textures [1];
		CancelInvoke ("Sprite0");
		Invoke ("Sprite0", 0.1f);
		AudioSource.PlayClipAtPoint (flapAudio, Vector3.zero);

		CancelFlap ();
	}

	/// <summary>
	/// The parameter hides the vel field. After the flag check, the body keeps a third of the
	/// impact velocity, and unlocking rotation lets it spin. A death only counts once per run.
	/// </summary>
	public void Die(Vector3 vel)
	{
        if (!gameOver)
        {
            PlayerPrefs.SetFloat("TryDuration_" + "player" + currentPlayer + "stage" + Application.loadedLevel + "try" + nTimes, Time.time - startPlayTime);
            PlayerPrefs.SetInt("Died_" + "player" + currentPlayer + "stage" + Application.loadedLevel + "try" + nTimes, 1);
            PlayerPrefs.Save();
            if (!tapLeftHidden)
            {
                tapLeftHidden = true;
                GameObject.FindGameObjectWithTag("gameover").SendMessage("HideThumb0");
            }
            if (!tapRightHidden)
            {
                tapRightHidden = true;
                GameObject.FindGameObjectWithTag("gameover").SendMessage("HideThumb1");
            }
            CancelFlap();
            sprite.sprite = textures[2];
            iTween.ShakeRotation(Camera.main.gameObject, iTween.Hash(
                "amount", new Vector3(shakeAmount, shakeAmount, shakeAmount),
                "time", 0.5f
            ));
            AudioSource.PlayClipAtPoint(dieAudio, Vector3.zero);
            gameOver = true;
            rigidbody2D.fixedAngle = false;
            rigidbody2D.velocity = vel / 3;
            Invoke("CanRestart", 0.5f);
        }
	}

	public void CanBeHit()
	{
		canBeHit = true;
	}

	public void Hit(Vector3 vel)
	{
        // Hits within 0.5 s of the previous one are ignored.
        if (canBeHit) {
            nHits++;
            PlayerPrefs.SetInt("nHits_" + "player" + currentPlayer + "stage" + Application.loadedLevel + "try" + nTimes, nHits);
            PlayerPrefs.SetString("hitPos" + nHits + "_player" + currentPlayer + "stage" + Application.loadedLevel + "try" + nTimes, transform.position.ToString());
            PlayerPrefs.Save();
            canBeHit = false;
            Invoke("CanBeHit", 0.5f);
            // A carried orb breaks. Debris spawns and the heart hides. The orb returns to orbPos
            // at zero scale with its collider off, then grows again after 0.3 s, like the Start
            // intro.
            if (hasOrb != null)
            {
                Instantiate(orbPieces, hasOrb.transform.position, Quaternion.identity);
                AudioSource.PlayClipAtPoint(orbCrashSound, Vector3.zero);
                if (heart != null)
                    heart.SetActive(false);
                hasOrb = null;
                orb.transform.parent = null;
                orb.transform.position = orbPos;
                orb.transform.localScale = Vector3.zero;
                orb.GetComponent<Collider2D>().enabled = false;
                Invoke("PlayPopOrbAudio", 0.3f);
                OrbBroked++;
                PlayerPrefs.SetInt("OrbBroked_" + "player" + currentPlayer + "stage" + Application.loadedLevel + "try" + nTimes, OrbBroked);
                PlayerPrefs.Save();
                iTween.ScaleTo(orb, iTween.Hash(
                    "scale", new Vector3(5, 5, 5),
                    "time", 1f,
                    "delay", 0.3f,
                    "easetype", "easeOutElastic"
                ));
            }
            closedEyes = true;
            Sprite0();
            life.transform.localScale = Vector3.zero;
            iTween.ScaleTo(life.gameObject, iTween.Hash(
                "scale", new Vector3(0.1030647f, 0.1030647f, 0.1030647f),
                "time", 0.8f,
                "easetype", "easeOutElastic"
            ));
            // Pending timers are cancelled so each new hit restarts the 0.3 s eye and 1 s
            // life-display timers.
            CancelInvoke("HideLife");
            CancelInvoke("OpenEyes");
            life.GetComponent<Renderer>().enabled = true;
            // Example: 8 becomes 7 and shows lifeSprites[7]. Going from 1 to 0 hides the indicator
            // and calls Die.
            nLives--;
            if (nLives > 0)
            {
                iTween.ShakeRotation(Camera.main.gameObject, iTween.Hash(
                    "amount", new Vector3(shakeAmount, shakeAmount, shakeAmount),
                    "time", 0.5f
                ));
                AudioSource.PlayClipAtPoint(dieAudio, Vector3.zero);
                life.sprite = lifeSprites[nLives];
                Invoke("OpenEyes", 0.3f);
                Invoke("HideLife", 1);
            }
            else
            {
                life.GetComponent<Renderer>().enabled = false;
                Die(vel);
            }
        }
	}

	public void Kick(Vector3 vel)
	{
		// Example: relativeVelocity.x of 4 sets horizontal velocity to -0.8. Vertical velocity is
		// kept.
		float aux = -vel.x / 5;
		rigidbody2D.velocity = new Vector2 (aux, rigidbody2D.velocity.y);
	}

	public void Kick2(Vector3 vel)
	{
		// Sets velocity straight from the vector, dropping z.
		rigidbody2D.velocity = new Vector2 (vel.x, vel.y);
	}

	public void OpenEyes()
	{
		closedEyes = false;
		Sprite0 ();
	}

	public void HideLife()
	{
		life.GetComponent<Renderer>().enabled = false;
	}


	
	/// <summary>
	/// Posts the device id, device name, level index and record string to a remote endpoint,
	/// waiting until the request finishes. The response is not read.
	/// </summary>
	public IEnumerator SendRecord(string record)
	{
		WWWForm form = new WWWForm();
		form.AddField("userid", SystemInfo.deviceUniqueIdentifier);
		form.AddField("deviceName", SystemInfo.deviceName);
		form.AddField("levelId", Application.loadedLevel.ToString());
		form.AddField("record", record);
		
		WWW w = new WWW("http://records.example/panel/bat_insertRecord.php",form);
		yield return w;

	}
	
	/// <summary>
	/// Posts the level index and prints the response text.
	/// </summary>
	public IEnumerator GetRecord()
	{
		WWWForm form = new WWWForm();
		form.AddField("levelId", Application.loadedLevel.ToString());
		
		WWW w = new WWW("http://records.example/panel/bat_getRecord.php",form);
		yield return w;
        print(w.text);

	}
	
	public void ShowThumbs()
	{
        // Shows only the hints not yet dismissed by a first tap, and allows a restart if the game
        // is over.
        if (!tapLeftHidden)
            GameObject.FindGameObjectWithTag("gameover").SendMessage("ShowThumb0");
        if (!tapRightHidden)
            GameObject.FindGameObjectWithTag("gameover").SendMessage("ShowThumb1");

		if(gameOver)
			CanRestart();
	}

	public void HideRestartTxt()
	{
		// Only takes effect after the game ends. It turns off restart input and text, which
		// CanRestart can turn back on.
		if (gameOver) {
			canRestart = false;
			restartTxt.GetComponent<Renderer> ().enabled = false;
		}
	}

}
