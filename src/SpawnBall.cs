/*
 * Runs each timed round of a ball-collecting game. It keeps nine kinds of balls topped up under
 * their own holder objects, counts the round down through a field-of-view radius, and runs timed
 * status effects (stop, speed change, dizzy, vortex, black-and-white) that other scripts start by
 * setting the static flags here. Timer starts a round from the UI: it resets the shared statics,
 * clears the field, and after a realtime delay sets the static start flag. Update does nothing
 * until that flag is true. When the radius runs out, Update ends the round once: it banks the
 * score in PlayerPrefs, picks either the revive-ad page or the end page, clears all effects and
 * sets start back to false.
 */
using GameAnalyticsSDK;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityStandardAssets.ImageEffects;
using DG.Tweening;
using Com.LuisPedroFonseca.ProCamera2D;

public class SpawnBall : MonoBehaviour
{
	/// <summary>
	/// Prefab order matters: spawnAtOnce pairs index 0..8 with the holders in field order,
	/// levelOfBall reads each prefab's tag and spawnBalls reads its name.
	/// </summary>
	public GameObject[] balls;
	public Collider[] colliders;
	/// <summary>
	/// Radius of the sphere notSpawnOverlap queries for nearby colliders; OnDrawGizmos draws the
	/// same sphere.
	/// </summary>
	public float radius;
	public LayerMask mask;
	public Transform player;

	/// <summary>
	/// Overwritten by every levelOfBall call, so it only ever holds the most recently computed cap.
	/// </summary>
	public float ballCount = 100f;

	// make a parent object
	private Transform holder;
	private Transform plusHolder;
	private Transform minusHolder;
	private Transform spUpHolder;
	private Transform spDownHolder;
	private Transform stopHolder;
	private Transform dizzyHolder;
	private Transform blackwhiteHolder;
	private Transform vortexHolder;
	/// <summary>
	/// Names for the holder GameObjects created in Awake; nothing here looks them up by name
	/// afterwards.
	/// </summary>
	private string holderName = "Balls";
	private string plusHolderName = "PlusBalls";
	private string minusHolderName = "MinusBalls";
	private string spUpHolderName = "UpBalls";
	private string spDownHolderName = "DownBalls";
	private string stopHolderName = "stopBalls";
	private string dizzyHolderName = "dizzyBalls";
	private string blackwhiteHolderName = "blackwhiteBalls";
	private string vortexHolderName = "vortexBalls";
	public Transform specialSpots;
	public GameObject specialBall;

	// bonus time ui
	public Text timeText;
	private float startTime;
	/// <summary>
	/// Static gate for Update; only delayStart sets it true, and the end-of-round branch, Home and
	/// Awake set it false.
	/// </summary>
	public static bool start = false;
	public FieldOfView fow;
	/// <summary>
	/// Round length in seconds; remaining time is limitTime - t + timeControl and is written into
	/// fow.viewRadius.
	/// </summary>
	private float limitTime;

	public Text ballText;

	public float level;

	/// <summary>
	/// Seconds elapsed in the round. It stops advancing while stopT is set.
	/// </summary>
	private float t;

	/// <summary>
	/// Seconds the current speed change has lasted; it resets at 4.5.
	/// </summary>
	public static float waitT = 0f;
	public static float stopWaitT = 0f;

	public Transform effectSign;

	/// <summary>
	/// Set outside this class. While true the countdown is frozen and the music muted, until
	/// stopWaitT reaches 4.5 seconds.
	/// </summary>
	public static bool stopT = false;

	/// <summary>
	/// Bonus seconds added to the remaining time. Each frame it eases toward newTimeControl, so a
	/// jump in newTimeControl shows as a smooth rise.
	/// </summary>
	public static float timeControl = 0f;
	public static float newTimeControl = 0f;

	public GameObject wall;

	// achievements
	public Vortex vortexScript;
	public Grayscale grayScaleScript;
	public EdgeDetection edgeDetectionScript;
	public Texture rampTexture;
	/// <summary>
	/// One timer shared by dizzy, vortex and black. The Update branches clear each other's flags,
	/// so only one of them runs at a time.
	/// </summary>
	public static float effectWaitT = 0f;
	public static bool vortex = false;
	public static bool dizzy = false;
	public static bool black = false;
	/// <summary>
	/// When set, effects child 3 is shown for just over 2 seconds, then the flag clears itself.
	/// </summary>
	public static bool hyper = false;
	private float hyperTime = 0f;

	// page
	public Transform homePage;
	public Transform joystick;
	public RectTransform PausePage;
	public Transform endPage;
	public Transform introPage;
	public Transform AdPage;
	public Transform CharacterPage;

	// death page
	public Text endText;
	public Image lowHealth;
	public Transform effects;
	private float highScore;
	/// <summary>
	/// Whether this round's end offers the revive ad. Timer resets it to true, and the end branch
	/// may clear it.
	/// </summary>
	private bool isAD = true;

	// total ball
	public static float totalBall;
	public Text highScoreText;
	public Text totalBallText;
	public Transform circleEffect;

	// unlock thing
	public Text unlockText;
	public Transform unlockA;

	// new pic
	public Transform newPic;

	// countDown anim
	public GameObject countAnim;

	// audio
	public AudioSource bgm;
	public AudioSource warning;

	// unity ads
	private string gameId = "YOUR_UNITY_ADS_GAME_ID";

	// exchange
	public GameObject exchangeThing;

	// count ad time
	public Text AdCountText;
	private float adCurrentTime;

	// ratecontrol private
	private int exchangeCount = 0;

	// extensions
	public RateController ratecontroller;
	public PromoAppController promocontroller;

	//New Ads Control
	public const int ShowAdAfterDeaths = 3;
	/// <summary>
	/// Static, so the count lives as long as the app rather than this component; DeathAds resets it
	/// after each interstitial.
	/// </summary>
	private static int Deaths;
	/// <summary>
	/// Rounds started, saved under "ratecount". Timer increments it and the end branch uses it to
	/// time the rating prompt.
	/// </summary>
	private int rateCount;

	// exchange control
	public Text exchangeText;

	/// <summary>
	/// Loads the saved high score and total, creates the empty holders before spawnAtOnce fills
	/// them, and hides both walls. It also enables the three screen-effect scripts, which Start
	/// disables again.
	/// </summary>
	void Awake ()
	{
		// GameAnalytics init
		GameAnalytics.Initialize();

		// Level 10 before any round makes the idle field behind the home page use the widest spawn
		// area and the largest caps; Timer drops it to 1.
		level = 10f;
		// 紀錄最高分數以及總共壓過的球
		highScore = PlayerPrefs.GetFloat ("highScore");
		totalBall = PlayerPrefs.GetFloat ("totalBall");
		highScoreText.text = highScore.ToString();
		totalBallText.text = PlayerPrefs.GetFloat ("totalBall").ToString();
		// 檢查是否有球靠近要生球的區域
		colliders = Physics.OverlapSphere (transform.position, radius, mask);
		

		// generate holders 生成子母
		holder = new GameObject (holderName).transform;
		plusHolder = new GameObject (plusHolderName).transform;
		minusHolder = new GameObject (minusHolderName).transform;
		spUpHolder = new GameObject (spUpHolderName).transform;
		spDownHolder = new GameObject (spDownHolderName).transform;
		stopHolder = new GameObject (stopHolderName).transform;
		dizzyHolder = new GameObject (dizzyHolderName).transform;
		blackwhiteHolder = new GameObject (blackwhiteHolderName).transform;
		vortexHolder = new GameObject (vortexHolderName).transform;

		// 起始時道具數量與照片顯示
		ballText.text = "0";
		lowHealth.enabled = false;
		// Wall children 0 and 1 are hidden until Timer shows them. Update hides child 0 again at
		// level 2 and child 1 at level 10.
		wall.transform.GetChild (0).gameObject.SetActive (false);
		wall.transform.GetChild (1).gameObject.SetActive (false);

		// 預防影片最後面的畫面濾鏡
		vortexScript.enabled = true;
		grayScaleScript.enabled = true;
		edgeDetectionScript.enabled = true;

		// 停止計時
		start = false;
	}

	/// <summary>
	/// Reads persisted counters, initializes ads when supported and starts the endless spawning
	/// coroutine.
	/// </summary>
	void Start ()
	{
		// get total counter
		totalBallCounter.timer = PlayerPrefs.GetFloat ("totalBall");

		// extension
		rateCount = PlayerPrefs.GetInt ("ratecount", 0);

		// ad
		if (Advertisement.isSupported) {
			Advertisement.Initialize (gameId, true);
		}

		// get ready control
		start = false;
		// Runs for the life of this component. Each 0.2 s of scaled time it adds at most one ball
		// per kind, and it pauses while Time.timeScale is 0.
		StartCoroutine (spawnAtOnce (0.2f));

		// 預防影片最後面的畫面特效
		vortexScript.enabled = false;
		grayScaleScript.enabled = false;
		edgeDetectionScript.enabled = false;
	}

	void Update ()
	{
		// 停止計時
		if (!start)
			return;

		// 時間改變
		if (newTimeControl != timeControl) {
			// Closes about 8*deltaTime of the gap each frame, about 13% at 60 fps. It nears the
			// target without landing exactly on it, so the inequality usually keeps it running.
			timeControl = Mathf.Lerp (timeControl, newTimeControl, Time.deltaTime * 8f);
		}

		// A radius of 0.05 or less counts as time up, and the else branch then ends the round.
		if (fow.viewRadius > 0.05f) {
			if (stopT) {
				stopWaitT += Time.deltaTime;
				// t is not advanced here and startTime is shifted to match. Example: stop begins
				// at t = 10; three seconds later startTime = Time.time - 10, so when the stop ends
				// t resumes from 10 instead of jumping to 13.
				fow.viewRadius = limitTime - t + timeControl;
				startTime = Time.time - t;
				timeText.text = fow.viewRadius.ToString ("f2");
				bgm.mute = true;
				effectSign.GetChild (0).gameObject.SetActive (true);
				// After 4.5 s of stop it picks the animation from whichever other sign is still
				// lit. Child 1 (faster) is matched on the exact speeds 15, 20 or 27, child 2 is
				// slower, and children 3-5 are the screen effects.
				if (stopWaitT >= 4.5f) {
					effectSign.GetChild (0).gameObject.SetActive (false);
					bgm.mute = false;
					// speedUp or downSpeed
					if (effectSign.GetChild (1).gameObject.activeInHierarchy) {
						if (Controller.moveSpeed == 15f) {
							AnimationScript.animIndex = 4;
						} else if (Controller.moveSpeed == 20f) {
							AnimationScript.animIndex = 8;
						} else if (Controller.moveSpeed == 27f) {
							AnimationScript.animIndex = 9;
						}
					} else if (effectSign.GetChild (2).gameObject.activeInHierarchy) {
						AnimationScript.animIndex = 5;
					} else if (effectSign.GetChild (4).gameObject.activeInHierarchy || effectSign.GetChild (3).gameObject.activeInHierarchy || effectSign.GetChild (5).gameObject.activeInHierarchy) {
						AnimationScript.animIndex = 7;
					} else {
						AnimationScript.animIndex = 0;
					}
					stopT = false;
					stopWaitT = 0;

				}
			} else { // 沒有例外狀況
				// Example: limitTime 60, t 12, timeControl 5 gives a radius of 53.
				t = Time.time - startTime;
				fow.viewRadius = limitTime - t + timeControl;
				timeText.text = fow.viewRadius.ToString ("f2");
			}

			// 球數紀錄器
			ballText.text = DestroyBall.countBall.ToString ();
			endText.text = DestroyBall.countBall.ToString ();
		} else { // 結束階段
			// 時間歸零
			fow.viewRadius = 0f;
			timeText.text = fow.viewRadius.ToString ("f2");

			// 判斷有無破紀錄
			if (highScore < DestroyBall.countBall) {
				if (!isAD) {
					isAD = false;
				} else {
					isAD = true;
				}

				// 破了紀錄
				highScore = DestroyBall.countBall;
				newPic.gameObject.SetActive (true);
				PlayerPrefs.SetFloat ("highScore", highScore);

				PlayGame.instance.SubmitScore ((int)PlayerPrefs.GetFloat ("highScore"));

				highScoreText.text = highScore.ToString ();
			} else { // 沒破紀錄
				// Only while isAD is still true: within 10 of the best it stays on; more than 10
				// below, Random.Range(1, 4) yields 1, 2 or 3 and only 3 keeps the offer, a 1-in-3
				// chance.
				if (highScore - DestroyBall.countBall <= 10f && isAD) {
					isAD = true;
				} else if (highScore - DestroyBall.countBall > 10f && isAD) {
					if (Random.Range (1, 4) % 3 == 0) {
						isAD = true;
					} else {
						isAD = false;
					}
				}
			}
			TransitionEffects ();

			// Ad path: the revive offer page opens after 0.8 s with its countdown. The round's
			// count is not added to totalBall here; Skip adds it if the player declines.
			if (isAD && Advertisement.IsReady ()) {
				
				StartCoroutine (delayPage (0.8f, AdPage, true, false));

				StartCoroutine (AdCountDown ());
				endPage.GetChild (3).GetComponent<Button> ().interactable = true;
				isAD = false;
			} else {
				// No-ad path: counts a death toward the interstitial, banks the round's count into
				// the saved total and shows the end page.
				DeathAds ();

				totalBall += DestroyBall.countBall;
				PlayerPrefs.SetFloat ("totalBall", totalBall);

				totalBallText.text = totalBall.ToString ();

				StartCoroutine (delayPage (0.8f, endPage, true, false));
				promocontroller.EnableADs ();

				GameAnalytics.NewProgressionEvent (GAProgressionStatus.Complete, "game", (int)DestroyBall.countBall);

				print (rateCount);
				// Shows the rating prompt on every fifth started round (5, 10, 15, …); a count of
				// 0 is excluded.
				if(rateCount % 5 == 0 && rateCount>1){
					ratecontroller.EnableRate ();
				}


				PlayGame.instance.UnlockFiveGames ();

				ScoreCounting.counting = true;
				Debug.Log (totalBall);
			}


			ScoreCounting.timer = 0;

			grayScaleScript.textureRamp = null;
			grayScaleScript.enabled = false;
			dizzy = false;
			vortexScript.enabled = false;
			vortex = false;
			grayScaleScript.enabled = false;
			edgeDetectionScript.enabled = false;

			// effectSign children 0-5 are the six status signs; all are hidden so the next round
			// starts clean.
			for (int i = 0; i < 6; i++) {
				effectSign.GetChild (i).gameObject.SetActive (false);
			}

			lowHealth.enabled = false;
			warning.enabled = false;
			SoundManager.StopSound ();
			bgm.mute = false;
			AnimationScript.animIndex = 0;

			Destroy (GameObject.FindGameObjectWithTag ("particle"));
			stopT = false;
			stopWaitT = 0;
			// 12 is the normal speed that every speed check in Update compares against.
			Controller.moveSpeed = 12f;
			black = false;

			// 計時結束
			start = false;
		}

		// 生命不足警告
		if (fow.viewRadius < 10f && fow.viewRadius > 0f) {
			lowHealth.enabled = true;
			if (Time.timeScale == 0) {
				warning.enabled = false;
			} else {
				warning.enabled = true;
			}
			// PingPong(Time.time, 0.35) swings between 0 and 0.35, so the alpha moves between 0.5
			// and 0.675.
			lowHealth.color = Color.Lerp (new Color (1f, 1f, 1f, 0.5f), new Color (1f, 1f, 1f, 1f), Mathf.PingPong (Time.time, 0.35f));
		} else {
			lowHealth.enabled = false;
			warning.enabled = false;
		}

		if (hyper) {
			effects.GetChild (3).gameObject.SetActive (true);
			hyperTime += Time.deltaTime;
			if (hyperTime > 2f) {
				effects.GetChild (3).gameObject.SetActive (false);
				hyperTime = 0;
				hyper = false;
			}
		}

		// 速度改變與特效播放
		if (Controller.moveSpeed != 12f) {
			waitT += Time.deltaTime;
			if (Controller.moveSpeed > 12f) {
				if (Controller.moveSpeed == 15f) {
					bgm.pitch = 1.2f;
				} else if (Controller.moveSpeed == 20f) {
					bgm.pitch = 1.4f;
				} else if (Controller.moveSpeed == 27f) {
					bgm.pitch = 1.8f;
				}
				SoundManager.Faster ();
				effectSign.GetChild (1).gameObject.SetActive (true);
				effectSign.GetChild (2).gameObject.SetActive (false);
			}
			if (Controller.moveSpeed < 12f) {
				bgm.pitch = 0.5f;
				SoundManager.Slower ();
				effectSign.GetChild (1).gameObject.SetActive (false);
				effectSign.GetChild (2).gameObject.SetActive (true);
			}

			if (waitT >= 4.5f) {
				waitT = 0;
				Controller.moveSpeed = 12f;
				effectSign.GetChild (1).gameObject.SetActive (false);
				effectSign.GetChild (2).gameObject.SetActive (false);
				// When the speed effect ends, the animation falls back to whichever sign is still
				// lit: stop first, then any screen effect.
				if (effectSign.GetChild (0).gameObject.activeInHierarchy) {
					AnimationScript.animIndex = 6;
				} else if (effectSign.GetChild (4).gameObject.activeInHierarchy || effectSign.GetChild (3).gameObject.activeInHierarchy || effectSign.GetChild (5).gameObject.activeInHierarchy) {
					AnimationScript.animIndex = 7;
				} else {
					AnimationScript.animIndex = 0;
				}
			}
		}
		// Normal pitch is restored only when no stop is running, since a stop handles the music
		// itself.
		if (Controller.moveSpeed == 12f) {
			if (!stopT) {
				bgm.pitch = 1f;
				SoundManager.Normal ();
			}
			effectSign.GetChild (1).gameObject.SetActive (false);
			effectSign.GetChild (2).gameObject.SetActive (false);
		}


		// 破十個與負五個特效
		if (dizzy || vortex || black) {
			effectWaitT += Time.deltaTime;
			// Music is muted while an effect runs but stays audible on the pause screen.
			if (Time.timeScale == 0) {
				bgm.mute = false;
			} else {
				bgm.mute = true;
			}
			if (dizzy) {
				vortexScript.enabled = false;
				vortex = false;
				grayScaleScript.enabled = false;
				edgeDetectionScript.enabled = false;
				black = false;

				grayScaleScript.enabled = true;
				grayScaleScript.textureRamp = rampTexture;
				// PingPong(Time.time, 1) goes 0→1→0 over 2 seconds, so the ramp offset sweeps from
				// -1 to 1 and back.
				grayScaleScript.rampOffset = Mathf.Lerp (-1f, 1f, Mathf.PingPong (Time.time, 1f));
				effectSign.GetChild (3).gameObject.SetActive (true);
				effectSign.GetChild (4).gameObject.SetActive (false);
				effectSign.GetChild (5).gameObject.SetActive (false);
			}
			if (vortex) {
				grayScaleScript.textureRamp = null;
				grayScaleScript.enabled = false;
				dizzy = false;
				grayScaleScript.enabled = false;
				edgeDetectionScript.enabled = false;
				black = false;

				vortexScript.enabled = true;
				effectSign.GetChild (3).gameObject.SetActive (false);
				effectSign.GetChild (4).gameObject.SetActive (false);
				effectSign.GetChild (5).gameObject.SetActive (true);
			}
			if (black) {
				grayScaleScript.textureRamp = null;
				grayScaleScript.enabled = false;
				dizzy = false;
				vortexScript.enabled = false;
				vortex = false;

				grayScaleScript.enabled = true;
				grayScaleScript.rampOffset = 0.02f;
				edgeDetectionScript.enabled = true;
				effectSign.GetChild (3).gameObject.SetActive (false);
				effectSign.GetChild (4).gameObject.SetActive (true);
				effectSign.GetChild (5).gameObject.SetActive (false);
			}
			// Ends whichever screen effect is running after 4.5 s and picks the animation from any
			// speed or stop sign still lit.
			if (effectWaitT >= 4.5f) {
				effectWaitT = 0;
				bgm.mute = false;
				effectSign.GetChild (3).gameObject.SetActive (false);
				effectSign.GetChild (4).gameObject.SetActive (false);
				effectSign.GetChild (5).gameObject.SetActive (false);
				if (effectSign.GetChild (1).gameObject.activeInHierarchy) {
					if (Controller.moveSpeed == 15f) {
						AnimationScript.animIndex = 4;
					} else if (Controller.moveSpeed == 20f) {
						AnimationScript.animIndex = 8;
					} else if (Controller.moveSpeed == 27f) {
						AnimationScript.animIndex = 9;
					}
				} else if (effectSign.GetChild (2).gameObject.activeInHierarchy) {
					AnimationScript.animIndex = 5;
				} else if (effectSign.GetChild (0).gameObject.activeInHierarchy) {
					AnimationScript.animIndex = 6;
				} else {
					AnimationScript.animIndex = 0;
				}


				grayScaleScript.textureRamp = null;
				grayScaleScript.enabled = false;
				dizzy = false;
				vortexScript.enabled = false;
				vortex = false;
				grayScaleScript.enabled = false;
				edgeDetectionScript.enabled = false;
				black = false;
			}
		}

		// sound control
		SoundManager.EffectsPause ();
		if (Time.timeScale == 0) {
			bgm.pitch = 1f;
			bgm.volume = 0.13f;
		} else {
			bgm.volume = 0.477f;
		}

		// 解開事件
		if (DestroyBall.countBall < 30f) {
			unlockText.text = (30f - DestroyBall.countBall).ToString ();
		}
		// Exact float comparisons, so unlockA appears only on the frame the count is exactly 30
		// and hides again at exactly 45.
		if (DestroyBall.countBall == 30f) {
			unlockA.gameObject.SetActive (true);
		}
		if (DestroyBall.countBall == 45f) {
			unlockA.gameObject.SetActive (false);
		}

		if (DestroyBall.countBall >= 30f) {
			level = 2f;

			unlockText.text = (100f - DestroyBall.countBall).ToString ();
			effects.GetChild (1).gameObject.SetActive (true);
		}
		if (DestroyBall.countBall >= 100f) {
			level = 10f;
			unlockA.gameObject.SetActive (true);
			effects.GetChild (2).gameObject.SetActive (true);
			unlockText.transform.parent.gameObject.SetActive (false);
		}
		// As the level rises the walls drop, opening the larger areas that spawnBalls then samples
		// from.
		if (level >= 2f) {
			wall.transform.GetChild (0).gameObject.SetActive (false);
		}
		if (level >= 10f) {
			wall.transform.GetChild (1).gameObject.SetActive (false);
		}

		if (DestroyBall.countBall == 50f) {
			PlayGame.instance.Unlock50Pts ();
		}
		if (DestroyBall.countBall == 120f) {
			PlayGame.instance.Unlock120Pts ();
		}
		if (DestroyBall.countBall == 500f) {
			PlayGame.instance.Unlock500Pts ();
		}
		if (PlayGame.instance.countVisual == 20) {
			PlayGame.instance.Unlock20Visual ();
		}
		// Unlocks the achievement only when every entry of boolArray is true.
		if (PlayGame.instance.boolArray.All (b => b)) {
			PlayGame.instance.UnlockEatAllBall ();
		}
	}

	/// <summary>
	/// Shows an interstitial on every third death that ends without the revive offer, then starts
	/// counting again.
	/// </summary>
	void DeathAds(){
		Deaths++;
		if (Deaths >= ShowAdAfterDeaths) {
			Advertisement.Show ();
			Deaths = 0;
		}
	}


	/// <summary>
	/// Caps come from levelOfBall each pass, so a level change takes effect on the next pass.
	/// Example: at level 1 the normal-ball cap is 15, so an empty field fills in 15 passes, about 3
	/// s.
	/// </summary>
	IEnumerator spawnAtOnce (float time)
	{
		while (true) {

			if (holder.childCount < levelOfBall (balls [0], level)) {

				spawnBalls (balls [0]);
			}
			if (plusHolder.childCount < levelOfBall (balls [1], level)) {
				spawnBalls (balls [1]);
			}
			if (minusHolder.childCount < levelOfBall (balls [2], level)) {
				spawnBalls (balls [2]);
			}
			if (spUpHolder.childCount < levelOfBall (balls [3], level)) {
				spawnBalls (balls [3]);
			}
			if (spDownHolder.childCount < levelOfBall (balls [4], level)) {
				spawnBalls (balls [4]);
			}
			if (stopHolder.childCount < levelOfBall (balls [5], level)) {
				spawnBalls (balls [5]);
			}
			if (dizzyHolder.childCount < levelOfBall (balls [6], level)) {
				spawnBalls (balls [6]);
			}
			if (blackwhiteHolder.childCount < levelOfBall (balls [7], level)) {
				spawnBalls (balls [7]);
			}
			if (vortexHolder.childCount < levelOfBall (balls [8], level)) {
				spawnBalls (balls [8]);
			}
			yield return new WaitForSeconds (time);
		}
	}

	/// <summary>
	/// Clears every spawned ball and the tagged special balls before a new round; Destroy takes
	/// effect at the end of the frame.
	/// </summary>
	void DestroyChild ()
	{
		// 遊戲結束
		// 刪除所有正常npc
		foreach (Transform child in holder) {
			GameObject.Destroy (child.gameObject);
		}
		foreach (Transform child in plusHolder) {
			GameObject.Destroy (child.gameObject);
		}
		foreach (Transform child in minusHolder) {
			GameObject.Destroy (child.gameObject);
		}
		foreach (Transform child in spUpHolder) {
			GameObject.Destroy (child.gameObject);
		}
		foreach (Transform child in spDownHolder) {
			GameObject.Destroy (child.gameObject);
		}
		foreach (Transform child in stopHolder) {
			GameObject.Destroy (child.gameObject);
		}
		foreach (Transform child in dizzyHolder) {
			GameObject.Destroy (child.gameObject);
		}
		foreach (Transform child in blackwhiteHolder) {
			GameObject.Destroy (child.gameObject);
		}
		foreach (Transform child in vortexHolder) {
			GameObject.Destroy (child.gameObject);
		}

		// 消滅特殊物件
		foreach (GameObject child in GameObject.FindGameObjectsWithTag("special")) {
			GameObject.Destroy (child);
		}
	}

	/// <summary>
	/// Covers the screen, then uncovers it after 0.8 s of real time. Most delayPage calls use the
	/// same 0.8 s, so page swaps happen while the screen is covered.
	/// </summary>
	public void TransitionEffects ()
	{
		ProCamera2DTransitionsFX.Instance.TransitionExit ();
		StartCoroutine (delayTransitionEffects(0.8f));
	}

	IEnumerator delayTransitionEffects(float delay){
		yield return new WaitForSecondsRealtime (delay);
		ProCamera2DTransitionsFX.Instance.TransitionEnter ();
	}

	/// <summary>
	/// startTime is taken at the real start, after the countdown, so t counts from zero here.
	/// </summary>
	IEnumerator delayStart (float t)
	{
		yield return new WaitForSecondsRealtime (t);
		startTime = Time.time;
		start = true;
		GameAnalytics.NewProgressionEvent (GAProgressionStatus.Start, "game");
	}

	/// <summary>
	/// Restores time after 2.9 s of real time, the same delay delayStart uses after Timer.
	/// </summary>
	IEnumerator delayResume(){
		yield return new WaitForSecondsRealtime (2.9f);
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Starts a round. time is parsed as the round length in seconds, e.g. "60" gives a radius of
	/// 60. Level is set to 1 before DestroyChild, so spawnAtOnce refills with level-1 caps in the
	/// smallest area.
	/// </summary>
	public void Timer (string time)
	{
		rateCount ++;
		PlayerPrefs.SetInt ("ratecount", rateCount);

		Time.timeScale = 1f;

		limitTime = float.Parse (time);
		fow.viewRadius = limitTime;

		timeText.text = fow.viewRadius.ToString ("f2");

		DestroyBall.countBall = 0;
		ballText.text = DestroyBall.countBall.ToString ();

		totalBallCounter.timer = PlayerPrefs.GetFloat ("totalBall");

		level = 1;

		stopT = false;
		waitT = 0;
		stopWaitT = 0;
		effectWaitT = 0;
		timeControl = 0f;
		newTimeControl = 0f;

		AnimationScript.animIndex = 0;
		Controller.moveSpeed = 12f;

		wall.transform.GetChild (0).gameObject.SetActive (true);
		wall.transform.GetChild (1).gameObject.SetActive (true);

		effects.GetChild (1).gameObject.SetActive (false);
		effects.GetChild (2).gameObject.SetActive (false);
		isAD = true;
		unlockText.transform.parent.gameObject.SetActive (true);
		unlockText.text = (30f - DestroyBall.countBall).ToString ();
		unlockA.gameObject.SetActive (false);


		effectSign.GetChild (0).gameObject.SetActive (false);
		effectSign.GetChild (1).gameObject.SetActive (false);
		effectSign.GetChild (2).gameObject.SetActive (false);
		effectSign.GetChild (3).gameObject.SetActive (false);
		effectSign.GetChild (4).gameObject.SetActive (false);
		effectSign.GetChild (5).gameObject.SetActive (false);
		lowHealth.enabled = false;

		grayScaleScript.textureRamp = null;
		grayScaleScript.enabled = false;
		dizzy = false;
		vortexScript.enabled = false;
		vortex = false;
		grayScaleScript.enabled = false;
		edgeDetectionScript.enabled = false;
		black = false;

		ScoreCounting.counting = false;
		totalBallCounter.totalCounting = false;

		StartCoroutine (delayPage (0.8f, homePage, false, true));
		StartCoroutine (delayPage (0.8f, endPage, false, true));
		StartCoroutine (delayStart (2.9f));
		StartCoroutine (delayPage (0.8f, newPic, false, true));

		DestroyChild ();
		player.position = new Vector3 (-9.7f, 1.6f, 4.8f);
		player.rotation = Quaternion.identity;
		specialSpawn ();

	}

	/// <summary>
	/// Realtime wait, so pages still switch while Time.timeScale is 0. isCount also shows or hides
	/// the countdown animation.
	/// </summary>
	IEnumerator delayPage (float delay, Transform page, bool isActive, bool isCount)
	{
		yield return new WaitForSecondsRealtime (delay);
		page.gameObject.SetActive (isActive);
		countAnim.SetActive (isCount);
	}

	public void countDownSound(){
		bgm.PlayOneShot (Resources.Load<AudioClip> ("Audio/countdown"));
	}

	/// <summary>
	/// Counts 6, 5, … 0, seven steps of 0.9 s of scaled time. At 0 both ad buttons are disabled,
	/// and if the ad page is still up after the loop, Skip runs.
	/// </summary>
	IEnumerator AdCountDown(float adTime = 6f){
		adCurrentTime = adTime;
		while (adCurrentTime >= 0f) {
			AdCountText.text = adCurrentTime.ToString ("0");
			if (!endPage.gameObject.activeInHierarchy && AdPage.gameObject.activeInHierarchy) {
				countDownSound ();
			}
			if (adCurrentTime == 0f) {
				AdPage.GetChild (3).GetComponent<Button> ().interactable = false;
				AdPage.GetChild (4).GetComponent<Button> ().interactable = false;
			} else {
				AdPage.GetChild (3).GetComponent<Button> ().interactable = true;
				AdPage.GetChild (4).GetComponent<Button> ().interactable = true;
			}
			yield return new WaitForSeconds (0.9f);
			adCurrentTime--;
		}
		if (!endPage.gameObject.activeInHierarchy && AdPage.gameObject.activeInHierarchy) {
			TransitionEffects ();
			Skip ();
		}
	}

	/// <summary>
	/// Time freezes at once, but the page appears only after the 0.8 s realtime delay.
	/// </summary>
	public void Pause ()
	{
		StartCoroutine (delayPage (0.8f, PausePage, true, false));
		Time.timeScale = 0f;
	}

	/// <summary>
	/// The page closes with the countdown animation, and time resumes 2.9 s later.
	/// </summary>
	public void Resume ()
	{
		StartCoroutine (delayPage (0.8f, PausePage, false, true));
		StartCoroutine (delayResume ());
	}

	/// <summary>
	/// Clearing start stops Update's round logic, but spawnAtOnce keeps running behind the home
	/// page.
	/// </summary>
	public void Home ()
	{
		Time.timeScale = 1;
		bgm.volume = 0.477f;
		bgm.mute = false;
		SoundManager.StopSound ();
		start = false;
		StartCoroutine(delayPage(0.8f, endPage, false, false));
		StartCoroutine(delayPage(0.8f, PausePage, false, false));
		StartCoroutine(delayPage(0.8f, homePage, true, false));
	}

	/// <summary>
	/// Disables the revive button first so each end allows one revive attempt; the outcome arrives
	/// in HandleShowResult.
	/// </summary>
	public void ShowRewardAd() {
		GameAnalytics.NewDesignEvent("Revive");
		endPage.GetChild (3).GetComponent<Button>().interactable = false;
		ScoreCounting.counting = false;
		ShowOptions options = new ShowOptions();
		options.resultCallback = HandleShowResult;
		if (Advertisement.IsReady())
		{
			Advertisement.Show("rewardedVideo", options);
		}

		
	}

	public void Button(){
		bgm.PlayOneShot (Resources.Load<AudioClip>("Audio/button"));
	}

	/// <summary>
	/// Counts only a real close from the open state, keeping ExchangeButton's parity in step.
	/// </summary>
	public void BackExchange(){
		if (exchangeThing.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("open")) {
			exchangeThing.GetComponent<Animator> ().Play ("close", 0, 0);
			exchangeCount ++;
		}
		exchangeText.enabled = false;
	}

	/// <summary>
	/// Odd counts open the panel and even counts close it.
	/// </summary>
	public void ExchangeButton(){
		exchangeCount ++;
		if (exchangeCount % 2 != 0) {
			exchangeThing.GetComponent<Animator> ().Play ("open", 0, 0);
			exchangeText.text = "";
			exchangeText.enabled = true;
		} else {
			exchangeThing.GetComponent<Animator> ().Play ("close", 0, 0);
			exchangeText.enabled = false;
		}
	}


	/// <summary>
	/// Only a finished video revives. The round resumes with 30 s after 1.8 s, and the ball count
	/// is kept because nothing resets it here. Skipped or failed results only log, leaving the
	/// current pages as they are.
	/// </summary>
	private void HandleShowResult(ShowResult result)
	{
		if (result == ShowResult.Finished)
		{
			StartCoroutine (delayPage(0.3f, AdPage, false, true));
			StartCoroutine (delayStart (1.8f));
			limitTime = 30f;
			fow.viewRadius = 30f;
			timeText.text = fow.viewRadius.ToString ("f2");
			stopT = false;
			timeControl = 0f;
			newTimeControl = 0f;
			Time.timeScale = 1;
			endPage.gameObject.SetActive (false);
			AdPage.gameObject.SetActive (false);
			endPage.GetChild (3).GetComponent<Button> ().interactable = false;

			//====================
			//UNLOCK REVIVE
			//=====================
			PlayGame.instance.UnlockRevive20();
			PlayGame.instance.UnlockRevive5();
		}
		else if (result == ShowResult.Skipped)
		{
			Debug.LogWarning("Video Skipped");
		}
		else if (result == ShowResult.Failed)
		{
			Debug.LogError("video Failed");
		}
	}

	/// <summary>
	/// Opens or closes the intro page after the usual 0.8 s delay.
	/// </summary>
	public void Intro (bool isOpened)
	{
		if (isOpened) {
			StartCoroutine(delayPage(0.8f, introPage, true, false));
		} else {
			StartCoroutine(delayPage(0.8f, introPage, false, false));
		}
	}

	/// <summary>
	/// Opens or closes the character page after the usual 0.8 s delay.
	/// </summary>
	public void Character (bool isOpened)
	{
		if (isOpened) {
			StartCoroutine (delayPage (0.8f, CharacterPage, true, false));
		} else {
			StartCoroutine (delayPage (0.8f, CharacterPage, false, false));
		}
	}

	/// <summary>
	/// Declining the revive banks the round's count like the no-ad end path, but without counting a
	/// death or sending the analytics event.
	/// </summary>
	public void Skip(){
		StartCoroutine (delayPage (0.8f, AdPage, false, false));
		StartCoroutine (delayPage (0.8f, endPage, true, false));
		endPage.GetChild (3).GetComponent<Button>().interactable = true;
		totalBall += DestroyBall.countBall;
		PlayerPrefs.SetFloat ("totalBall", totalBall);
		PlayGame.instance.UnlockFiveGames ();
		ScoreCounting.counting = true;
	}

	//GPGS
	public void LeaderBoard(){
		PlayGame.instance.ShowScore ();
	}
	public void Achievement(){
		PlayGame.instance.ShowAchievement ();
	}


	/// <summary>
	/// Level 1 gives 15 normal, 2 minus, 1 plus, 1 speed-up, 2 speed-down and 0 of each of the last
	/// four kinds, since they use level - 1. Level 10 gives 180 normal, 20 minus, 9 stop and 18 of
	/// each of the other three level - 1 kinds.
	/// </summary>
	float levelOfBall (GameObject obj, float currentLevel)
	{
		switch (obj.transform.tag) {
		case "minus":
			ballCount = 2f * currentLevel;
			break;
		case "plus":
			ballCount = 1f * currentLevel;
			break;
		case "speedUp":
			ballCount = 1f * currentLevel;
			break;
		case "speedDown":
			ballCount = 2f * currentLevel;
			break;
		case "stop":
			ballCount = 1f * (currentLevel - 1f);
			break;
		case "dizzy":
			ballCount = 2f * (currentLevel - 1f);
			break;
		case "blackwhite":
			ballCount = 2f * (currentLevel - 1f);
			break;
		case "vortex":
			ballCount = 2f * (currentLevel - 1f);
			break;
		default:
			if (currentLevel < 10f) {
				ballCount = 15f * currentLevel;
			} else {
				ballCount = 18f * currentLevel;
			}
			break;
		}
		return ballCount;
	}

	/// <summary>
	/// Samples random XZ points inside the level's area until one clears notSpawnOverlap. After 51
	/// failed tries it still spawns at the last sample.
	/// </summary>
	void spawnBalls (GameObject obj)
	{
		bool flag = false;
		Vector3 spawnPos = new Vector3 (0, 0, 0);
		int tryCount = 0;

		float posX = 0f;
		float posZ = 0f;

		while (!flag) {
			// Level 1 uses the small central area, levels 2-9 a wider one and level 10 the whole
			// field.
			if (level <= 1f) {
				posX = Random.Range (-30f, 10f);
				posZ = Random.Range (-10f, 32f);
			} else if (level >= 2f && level < 10f) {
				posX = Random.Range (-45f, 45f);
				posZ = Random.Range (-53f, 70f);
			} else if (level >= 10f) {
				posX = Random.Range (-155f, 155f);
				posZ = Random.Range (-105f, 95f);
			}
			spawnPos = new Vector3 (posX, 1, posZ);
			flag = notSpawnOverlap (spawnPos);
			if (flag) {
				break;
			}
			tryCount++;
			if (tryCount > 50) {
				break;
			}
		}

		GameObject objs = Instantiate (obj, spawnPos, obj.transform.rotation);
		// A prefab whose name is not listed stays at the scene root and is counted by no holder.
		switch (obj.name) {
		case "Target":
			objs.transform.parent = holder;
			break;
		case "plusTarget":
			objs.transform.parent = plusHolder;
			break;
		case "minusTarget":
			objs.transform.parent = minusHolder;
			break;
		case "speedUpTarget":
			objs.transform.parent = spUpHolder;
			break;
		case "speedDownTarget":
			objs.transform.parent = spDownHolder;
			break;
		case "stopTarget":
			objs.transform.parent = stopHolder;
			break;
		case "DizzyLightTarget":
			objs.transform.parent = dizzyHolder;
			break;
		case "BlackWhiteTarget":
			objs.transform.parent = blackwhiteHolder;
			break;
		case "VortexTarget":
			objs.transform.parent = vortexHolder;
			break;
		}
	}
	/// <summary>
	/// Refreshes the colliders around this spawner, then rejects the point if it falls inside any
	/// collider's XZ box widened by 1.2 on each side. Example: centre x 5 with extent 0.5 rejects x
	/// from 3.3 to 6.7; height is ignored.
	/// </summary>
	bool notSpawnOverlap (Vector3 spawnPos)
	{
		colliders = Physics.OverlapSphere (transform.position, radius, mask);
		for (int i = 0; i < colliders.Length; i++) {
			Vector3 centerPoints = colliders [i].bounds.center;
			float width = colliders [i].bounds.extents.x + 1.2f;
			float height = colliders [i].bounds.extents.z + 1.2f;

			float leftExtents = centerPoints.x - width;
			float rightExtents = centerPoints.x + width;
			float downExtents = centerPoints.z - height;
			float topExtents = centerPoints.z + height;

			if (spawnPos.x >= leftExtents && spawnPos.x <= rightExtents && spawnPos.z >= downExtents && spawnPos.z <= topExtents) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Integer Random.Range excludes its maximum, so one ball goes to spot 0 or 1 and one to spot
	/// 2, 3 or 4.
	/// </summary>
	void specialSpawn ()
	{
		int ballPosL = Random.Range (0, 2);
		int ballPosS = Random.Range (2, 5);

		Instantiate (specialBall, specialSpots.GetChild (ballPosL).position, transform.rotation);
		Instantiate (specialBall, specialSpots.GetChild (ballPosS).position, transform.rotation);
	}

	/// <summary>
	/// Draws the overlap-query sphere in the editor.
	/// </summary>
	void OnDrawGizmos ()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere (transform.position, radius);
	}
}
