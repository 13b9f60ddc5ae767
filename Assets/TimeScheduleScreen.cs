/*
 * Evening planner that splits the game time into learning, side job and mission with two sliders,
 * then plays the evening out. learnSidejobSlider's value is the learning time, and missionSlider's
 * value marks where the side job ends; whatever is left up to MaxAvailableTime goes to the
 * mission. UpdateSlider keeps the sliders in order by capping the learning slider at the mission
 * slider's value. Setup runs on Start and on each OnEnable, and ButtonContinue stores the split,
 * job time, pay and grade in SaveGame. StartWaitingPeriod then animates each phase before it
 * starts the level or shows the end screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TimeScheduleScreen : MonoBehaviour {
	
	public Slider missionSlider;
	public Slider learnSidejobSlider;

	public GameObject selectorPanel;

	[Tooltip("Active if both hours are blocked")]
	public GameObject[] secondHourTextures;

	[Tooltip("Active if only one hour are blocked")]
	public GameObject[] firstHourTextures;
	
	public GameObject waitingPanel;
	public Text waitingText;
	public Text waitingValue;
	public Slider waitingSlider;
	
	public GameObject startGameButton;
	public GameObject backButton;
	public GameObject continueButton;
	public GameObject[] waitingHero;
	public HeroJob playerGraphics;
	
	public GameObject workScenes;

	/// <summary>
	/// Game time of one evening in slider units, and a sixth of it, because the evening has six
	/// game hours.
	/// </summary>
	private float totalTime;
	private float hour;
	
	private float nowTime;

	public Image smallclock1S1L;
	public Image smallclock1S2J;
	public Image smallclock1S3M;
	
	public Image smallclock2S1L;
	public Image smallclock2S2J;
	public Image smallclock2S3M;

	public GameObject smallLock1;
	public GameObject smallLock2;

	public Text largeClockText;

	[Header("Slider Textpanels")]
	public Text learnText;
	public Text jobText;
	public Text learnTextResult;
	public Text jobTextResult;
	public Text missionText;

	private SaveGame.JobTypes currentJob;

	/// <summary>
	/// Each phase's time is divided by this to get real seconds of waiting; a value of 2 halves the
	/// wait.
	/// </summary>
	public float waitingTimeScale = 1.0f;

	[Header("Grade Calculation")]
	public float upkeepRatio = 7.0f;
	public float progressionRatio = 1.2f;

	[Header("TheSmallClocks")]
	public float maxvalue = 316.0f;
	public float spacing = 3.0f;

	[Header("Nebenjob Values")]
	[Tooltip("Money per hour for the job tiers")]
	public float[] baseValuesOfWork = new float[]{4.0f,5.0f,6.0f};
	public float[] sideJobThresholds = new float[]{0.0f, 12.0f, 18.0f};

	public void Awake () {
	}

	public void Start () {
		Setup();
	}

	public void OnEnable () {
		Setup();
	}


	/// <summary>
	/// Clamps both sliders into [MinLearningTime, MaxAvailableTime], then caps the learning slider
	/// at the mission value, which Unity's Slider also applies to its current value. With totalTime
	/// 360 and grade 3, hour is 60, the range is 120 to 240, and a mission value of 300 becomes
	/// 240.
	/// </summary>
	public void UpdateSlider () {

		missionSlider.value = Mathf.Clamp(missionSlider.value, MinLearningTime(), MaxAvailableTime());
		learnSidejobSlider.value = Mathf.Clamp(learnSidejobSlider.value, MinLearningTime(), MaxAvailableTime());

		learnSidejobSlider.maxValue = missionSlider.value;

		SetTheSmallClocks();
		SetSliderTexts();
	}

	private void SetSliderTexts () {
		// Slider units become minutes as value / hour × 60; with hour 60, a learning value of 150
		// reads 2:30.
		learnText.text = FormatTimeText(Localization.LocalizationManager.getLocalizedString("M13_ShowWorkStinger_Title1", "---"), learnSidejobSlider.value/hour * 60) ;
		jobText.text = FormatTimeText(Localization.LocalizationManager.getLocalizedString("M13_ShowWorkStinger_Title3", "---"), missionSlider.value/hour * 60 - learnSidejobSlider.value/hour * 60);
		
		string qualifier = "";
		
		// Same formula as CalculateGrades, so the qualifier previews tonight's grade change: grade
		// 4, upkeepRatio 7 and learning 42 give (42/28 − 1)/4 × 1.2 = 0.15, shown as +.
		float progress = (learnSidejobSlider.value / (upkeepRatio * SaveGame.instance.Grades) - 1)/(SaveGame.instance.Grades) * progressionRatio;

		if (progress < -0.5f) {
			qualifier = "--";
		} else if (progress < 0) {
			qualifier = "-";
		} else if (progress < 0.5f) {
			qualifier = "+";
		} else {
			qualifier = "++";
		}

		learnTextResult.text = Localization.LocalizationManager.getLocalizedString("M3_3_TimeSchedule_Desc10","---") + " " + qualifier;
		jobTextResult.text = Localization.LocalizationManager.getLocalizedString("M3_3_TimeSchedule_Desc4", "---") + " " + CalculateMoneyEarned();
		// Mission time is what lies between the mission slider and MaxAvailableTime.
		missionText.text = FormatTimeText(Localization.LocalizationManager.getLocalizedString("M10_Calculator_Desc1", "---"), MaxAvailableTime()/hour * 60 - missionSlider.value/hour * 60);
	}

	/// <summary>
	/// Order matters: hour and the mission slider's range must be set before LoadSliderPrefs clamps
	/// against them, and the job must be picked before the slider texts compute pay.
	/// </summary>
	public void Setup () {
		totalTime = GameManager.instance.GameTime;

		float gameHours = 6.0f;
		hour = totalTime / gameHours;

		missionSlider.maxValue = totalTime;

		backButton.SetActive(true);
		continueButton.SetActive(true);

		SetCurrentJob();

		LoadSliderPrefs();
		SetLockTextures();
		selectorPanel.SetActive(true);
		waitingPanel.SetActive(false);
		workScenes.SetActive(true);

	}
	
	/// <summary>
	/// A grade below 5 is also below 5.5, so whenever the second hour is locked, the first-hour
	/// textures and lock are on as well.
	/// </summary>
	public void SetLockTextures () {
		foreach (GameObject g in secondHourTextures) {
			g.SetActive(SecondHourLocked());
		}
		if (SecondHourLocked()) {
			smallLock2.SetActive(true);
		} else {
			smallLock2.SetActive(false);
		}
		foreach (GameObject g in firstHourTextures) {
			g.SetActive(FirstHourLocked());
		}
		if (FirstHourLocked()) {
			smallLock1.SetActive(true);
		} else {
			smallLock1.SetActive(false);
		}
	}
	
	/// <summary>
	/// Stored values are fractions of totalTime, so a saved split keeps its shape if GameTime
	/// changes; the defaults are 0.6 and 0.3. UpdateSlider runs before and between the two
	/// assignments, so the learning slider's maximum already equals the new mission value when
	/// learning is set.
	/// </summary>
	private void LoadSliderPrefs() {
		UpdateSlider();

		if (PlayerPrefs.HasKey("SideJobRatio")) {
			missionSlider.value = totalTime * PlayerPrefs.GetFloat("SideJobRatio");
		} else {
			missionSlider.value = totalTime * 0.6f;
		}
		UpdateSlider();
		if (PlayerPrefs.HasKey("LearnRatio")) {
			learnSidejobSlider.value = totalTime * PlayerPrefs.GetFloat("LearnRatio");
		} else {
			learnSidejobSlider.value = totalTime * 0.3f;
		}
	}

	public void ButtonContinue () {
		SaveGame.instance.LearnTime = learnSidejobSlider.value;
		// The learning slider's maximum equals the mission slider's value, so this is the side job
		// span between the two sliders.
		SaveGame.instance.SideJobTime = learnSidejobSlider.maxValue - learnSidejobSlider.value;
		SaveGame.instance.MissionTime = MaxAvailableTime() - missionSlider.value;

		// The job level is raised before the pay is calculated, so this evening's hours already
		// count toward the level used for pay. The job is the one of the grades before tonight.
		SetCurrentJob();
		SetNewJobLevel();
		
		SaveGame.instance.MoneyEarned = CalculateMoneyEarned();
		CalculateGrades();
		PlayerPrefs.SetFloat("LearnRatio", learnSidejobSlider.value/totalTime);
		// Saved from the learning maximum, which equals the mission slider's value;
		// LoadSliderPrefs later restores it into missionSlider.
		PlayerPrefs.SetFloat("SideJobRatio", learnSidejobSlider.maxValue/totalTime);
		backButton.SetActive(false);
		continueButton.SetActive(false);

		StartCoroutine("StartWaitingPeriod");
	}
	
	/// <summary>
	/// HeroActivator(3) hides every waiting hero before the level loads.
	/// </summary>
	public void ButtonStartGame () {
		workScenes.SetActive(false);
		HeroActivator(3);

		Workcams.instance.parentVisual1.SetActive(false);
		Workcams.instance.parentVisual2.SetActive(false);
		Workcams.instance.parentVisual3.SetActive(false);

		Canvasmanager.instance.SwitchToLevel(Canvaselements.LEVEL_TUNE);
	}
	
	/// <summary>
	/// Learning 56 at grade 4 with the defaults gives (56/28 − 1)/4 × 1.2 = 0.3, so the grade
	/// becomes 4.3; the result is kept between 1 and 6.
	/// </summary>
	private void CalculateGrades () {
		float tempGrade = SaveGame.instance.Grades;
		float result = ((SaveGame.instance.LearnTime / (upkeepRatio * tempGrade) - 1) / tempGrade) * progressionRatio;
		SaveGame.instance.SetGrade(Mathf.Clamp(tempGrade + result, 1.0f, 6.0f));
	}
	
	/// <summary>
	/// Grades below 4 keep the first label; higher grades fall into the bands [4,5), [5,5.5),
	/// [5.5,6) and 6 or more.
	/// </summary>
	private string GradeToRating (float gradeInNumber) {
		string grade = Localization.LocalizationManager.getLocalizedString("M3_3_TimeSchedule_Label4","---");
		
		if (gradeInNumber >= 4.0f && gradeInNumber < 5.0f) {
			grade = Localization.LocalizationManager.getLocalizedString("M3_3_TimeSchedule_Label5","---");
		} else if (gradeInNumber >= 5.0f && gradeInNumber < 5.5f) {
			grade = Localization.LocalizationManager.getLocalizedString("M3_3_TimeSchedule_Label7","---");
		} else if (gradeInNumber >= 5.5f && gradeInNumber < 6.0f) {
			grade = Localization.LocalizationManager.getLocalizedString("M3_3_TimeSchedule_Label8","---");
		} else if (gradeInNumber >= 6.0f) {
			grade = Localization.LocalizationManager.getLocalizedString("M3_3_TimeSchedule_Label9","---");
		}
		return grade;
	}
	
	/// <summary>
	/// Below grade 4, at least two game hours must go to learning.
	/// </summary>
	private float MinLearningTime () {
		if (SaveGame.instance.Grades < 4.0f) {
			return 2.0f * hour;
		} else {
			return 0.0f;
		}
	}
	
	/// <summary>
	/// Grades below 5 take two game hours off the end of the evening, and grades below 5.5 take
	/// one.
	/// </summary>
	private float MaxAvailableTime () {
		if (SecondHourLocked()) {
			return totalTime - 2.0f * hour;
		} else if (FirstHourLocked()) {
			return totalTime - 1.0f * hour;
		} else {
			return totalTime;
		}
	}
	
	public bool SecondHourLocked () {
		return SaveGame.instance.Grades < 5.0f;
	}
	
	public bool FirstHourLocked () {
		return SaveGame.instance.Grades < 5.5f;
	}
	
	/// <summary>
	/// Plays learning and then the side job, each only if it has time. Yielding on each
	/// WaitingCoroutine runs the phases one after the other, while the work stinger animation runs
	/// alongside without being waited for. Learning animates from 0 to the learning value, and the
	/// job phase runs from there to the mission slider's value.
	/// </summary>
	public IEnumerator StartWaitingPeriod () {
		backButton.SetActive(false);
		
		startGameButton.SetActive(false);
		selectorPanel.SetActive(false);
		waitingPanel.SetActive(true);
		nowTime = 0.0f;
		
		if (SaveGame.instance.LearnTime > 0.0f) {
			Workcams.instance.SetCam(3);
			HeroActivator(2);

            string learnResultText = Localization.LocalizationManager.getLocalizedString("M3_3_TimeSchedule_Desc10", "---") + " " + GradeToRating(SaveGame.instance.Grades);

			IEnumerator learnCoroutine = WaitingCoroutine(Localization.LocalizationManager.getLocalizedString("M13_ShowWorkStinger_Title2","---"), learnResultText, SaveGame.instance.LearnTime, 0.0f, learnSidejobSlider.value);
            StartCoroutine(Canvasmanager.instance.AnimateWorkStinger(false));
			yield return StartCoroutine(learnCoroutine);
		}
		if (SaveGame.instance.SideJobTime > 0.0f) {
			Workcams.instance.SetCam((int) currentJob + 1);
			HeroActivator((int) currentJob);
			
			string workText = Localization.LocalizationManager.getLocalizedString("M3_3_TimeSchedule_Desc4", "---") + " " + SaveGame.instance.MoneyEarned.ToString() +  ".–";
				IEnumerator workCoroutine = WaitingCoroutine(Localization.LocalizationManager.getLocalizedString("M13_ShowWorkStinger_Title4","---"), workText, SaveGame.instance.SideJobTime, learnSidejobSlider.value, missionSlider.value); 
			StartCoroutine(Canvasmanager.instance.AnimateWorkStinger(true));
			yield return StartCoroutine(workCoroutine);
		}

		yield return new WaitForEndOfFrame();
		
		// More than 0.05 slider units of mission time starts the level; anything less ends the
		// evening on the end screen.
		if (SaveGame.instance.MissionTime > 0.05f) {
			ButtonStartGame();
		} else {
            Canvasmanager.instance.DisplayMenu(Canvaselements.MENU_ENDSCREEN_TIMESCHEDULE);
            EndScreen.Instance.Setup(false, false);
		}
	}
	
	/// <summary>
	/// Index 3 means no hero: all heroes are hidden and none is shown. Any other index shows that
	/// hero, keeps its HeroJob in playerGraphics and passes the same index to its animator.
	/// </summary>
	public void HeroActivator (int heroVersion) {
		for (int i = 0; i < waitingHero.Length; i++) {
			waitingHero[i].gameObject.SetActive(false);
		}
		if (heroVersion != 3) {
			waitingHero[heroVersion].SetActive(true);
			playerGraphics = waitingHero[heroVersion].GetComponent<HeroJob>();
			playerGraphics.DoInitialize();
			playerGraphics.SetAnimator(heroVersion);
		}
	}
	
	
	/// <summary>
	/// Waits waitingTime / waitingTimeScale seconds while moving a value linearly from startValue
	/// to endValue in mission slider units. That value is rescaled to waitingSlider's range and
	/// into 0 to 6 game hours for the large clock. For example, waitingTime 120 with scale 2 plays
	/// for 60 seconds.
	/// </summary>
	public IEnumerator WaitingCoroutine (string myText, string myTextValue, float waitingTime, float startValue, float endValue) {
		
		waitingText.text = myText;
		waitingValue.text = myTextValue;
		
		waitingSlider.value = nowTime;
		float currentTime = 0.0f;

		float effectiveWaitingTime = waitingTime/ waitingTimeScale;
		
		while (currentTime < effectiveWaitingTime) {
			currentTime += Time.deltaTime;
			float currentValue = startValue+((endValue-startValue)/effectiveWaitingTime * currentTime);
			waitingSlider.value = waitingSlider.maxValue / missionSlider.maxValue * currentValue;

			SetTheClockTime(6.0f / waitingSlider.maxValue * waitingSlider.value);
			Canvasmanager.instance.SetUpScheduleScreen();
			yield return new WaitForEndOfFrame();
		}
	}
	
	private void SetCurrentJob () {
		// Grades of 4.5 and up to 5.5 get the middle job, grades of 5.5 and up get the top job,
		// and everything else gets the base job, as the planner's job label says.
		if (SaveGame.instance.Grades >= 4.5f && SaveGame.instance.Grades < 5.5f ) {
			currentJob = SaveGame.JobTypes.Maronistand;
		} else if (SaveGame.instance.Grades >= 5.5f ) {
			currentJob = SaveGame.JobTypes.Kolumnist;
		} else {
			currentJob = SaveGame.JobTypes.Fensterputzer;
		}
	}
	
	/// <summary>
	/// Pay is hours worked × the job's rate × (1 + 0.5 × level): 2 hours at rate 5 and level 2 give
	/// 2 × 5 × 2 = 20, rounded to a whole number.
	/// </summary>
	private int CalculateMoneyEarned () {
		return Mathf.RoundToInt(TimeWorkedInHours() * FactSheet.WorkRates [(int) currentJob] * (1 + CurrentJobLevel(SaveGame.instance.JobLevels[(int) currentJob]) * 0.5f));
	}
	
	/// <summary>
	/// Returns i + 1 for the last threshold in FactSheet.WorkHours that levelTime reaches, or 1 if
	/// none is reached.
	/// </summary>
	private int CurrentJobLevel (float levelTime) {
		int jobLevel = 1;
		
		for (int i = 0; i < FactSheet.WorkHours.Length; i++) {
			if (levelTime >= FactSheet.WorkHours[i]) {
				jobLevel = i + 1;
			}
		}
		return jobLevel;
	}
	
	private float TimeWorkedInHours () {
		float availableHours = 6.0f;
		// Converts the side job span from slider units into game hours: with totalTime 360,
		// mission 240 and learning 120 it gives 6/360 × 120 = 2.
		return ((availableHours / missionSlider.maxValue) * (learnSidejobSlider.maxValue - learnSidejobSlider.value));
	}
	
	private void SetNewJobLevel () {
		// Adds tonight's hours to the job's stored time, which CurrentJobLevel turns into a level.
		SaveGame.instance.SetJobTime(SaveGame.instance.JobLevels[(int) currentJob] + TimeWorkedInHours(), currentJob);
	}

	private string FormatTimeText (string name, float time) {
		// Minutes become h:mm, so 75 gives 1:15.
		string timeText = Mathf.Floor(time /60) + ":" + (time %60).ToString("00");
		return name + ": " + timeText;
	}

	/// <summary>
	/// Each segment's width is its share of totalTime times the bar width minus its spacing:
	/// maxvalue 316, spacing 3, totalTime 360 and learning 120 give 310/360 × 120 ≈ 103.3. The
	/// second clock mirrors the first and takes its heights from the first clock's segments.
	/// </summary>
	private void SetTheSmallClocks () {
		
		smallclock1S1L.rectTransform.sizeDelta = new Vector2((maxvalue - spacing*2)/(totalTime ) * (learnSidejobSlider.value), smallclock1S1L.rectTransform.sizeDelta.y);
		smallclock1S2J.rectTransform.sizeDelta = new Vector2((maxvalue - spacing*4)/(totalTime ) * (missionSlider.value - learnSidejobSlider.value), smallclock1S2J.rectTransform.sizeDelta.y);
		// Setup sets missionSlider.maxValue to totalTime, so the factor is 1 and this is the
		// mission span up to MaxAvailableTime.
		smallclock1S3M.rectTransform.sizeDelta = new Vector2((maxvalue - spacing*6)/(totalTime ) * (missionSlider.maxValue / totalTime * MaxAvailableTime() - missionSlider.value), smallclock1S3M.rectTransform.sizeDelta.y);
		
		smallclock2S1L.rectTransform.sizeDelta = new Vector2((maxvalue - spacing*2)/(totalTime ) * (learnSidejobSlider.value), smallclock1S1L.rectTransform.sizeDelta.y);
		smallclock2S2J.rectTransform.sizeDelta = new Vector2((maxvalue - spacing*4)/(totalTime ) * (missionSlider.value - learnSidejobSlider.value), smallclock1S2J.rectTransform.sizeDelta.y);
		smallclock2S3M.rectTransform.sizeDelta = new Vector2((maxvalue - spacing*6)/(totalTime ) * (missionSlider.maxValue / totalTime * MaxAvailableTime() - missionSlider.value), smallclock1S3M.rectTransform.sizeDelta.y);
	}
	
	private void SetTheClockTime (float currentTime) {
		
		float gameHours = 6.0f;
		// Input is in game hours from 0 to 6, counted from 18:00, so 2.5 becomes 20:30.
		float currentTimeInHours = 6.0f / gameHours * currentTime;

		int hoursDisplay = 18 + Mathf.FloorToInt(currentTimeInHours);
		int minutesDisplay = Mathf.FloorToInt(60 * (currentTimeInHours - Mathf.FloorToInt(currentTimeInHours)));
		
		largeClockText.text = hoursDisplay.ToString("00") + ":" + minutesDisplay.ToString("00");
	}
}
