/*
 * Runs the in-level 3D menu: the bomb box and delay rule (each in a landscape and a portrait
 * copy), the pause, help, win and lose panels, and the loading screens. Awake stores the single
 * live instance in a static field so that static entry points such as SetMode, LevelEnd and
 * SetBombCount can reach it, and OnDestroy clears it. Each mode change runs as a coroutine through
 * _SetMode. It sets _waiting while panels animate and then sets _layer, which is the physics layer
 * that taps are raycast against and the key for the Escape action. Each frame Update first applies
 * any orientation change, then turns Escape and taps into ClickButton coroutines, which route by
 * object name to modes or LevelGame calls.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class GameMenu : Base3dMenu
{
	/// <summary>
	/// Static methods that test this for null do nothing when no menu exists. IsWaiting, LevelEnd
	/// and DoubleClick use it directly, so they need a live menu.
	/// </summary>
	private static GameMenu _gameMenu;
	/// <summary>
	/// Found once in Awake. It receives the explode, next, skip and retry calls.
	/// </summary>
	private static LevelGame _level;
	
	/// <summary>
	/// Each _hor/_ver pair is the same element for landscape and portrait. _SetOrientation moves
	/// the copy for the inactive orientation onto layer 31.
	/// </summary>
	[HideInInspector] public GameObject box_hor;
	[HideInInspector] public GameObject box_ver;
	[HideInInspector] public GameObject boxUp_hor;
	[HideInInspector] public GameObject boxUp_ver;
	[HideInInspector] public GameObject delay_hor;
	[HideInInspector] public GameObject delay_ver;
	[HideInInspector] public GameObject rule_hor;
	[HideInInspector] public GameObject rule_ver;
	[HideInInspector] public GameObject[] bombGlows_hor;
	[HideInInspector] public GameObject[] bombGlows_ver;
	[HideInInspector] public TextMesh[] bombCount_hor;
	[HideInInspector] public TextMesh[] bombCount_ver;
	
	[HideInInspector] public GameObject pause;
	[HideInInspector] public GameObject[] loading;
	
	[HideInInspector] public GameObject help;
	[HideInInspector] public MeshFilter[] buttonHelp;
	[HideInInspector] public Mesh[] buttonHelpMeshes;
	[HideInInspector] public MeshFilter infoHelp;
	[HideInInspector] public Mesh[] infoHelpMeshes;
	[HideInInspector] public GameObject continueText;
	private Animation pauseAnim;
	private Animation helpAnim;
	
	[HideInInspector] public GameObject end;
	private Animation endAnim;
	[HideInInspector] public GameObject endLoose;
	private Animation endLooseAnim;
	[HideInInspector] public MeshFilter next;
	[HideInInspector] public Mesh[] nextMeshes;
	
	public MeshFilter[] caption;
	public Mesh[] captionMeshes;
	[HideInInspector] public Renderer[] stars;
	[HideInInspector] public TextMesh[] scores;
	[HideInInspector] public Renderer grid;
	[HideInInspector] public Material[] gridMaterials;
	[HideInInspector] public Renderer[] symbols;
	[HideInInspector] public Material[] symbolMaterials;
	[HideInInspector] public TextMesh[] boxText;
	[HideInInspector] public MeshFilter twitter;
	[HideInInspector] public Mesh[] twitterMeshes;
	[HideInInspector] public MeshFilter facebook;
	[HideInInspector] public Mesh[] facebookMeshes;
	
	public GameObject SkipText;
	
	private bool _waitingForEnd;
	
	/// <summary>
	/// Update sets this to true every frame. It is cleared again when a tap hits a button or the
	/// rule, or while a rule drag is in progress.
	/// </summary>
	private static bool _canCameraUpdate = true;
	/// <summary>
	/// Holds the orientation last applied. Start inverts it so that the first _SetOrientation call
	/// cannot return early.
	/// </summary>
	private bool _isCurrentOrientationHorisontal = true;
	private ScreenOrientation _newOrientation = ScreenOrientation.LandscapeLeft;
	/// <summary>
	/// PlayAnim(Animation, int, float) indexes this one-based: 1 gives "menu_game_1", and 7 gives
	/// "game_rule".
	/// </summary>
	private static readonly string[] AnimName = new String[] { "menu_game_1", "menu_game_2", "menu_game_3", "button_click", "switcher_on", "switcher_off", "game_rule" };
	/// <summary>
	/// LevelEnd sets this to the high score when the level score is above zero, and otherwise to 0.
	/// </summary>
	private static int _lastScore;
	private static float _offset;
	/// <summary>
	/// 0 means no rule drag. Otherwise it holds the screen coordinate where a press on RULE began:
	/// y in portrait, x in landscape.
	/// </summary>
	private float _startPos;
	private int _maxDelay;
	
	public GameObject aerobombButton;

	private BOMB_TYPE _oldBombType;
	
	public static void StartSetupBomb() { SetMode(MENU_MODE.SETUP); }
	/// <summary>
	/// Starts the transition without waiting for it, and does nothing when no menu exists.
	/// </summary>
	public static void SetMode(MENU_MODE mode) { if (_gameMenu) _gameMenu.StartCoroutine(_gameMenu._SetMode(mode)); }
	
	public static bool CanCameraUpdate() { return _canCameraUpdate; }
	public static bool IsWaiting() { return _gameMenu._waiting || _gameMenu.help.active || _gameMenu.pause.active; }
	/// <summary>
	/// counts needs at least four entries. The same value goes to both orientation copies.
	/// </summary>
	public static void SetBombCount(int[] counts)
	{
		if (_gameMenu)
			for (int i = 0; i < 4; i++) 
			{
				_gameMenu.bombCount_hor[i].text = counts[i].ToString("0");
				_gameMenu.bombCount_ver[i].text = counts[i].ToString("0");
			}
	}
	
	/// <summary>
	/// Always returns false. On a win, star i is lit when i &lt; starCount, so WinLevel's starCount
	/// 1 (passed on as 2) lights two stars. On a loss, the boxes show activated/total counts: green
	/// 3 of 4 reads "3/4" with material 1. Green gets material 0 only when all are activated, and
	/// red only when none are.
	/// </summary>
	public static bool LevelEnd(bool complete, int[] scores, int starCount)
	{
		_gameMenu.twitter.mesh = _gameMenu.twitterMeshes[1];
		_gameMenu.facebook.mesh = _gameMenu.facebookMeshes[1];
		if (complete) 
		{
			for (int i = 0; i < 3; i++)
				_gameMenu.stars[i].enabled = complete && i < starCount;
			
			if (scores[0] > 0)
				_lastScore = scores[1];
			else
				_lastScore = 0;
			
			SetMode(MENU_MODE.END);
		}
		else 
		{
			AcivatedStruct acivatedCount = ZoneClass.GetActivatedCount();
			_gameMenu.boxText[0].text = acivatedCount.greenActivatedCount + "/" + acivatedCount.greenCount;
			_gameMenu.symbols[0].material = _gameMenu.symbolMaterials[acivatedCount.greenActivatedCount == acivatedCount.greenCount ? 0 : 1];
			_gameMenu.boxText[1].text = acivatedCount.redActivatedCount + "/" + acivatedCount.redCount;
			_gameMenu.symbols[1].material = _gameMenu.symbolMaterials[acivatedCount.redActivatedCount == 0 ? 0 : 1];
			SetMode(MENU_MODE.END_LOOSE);
		}
		return false;
	}
	
	private void SetDelayVisibility()
	{
		if (_isCurrentOrientationHorisontal) SetLayerRecursively(delay_ver, 31);
		else SetLayerRecursively(delay_hor, 31);
	}
	
	/// <summary>
	/// Returns at once unless RotateScreen4.isHorisontal differs from the last applied value.
	/// Otherwise the active copies go to layers 9 (box, loading) and 8 (boxUp), and the inactive
	/// copies go to 31.
	/// </summary>
	private void _SetOrientation()
	{
		if (_isCurrentOrientationHorisontal == RotateScreen4.isHorisontal) 
			return;
		
		_isCurrentOrientationHorisontal = RotateScreen4.isHorisontal;
		if (_isCurrentOrientationHorisontal)
		{
			SetLayerRecursively(box_hor, 9);
			SetLayerRecursively(box_ver, 31);
			SetLayerRecursively(boxUp_hor, 8);
			SetLayerRecursively(boxUp_ver, 31);
			SetLayerRecursively(loading[0], 9);
			SetLayerRecursively(loading[1], 31);
			camera.fieldOfView = 41.5f;
		}
		else
		{
			SetLayerRecursively(box_hor, 31);
			SetLayerRecursively(box_ver, 9);
			SetLayerRecursively(boxUp_hor, 31);
			SetLayerRecursively(boxUp_ver, 8);
			SetLayerRecursively(loading[0], 31);
			SetLayerRecursively(loading[1], 9);
			
			float planeWidth = camera.aspect;
			if(planeWidth > 1)
				planeWidth = 1/planeWidth;
			const float halfFieldOfView = 0.36215582f;
			// halfFieldOfView is half of 41.5 degrees in radians, so in portrait the narrower side
			// keeps the 41.5 degree span that landscape uses. Example: 16:9 gives planeWidth 0.5625
			// and a field of view of about 67.9 degrees.
			camera.fieldOfView = 2.0f*Mathf.Atan(Mathf.Tan(halfFieldOfView)/planeWidth)*Mathf.Rad2Deg;
		}
		
		SetDelayVisibility();
		// The animations are cached here, and Start always reaches this point. The ShowHide
		// coroutines read these fields, so they need Start to have run first.
		pauseAnim = pause.animation;
		endAnim = end.animation;
		endLooseAnim = endLoose.animation;
		helpAnim = help.animation;
	}
	
	public static float GetOffset() { return _offset; }
	/// <summary>
	/// Resets the statics so that later static calls find no menu and the camera is not left
	/// blocked.
	/// </summary>
	public override void OnDestroy()
	{
		_canCameraUpdate = true;
		_gameMenu = null;
		_level = null;
	}
	
	public override void Awake()
	{
		// 7 selects "game_rule", started on both copies with speed 0.
		const int ruleAnim = 7;
		_canCameraUpdate = true;
		_gameMenu = this;
		_level = FindObjectOfType(typeof(LevelGame)) as LevelGame;
		PlayAnim(_gameMenu.rule_hor.animation, ruleAnim, 0);
		PlayAnim(_gameMenu.rule_ver.animation, ruleAnim, 0);
		// The shorter screen side over the longer one, so landscape and portrait give the same
		// value.
		float planeWidth = camera.aspect;
		if(planeWidth > 1)
			planeWidth = 1/planeWidth;
			
		// For 16:9, planeWidth 0.5625 gives -(0.135-0.16)*(0.41625-1.75) ≈ -0.033. For 4:3, 0.75
		// gives ≈ +0.024. The sign flips at 3:2. The offset moves the box copies and places the
		// aerobomb button at x = -0.252 + 1.3*offset, for example ≈ -0.295 at 16:9.
		_offset = -(0.24f * planeWidth - 0.16f) * (0.74f * planeWidth - 1.75f);
		Vector3 boxHorPos = box_hor.transform.position;
		boxHorPos.x = boxHorPos.x - _offset;
		box_hor.transform.position = boxHorPos;
		Vector3 boxVerPos = box_ver.transform.position;
		boxVerPos.y = boxVerPos.y + _offset;
		box_ver.transform.position = boxVerPos;
		
		Vector3 v = aerobombButton.transform.position;
		v.x = -0.252f + _offset * 1.3f;
		aerobombButton.transform.position = v;
		
		continueText.active = false;
		HintCloudClass.RemoveAllInterface();
		HintCloudClass.RemoveAll();
		// When the longer screen side exceeds 1000 pixels, the children of the portrait loading
		// screen get a y scale of 4.6.
		if (Mathf.Max (Screen.width, Screen.height) > 1000) 
			foreach (Transform t in loading[1].transform)
			{
				Vector3 scale = t.localScale;
				scale.y = 4.6f;
				t.localScale = scale;
			}
		
		_startPos = 0f;
		SkipText.active = false;
		// An unavailable button is destroyed. Later code tests the reference before use, because a
		// destroyed Unity object compares as false.
		if (!PlayerProgressDemolition.IsAerobombAvailable())
			Destroy(aerobombButton);
		else
			aerobombButton.active = false;
	}
	
	public static Camera GetCamera()
	{
		return _gameMenu ? _gameMenu.camera : null;
	}
	
	public override void Start()
	{
		// All panels start inactive. _SetMode later shows them.
		box_ver.SetActiveRecursively(false);
		box_hor.SetActiveRecursively(false);
		delay_ver.SetActiveRecursively(false);
		delay_hor.SetActiveRecursively(false);
		pause.SetActiveRecursively(false);
		end.SetActiveRecursively(false);
		endLoose.SetActiveRecursively(false);
		help.SetActiveRecursively(false);
		_isCurrentOrientationHorisontal = !RotateScreen4.isHorisontal;
		_SetOrientation();
	}
	
	public override void Update()
	{
		_SetOrientation();
		_canCameraUpdate = true;		
		// While a transition runs, input is ignored.
		if (_waiting)
		{
			UpdateDelay();
			return;
		}
		
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// The Escape action follows _layer: 8 (default) pauses, 9 (bomb setup) closes the box,
			// 10 closes help or resumes from pause, and 11 (end panels) goes to the main menu. Any
			// other value, such as 0, does nothing.
			switch (_layer)
			{
				case 8:
					StartCoroutine(ClickButton("BUTTON_PAUSE"));
					break;
				case 9: 
					StartCoroutine(ClickButton("BUTTON_OFF"));
					break;
				case 10://help or pause
					if (help.active)
						StartCoroutine(ClickButton("BUTTON_CLOSE"));
					else 
						StartCoroutine(ClickButton("BUTTON_RESUME"));
					break;
				case 11:
					StartCoroutine(ClickButton("BUTTON_MENU"));
					break;
			}
		}
		
		// New taps are read only when no rule drag is active. IsClick returning Vector2.zero is
		// treated as no tap.
		if (_startPos == 0)
		{
			Vector2 pos = IsClick();
			if (pos == Vector2.zero)
			{
				UpdateDelay();
				return;
			}
			RaycastHit hit = new RaycastHit();
			// The ray reaches 100 units and hits only the current _layer. The & 31 keeps the shift
			// inside the 32 Unity layers.
			if (Physics.Raycast(camera.ScreenPointToRay(pos), out hit, 100, 1 << (_layer & 31)))
				if (hit.transform.name == "RULE") 
				{
					_startPos = (!_isCurrentOrientationHorisontal) ? pos.y : pos.x;
					_canCameraUpdate = false;
				}
				else if (hit.transform.gameObject)
				{
					StartCoroutine(ClickButton(hit.transform.gameObject));
					_canCameraUpdate = false;
				}
		}
		UpdateDelay();
	}
	
	/// <summary>
	/// While a rule drag is active, this keeps the camera blocked for the frame.
	/// </summary>
	private void UpdateDelay()
	{
		if (_startPos == 0) 
			return;
		
		_canCameraUpdate = false;
		Debug.Log("cant set order");
	}
	
	/// <summary>
	/// Snaps the rule animation to the nearest whole second over 0.1 s. For newTime 2.3, the
	/// nearest value is 2 and the speed is (2-2.3)/0.1 = -3, so the animation runs back 0.3 s. It
	/// then sets the time exactly, restarts at speed 0 and ends the drag.
	/// </summary>
	private IEnumerator PressEnd(float newTime)
	{
		const int ruleAnim = 7;
		float nearestTime = Mathf.Round(newTime);
		_gameMenu.rule_hor.animation[AnimName[6]].speed = _gameMenu.rule_ver.animation[AnimName[6]].speed = (nearestTime - newTime) / .1f;
		if (_maxDelay > 1) Sound.DelayBomb();
		
		yield return new WaitForSeconds(0.1f);
		
		_gameMenu.rule_hor.animation[AnimName[6]].time = _gameMenu.rule_ver.animation[AnimName[6]].time = nearestTime;
		PlayAnim(_gameMenu.rule_hor.animation, ruleAnim, 0);
		PlayAnim(_gameMenu.rule_ver.animation, ruleAnim, 0);
		_startPos = 0;
	}
	
	/// <summary>
	/// Facebook and Twitter buttons stop here whatever the score. Every other object is routed by
	/// its name.
	/// </summary>
	protected override IEnumerator ClickButton(GameObject btn)
	{
		string name = btn.name;
		if (_lastScore <= 0)
		 	if (name == "BUTTON_FACEBOOK" || name == "BUTTON_TWITTER")
		 		yield break;

		if (name == "BUTTON_FACEBOOK" || name == "BUTTON_TWITTER")
			yield break;
		yield return StartCoroutine(ClickButton(name, btn));
	}
	
	/// <summary>
	/// Has the same effect as BUTTON_ON: hide the box, then explode the level.
	/// </summary>
	public static void DoubleClick()
	{
		_gameMenu.StartCoroutine(_gameMenu.ClickButton("BUTTON_ON"));
	}
	
	protected override IEnumerator ClickButton(string name)
	{
		yield return StartCoroutine(ClickButton(name, null));
	}
	
	/// <summary>
	/// On false, the button is removed and the menu returns to DEFAULT. On true, LevelGame runs the
	/// aerobomb explosion.
	/// </summary>
	protected override IEnumerator _UseAeroBombCallBack(bool result)
	{
		Debug.Log("UseAeroBombCallBack " + result);
		if (!result)
		{
			Destroy(aerobombButton);	
			yield return StartCoroutine(_SetMode(MENU_MODE.DEFAULT));
		}
		else
		{
			_level.StartCoroutine(_level.ExplodeAeroBombLevel());
			_waitingForEnd = true;
		}
	}
	
	
	protected override IEnumerator ClickButton(string name, GameObject btn)
	{
		switch (name)
		{
			case "BUTTON_PAUSE":
				yield return StartCoroutine(_SetMode(MENU_MODE.PAUSE));
				break;
			case "BUTTON_RESUME":
				yield return StartCoroutine(_SetMode(MENU_MODE.RESTORE));
				break;
			case "BUTTON_CLOSE":
				help.SetActiveRecursively(false);
				yield return StartCoroutine(_SetMode(MENU_MODE.DEFAULT));
				break;
			// ExplodeLevel runs only after the box has finished hiding.
			case "BUTTON_ON":
				yield return StartCoroutine(_SetMode(MENU_MODE.EXPLODE));
				_level.ExplodeLevel();
				break;
			case "BUTTON_OFF":
				yield return StartCoroutine(_SetMode(MENU_MODE.VIEW));
				break;
			case "BUTTON_MENU":
				GoToMainMenu();
				break;
			// All three close the win panel. ShowHideEnd(false) deactivates the lose panel too, so
			// this also works after a loss. Skip does nothing when no skips remain. Only retry
			// reopens the bomb box here.
			case "BUTTON_RESTART":
			case "BUTTON_NEXT":
			case "BUTTON_SKIP":
				if (name == "BUTTON_SKIP" && PlayerProgressDM3D.GetSkipCount() == 0) break;
				yield return StartCoroutine(_SetMode(MENU_MODE.CLOSE_END));
				if (name == "BUTTON_NEXT") _level.NextLevel();
				else if (name == "BUTTON_SKIP") _level.SkipLevel();
				else
				{
					_level.RetryLevel();
					yield return StartCoroutine(_SetMode(MENU_MODE.DEFAULT));
				}
				break;
			case "BUTTON_AEROBOMB":
				yield return StartCoroutine(_UseAeroBombCallBack(PlayerProgressDemolition.IsAerobombAvailable()));
				break;
		}
	}
	
	public static void Loading()
	{
		if (_gameMenu)
		{
			_gameMenu.loading[0].SetActiveRecursively(true);
			_gameMenu.loading[1].SetActiveRecursively(true);
		}
	}
	
	/// <summary>
	/// Shows the loading screens before the main scene starts loading.
	/// </summary>
	public static void GoToMainMenu()
	{
		Loading();
		Application.LoadLevel("01_main");
	}
	
	public void StartLoadLevel()
	{
		Loading();
	}
	
	// The help panel shows one line per condition that applies: red, green, height, destroy all.
	public void SetupConditions(bool red, int greenCount, bool height, bool destroyAll)
	{
		help.SetActiveRecursively(true);
		// buttonHelp needs at least four entries. greenCount is reduced to whether it is above
		// zero.
		bool[] conditions = { red, greenCount > 0, height, destroyAll };
		for (int i = 0; i < conditions.Length; i++)
			buttonHelp[i].gameObject.active = conditions[i];
		// Layer 10 makes taps hit the help panel and makes Escape close it.
		_layer = 10;
	}
	
	public void EndLoadLevel(Vector3 position)
	{
		Camera.main.transform.position = position;
		loading[0].SetActiveRecursively(false);
		loading[1].SetActiveRecursively(false);
		// When help is showing, DEFAULT is opened later by BUTTON_CLOSE instead.
		if (!help.active) SetMode(MENU_MODE.DEFAULT);
	}
	
	public void SetTarget(Transform target)
	{
		if (target) Camera.main.transform.LookAt(target);
	}
	
	public void ClickButton(IN_GAME_BUTTON_ACTION action)
	{
		if (action == IN_GAME_BUTTON_ACTION.MAIN_MENU) GoToMainMenu();
	}
	
	public void WinLevel(int score, int highScore, int starCount, bool isBombLeft, bool isAllGreen, int achievement)
	{
		scores[0].text = score.ToString();
		scores[1].text = highScore.ToString();
		LevelEnd(true, new int[] { score, highScore }, starCount + 1);
		// The index counts from SilverSnowman in the order LevelGame checks the six.
		if (achievement >= 0)
			AchievementShow.Show(achievement, (ACHIEVEMENT.SilverSnowman + achievement).ToString());
	}
	
	public void LoseLevel(bool isGreen, bool isRed, bool isHeight, bool isBomb, int highScore)
	{
		// The loss flags go unused, because LevelEnd reads the zone counts from ZoneClass itself.
		LevelEnd(false, new int[] { 0, highScore }, 0);
	}
	
	/// <summary>
	/// _waiting stays true for the whole transition. The final _layer decides what taps can hit
	/// next. PAUSE hides the box and shows the pause panel at the same time. RESTORE starts hiding
	/// the pause panel and shows the box after 0.5 s. END and END_LOOSE first wait up to 3 s, or
	/// until a double click.
	/// </summary>
	private IEnumerator _SetMode(MENU_MODE mode)
	{
		_waiting = true;
		switch (mode)
		{
			case MENU_MODE.DEFAULT:
				loading[0].SetActiveRecursively(false);
				loading[1].SetActiveRecursively(false);
				yield return _gameMenu.StartCoroutine(_gameMenu.ShowHideBox(true));
				_layer = 8;
				SetDelayVisibility();
				break;
			case MENU_MODE.SETUP:
				yield return _gameMenu.StartCoroutine(_gameMenu.OpenCloseBox(true));
				_layer = 9;
				break;
			case MENU_MODE.VIEW:
				yield return _gameMenu.StartCoroutine(_gameMenu.OpenCloseBox(false));
				_layer = 8;
				break;
			case MENU_MODE.PAUSE:
				_layer = 10;
				StartCoroutine(_gameMenu.ShowHideBox(false));
				yield return _gameMenu.StartCoroutine(_gameMenu.ShowHidePause(true));
				_layer = 10;
				break;
			case MENU_MODE.CLOSE_PAUSE:
				yield return _gameMenu.StartCoroutine(_gameMenu.ShowHidePause(false));
				_layer = 0;
				break;
			case MENU_MODE.RESTORE:
				StartCoroutine(_gameMenu.ShowHidePause(false));
				yield return new WaitForSeconds(0.5f);
				yield return _gameMenu.StartCoroutine(_gameMenu.ShowHideBox(true));
				_layer = 8;
				break;
			case MENU_MODE.EXPLODE:
				yield return _gameMenu.StartCoroutine(_gameMenu.ShowHideBox(false));
				_layer = 0;
				break;
			case MENU_MODE.END:
				yield return StartCoroutine(WaitForDoubleClick(3f));
				yield return _gameMenu.StartCoroutine(_gameMenu.ShowHideEnd(true));
				_layer = 11;
				break;
			case MENU_MODE.END_LOOSE:
				yield return StartCoroutine(WaitForDoubleClick(3f));
				yield return _gameMenu.StartCoroutine(_gameMenu.ShowHideEndLoose(true));
				_layer = 11;
				break;
			case MENU_MODE.CLOSE_END:
				yield return _gameMenu.StartCoroutine(_gameMenu.ShowHideEnd(false));
				_layer = 0;
				break;
			case MENU_MODE.CLOSE_END_LOOSE:
				yield return _gameMenu.StartCoroutine(_gameMenu.ShowHideEndLoose(false));
				_layer = 0;
				break;
		}
		_waiting = false;
	}
	
	/// <summary>
	/// A press counts once until released. A second press within 0.3 s of the first ends the wait:
	/// presses at 1.00 and 1.25 qualify, while a press at 1.40 becomes the new first press. Time is
	/// measured with Time.fixedTime.
	/// </summary>
	public override IEnumerator WaitForDoubleClick(float time)
	{
		continueText.active = true;
		
		var startTime = Time.fixedTime;
		var wasDoubleClick = false;   
		var firstClickTime = -1f;
		var isDown = false;
		while (!wasDoubleClick && Time.fixedTime - startTime < time) 
		{
			if (Input.GetMouseButton(0) && !isDown)
			{
				if (firstClickTime > 0 && firstClickTime + 0.3f > Time.fixedTime)
				{
					wasDoubleClick = true;
					time=0;
				}
				else
				{
					firstClickTime = Time.fixedTime;
				}
				
				isDown = true;
			}
			
			if (!Input.GetMouseButton(0))
				isDown = false;
				
			yield return new WaitForEndOfFrame();
		}
		
		continueText.active = false;
	}
	
	/// <summary>
	/// Converts the one-based number to an AnimName index. The returned value is used by callers as
	/// the wait length.
	/// </summary>
	private static float PlayAnim(Animation anim, int number, float speed)
	{
		return PlayAnim(anim, AnimName[--number], speed);
	}
	
	/// <summary>
	/// Both copies are activated so that either orientation animates. Animation 2 plays forward to
	/// show and at -1 to hide, and the wait uses the portrait copy's length. A sound plays only on
	/// show.
	/// </summary>
	private IEnumerator ShowHideBox(bool show)
	{
		if (!show && aerobombButton)
			aerobombButton.active = false;
		
		if (show) Sound.BombBox(show);
		box_hor.SetActiveRecursively(true);
		box_ver.SetActiveRecursively(true);
		PlayAnim(box_hor.animation, 2, (show) ? 1 : -1);
		yield return new WaitForSeconds(PlayAnim(box_ver.animation, 2, (show) ? 1 : -1));
		if (!show)
		{
			box_ver.SetActiveRecursively(false);
			box_hor.SetActiveRecursively(false);	
		}
	}
	
	/// <summary>
	/// Animation 3 plays on the box and on the delay rule. Closing deactivates only the delay
	/// copies, so the box stays up.
	/// </summary>
	private IEnumerator OpenCloseBox(bool open)
	{
		if (open && aerobombButton)
			aerobombButton.active = false;
		
		Sound.BombBox(open);
		box_hor.SetActiveRecursively(true);
		box_ver.SetActiveRecursively(true);
		
		delay_hor.SetActiveRecursively(true);
		delay_ver.SetActiveRecursively(true);
		PlayAnim(delay_hor.animation, 3, (open) ? 1 : -1);
		PlayAnim(delay_ver.animation, 3, (open) ? 1 : -1);
		PlayAnim(box_hor.animation, 3, (open) ? 1 : -1);
		yield return new WaitForSeconds(PlayAnim(box_ver.animation, 3, (open) ? 1 : -1));
		
		if (!open)
		{
			delay_hor.SetActiveRecursively(false);
			delay_ver.SetActiveRecursively(false);	
		}
	}
	
	/// <summary>
	/// A sound plays only when the pause panel hides. The panel is deactivated after its reverse
	/// animation.
	/// </summary>
	private IEnumerator ShowHidePause(bool show)
	{
		if (!show)
			Sound.Menu(show);
			
		pause.SetActiveRecursively(true);
		yield return new WaitForSeconds(PlayAnim(pauseAnim, 1, (show) ? 1 : -1));
		if (!show) pause.SetActiveRecursively(false);
	}
	
	private IEnumerator ShowHideEnd(bool show)
	{
		Sound.Menu(show); 
		end.SetActiveRecursively(true);
		yield return new WaitForSeconds(PlayAnim(endAnim, 1, (show) ? 1 : -1));
		if (!show)
		{
			end.SetActiveRecursively(false);
			endLoose.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Uses the clip "loose_1" by name instead of an AnimName index. Hiding deactivates both end
	/// panels.
	/// </summary>
	private IEnumerator ShowHideEndLoose(bool show)
	{
		Sound.Menu(show);
		endLoose.SetActiveRecursively(true);
		yield return new WaitForSeconds(PlayAnim(endLooseAnim, "loose_1", (show) ? 1 : -1));
		if (!show)
		{
			end.SetActiveRecursively(false);
			endLoose.SetActiveRecursively(false);
		}
	}
	
	public override void Main()
	{
	}
}
