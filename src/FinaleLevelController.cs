/*
 * Runs the final level. Two enemies wake one second after Init and trail the player at a fixed
 * x-offset. The big enemy is sent to a marker by one trigger, woken by another, and later toggles
 * a reveal switch. "switch1" starts the light sequence, which spawns the scaling quad and
 * crossfades the music into a nature loop. "end" eases Time.timeScale down along slowdownCurve,
 * then flashes and fades the screen before WinLastLevel. The end sequence reads quad and
 * natureSound, which the light sequence sets.
 */
using UnityEngine;
using System.Collections;

public class FinaleLevelController : BaseLevelController
{
	public float slowdownLength = 15;
	public float slowdownHoldTime = 3;
	
	Enemy enemyOne;
	Enemy enemyTwo;
	Enemy enemyBig;
	
	public GameObject invertQuadPrefab;
	public GameObject quad;

	public AudioClip nature;
	SoundKit.SKSound natureSound;
	
	public override void Init()
	{
		base.Init();
		
		var lvl = this.gameController.level;
		
		this.gameController.level.GetTrigger( "end" ).OnEnterTrigger += this.OnEnd;
		this.gameController.level.GetTrigger( "switch1" ).OnEnterTrigger += this.OnSwitch;
		this.gameController.level.GetTrigger( "big_guy_switch" ).OnEnterTrigger += this.HandleBigGuySwitch;
		this.gameController.level.GetTrigger( "big_guy_reveal" ).OnEnterTrigger += this.HandleBigGuyWake;
		
		this.enemyOne = this.gameController.level.GetNamedObject("nme1").GetComponent<Enemy>();
		this.enemyOne.IsActive = false;
		
		this.enemyTwo = this.gameController.level.GetNamedObject("nme2").GetComponent<Enemy>();
		this.enemyTwo.IsActive = false;
		
		this.enemyBig = this.gameController.level.GetNamedObject("big_guy").GetComponent<Enemy>();
		// The big enemy accelerates ten times faster than its configured value.
		this.enemyBig.acceleration *=10;
		this.enemyBig.IsActive = false;
		
		// Both small enemies get a 25% larger engaged radius, and UpdateRadius is called so the
		// new value is applied.
		this.enemyOne.engagedRadius *= 1.25f;
		this.enemyTwo.engagedRadius *= 1.25f;
		
		this.enemyOne.UpdateRadius(this.enemyOne.engagedRadius);
		this.enemyTwo.UpdateRadius(this.enemyTwo.engagedRadius);
		
		// The follow distance is measured once from the starting positions. Example: player x 100,
		// enemy x 60 gives 40.
		this.nmeFollowDist = this.gameController.player.transform.position.x - this.enemyOne.transform.position.x;
		
		this.endMarker = lvl.GetMarkerPos("nme_stop_point");
		this.bigGuyMarker = lvl.GetMarkerPos("big_guy_point");
		
		StartCoroutine(SmallGuySequence());
	}
	
	private void HandleBigGuyWake (ScriptTrigger obj)
	{
		obj.OnEnterTrigger -= this.HandleBigGuyWake;
		this.enemyBig.WakeUpAnim(2.0f);
		this.enemyBig.IsActive = true;
	}

	IEnumerator SmallGuySequence()
	{
		yield return new WaitForSeconds(1);
		
		this.enemyOne.WakeUpAnim(2.0f);
		this.enemyOne.IsActive = true;

		this.enemyTwo.WakeUpAnim(2.0f);
		this.enemyTwo.IsActive = true;
	}
	
	bool handledBigGuy =  false;
	/// <summary>
	/// A flag guards this handler instead of unsubscribing it, so later entries still call it but
	/// return at once.
	/// </summary>
	private void HandleBigGuySwitch(ScriptTrigger obj)
	{
		if( this.handledBigGuy )
		{
			return;
		}
		
		this.handledBigGuy = true;
		
		this.enemyBig.SetTargetPosition(this.bigGuyMarker, true);

		StartCoroutine(BigGuySequence());
	}

	IEnumerator BigGuySequence()
	{
		// This wait is counted from when the big enemy was sent toward bigGuyMarker.
		yield return new WaitForSeconds(15);
		
		this.enemyBig.PulseAnim();
		this.gameController.cameraShaker.Shake(2, 2);
		
		yield return new WaitForSeconds(1);
		
		this.gameController.level.GetNamedObject("reveal_switch").GetComponent<Switch>().Toggle();
	}
	
	float nmeFollowDist;
	
	private void Update()
	{
		Vector3 playerPos = this.gameController.player.transform.position;
		
		Vector3 nmeOnePos = this.enemyOne.transform.position;
		// The clamp's lower bound is the enemy's current x, so the target only moves toward +x and
		// never past endMarker.x. Example: player 150, distance 40, enemy 100 gives 110. If the
		// player backs up to 120, the raw 80 is clamped to 100.
		nmeOnePos.x = Mathf.Clamp(playerPos.x - this.nmeFollowDist, nmeOnePos.x, this.endMarker.x );
		this.enemyOne.SetTargetPosition( nmeOnePos, false );
		
		Vector3 nmeTwoPos = this.enemyTwo.transform.position;
		nmeTwoPos.x = Mathf.Clamp(playerPos.x - this.nmeFollowDist, nmeTwoPos.x, this.endMarker.x );
		
		this.enemyTwo.SetTargetPosition( nmeTwoPos, false );
	}
	
	Vector3 endMarker;
	Vector3 bigGuyMarker;
	
	public AnimationCurve slowdownCurve;
	
	void OnSwitch(ScriptTrigger trigger)
	{
		trigger.OnEnterTrigger -= this.OnSwitch;
		StartCoroutine(LightSequence());
	}
	
	/// <summary>
	/// Writes straight through to Time.timeScale, which is global.
	/// </summary>
	public float TimeScaler { set {Time.timeScale = value; } get { return Time.timeScale; } }

	IEnumerator LightSequence()
	{
		this.gameController.pauseButton.FadeOutSprites(2.0f, GoEaseType.ExpoOut, true, true);

		// Disabling the pause button's collider keeps it from being pressed while its sprites fade
		// out.
		this.gameController.pauseButton.collider.enabled = false;
		
		yield return new WaitForSeconds(2);
		
		this.enemyBig.FadeOutAnim(4.0f);
		
		this.gameController.level.GetNamedObject("openDoor").GetComponent<Switch>().Toggle();
		
		GameObject center = this.gameController.level.GetNamedObject("center");
		quad = Instantiate(this.invertQuadPrefab, center.transform.position, center.transform.localRotation) as GameObject;
		// The quad starts with zero y and z scale and grows to 69 over three seconds.
		quad.transform.localScale = new Vector3(400, 0, 0);
		quad.transform.TweenLocalScaleVec( new Vector3(500, 69, 69), 3, GoEaseType.Linear);
		
		natureSound = SoundKit.instance.playSoundLooped(this.nature);
		
		// Volume is forced to zero before the four-second fade-in, so the loop does not start at
		// full volume.
		natureSound.Volume = 0f;

		natureSound.fadeIn(4.0f);
		
		BGM.FadeOut(4.0f);
		
		this.enemyBig.bigEnemySound.fadeOut(4.0f);
	}
	
	void OnEnd(ScriptTrigger trigger)
	{
		trigger.OnEnterTrigger -= this.OnEnd;
		StartCoroutine(EndSequence());
	}
	
	IEnumerator EndSequence()
	{
		// Uses real time because the loop lowers timeScale toward zero, and scaled time would
		// stall.
		float startTime = Time.realtimeSinceStartup;
		
		quad.transform.TweenLocalScaleVec( new Vector3(500, 550, 550), 6, GoEaseType.CubicIn);

		while ( (Time.realtimeSinceStartup - startTime) < (slowdownLength + slowdownHoldTime) )
		{
			// t reaches 1 after slowdownLength seconds and keeps rising through the hold. With the
			// defaults the loop runs for 18 real seconds.
			var t = (Time.realtimeSinceStartup - startTime) / slowdownLength;
			var val = slowdownCurve.Evaluate(t);
			
			// A curve value of 0.7 gives timeScale 0.3. Values above 1 are floored at 0 rather
			// than going negative.
			this.TimeScaler = Mathf.Max(0, 1 - val);
		
			yield return 0;
		}

		this.gameController.level.activeSoundWaves.Clear();
		
		this.gameController.player.gameObject.SetActive(false);
		
		this.gameController.gameCamera.GetComponent<FollowTarget>().enabled = false;
		
		// timeScale is restored before the scaled WaitForSeconds calls below, which would not
		// advance at zero.
		Time.timeScale = 1.0f;

		this.gameController.screenFlasher.FadeIn(Color.white, 3.0f);
		
		natureSound.fadeOut(6.0f);
		
		yield return new WaitForSeconds(3);
		
		this.gameController.fader.Alpha = 0;
		
		this.gameController.fader.gameObject.SetActive(true);
		
		this.gameController.fader.TweenAlpha(1, 3.0f, GoEaseType.CubicOut);
		
		yield return new WaitForSeconds(3);
		
		this.gameController.WinLastLevel();
	}
	
	void OnDestroy()
	{
		// The loop is stopped only while both the sound and its AudioSource still exist.
		if ( natureSound != null && natureSound.audioSource != null )
		{
			natureSound.stop();
		}
	}
}
