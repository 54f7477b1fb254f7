/*
 * Scripts one enemy, "nme", which sleeps until the player enters "start_switch". It then patrols
 * the marker points on a coroutine that runs on the enemy itself. Update watches the enemy's
 * lastSoundTime; once that value is positive, the enemy is alerted and chases the player every
 * frame. The patrol coroutine stops at its next alert check. In Darkworld the enemy fades out and
 * deactivates after five patrol rounds.
 */
using UnityEngine;
using System.Collections;

public class BigGuyEncounterLevelController : BaseLevelController
{
	public float nmeSpeed = 0.4f;
	public float restTime = 5;
	public float restTimeLightworld = 2;
	
	[HideInInspector] public Enemy nme;
	Vector3 nmeMarkerOne;
	Vector3 nmeMarkerTwo;
	Vector3 nmeMarkerThree;
	
	bool enemyAlerted = false;
	
	public override void Init()
	{
		base.Init();
		
		// Needs gameController and its level to be ready, because the enemy, markers and trigger
		// are all looked up by name.
		this.nme = this.gameController.level.GetNamedObject("nme").GetComponent<Enemy>();
		
		// ignoreSounds stays true through the scripted approach and is cleared only after the
		// four-second wait at the second marker.
		this.nme.ignoreSounds = true;
		
		this.nme.IsActive = false;
		
		this.nme.topSpeed = nmeSpeed;
		this.nme.acceleration = 100;
		
		this.nmeMarkerOne = this.gameController.level.GetMarkerPos("nme_wp_1");
		this.nmeMarkerTwo = this.gameController.level.GetMarkerPos("nme_wp_2");
		this.nmeMarkerThree = this.gameController.level.GetMarkerPos("nme_wp_3");
		
		this.gameController.level.GetTrigger("start_switch").OnEnterTrigger += HandleOnEnterTrigger;
	}
	
	/// <summary>
	/// Fires on the first trigger entry only, so one sequence runs.
	/// </summary>
	void HandleOnEnterTrigger (ScriptTrigger obj)
	{
		 obj.OnEnterTrigger -= HandleOnEnterTrigger;
		 this.nme.WakeUpAnim(2.0f);
		 this.nme.IsActive = true;
		 // Started on the enemy, so the coroutine's lifetime follows that component rather than
		 // this controller.
		 this.nme.StartCoroutine(NMESequence());
	}
	
	IEnumerator NMESequence()
	{
		Transform nmeTransform = this.nme.transform;
		
		this.nme.SetTargetPosition(this.nmeMarkerOne, true);
		
		// A marker counts as reached within 5 units; the coroutine polls once per frame until
		// then.
		while ( Vector3.Distance(nmeTransform.position, this.nmeMarkerOne) > 5f )
		{
			yield return 0;
		}

		this.nme.SetTargetPosition(this.nmeMarkerTwo, true);
		
		while ( Vector3.Distance(nmeTransform.position, this.nmeMarkerTwo) > 5f )
		{
			yield return 0;
		}
		
		yield return new WaitForSeconds(4);
		
		// Acceleration drops from the 100 set in Init to 0.15 for the patrol phase.
		this.nme.acceleration = 0.15f;
		this.nme.ignoreSounds = false;
		
		int numLoops = 0;
		while (true)
		{
			if( this.enemyAlerted )
			{
				yield break;
			}
		
			this.nme.SetTargetPosition(this.nmeMarkerThree, true);
			
			while ( Vector3.Distance(nmeTransform.position, this.nmeMarkerThree) > 5f )
			{
				yield return 0;
			}
			
			
			yield return new WaitForSeconds(GameModel.instance.CurrentWorldType == WorldType.Lightworld ? this.restTimeLightworld : this.restTime);

			if( this.enemyAlerted )
			{
				yield break;
			}

			this.nme.SetTargetPosition(this.nmeMarkerTwo, true);
			
			while ( Vector3.Distance(nmeTransform.position, this.nmeMarkerTwo) > 5f )
			{
				yield return 0;
			}
			
			// Pauses a random 1 to 4 seconds at the second marker.
			yield return new WaitForSeconds(1f + Random.value * 3f);
			
			numLoops++;
				
			// With numLoops counted after each full round, the fade starts at the end of the fifth
			// round. In Lightworld the loop has no limit and ends only when the enemy is alerted.
			if( numLoops >= 5 && GameModel.instance.CurrentWorldType == WorldType.Darkworld )
			{
				this.nme.FadeOutAnim(2.0f);
				yield return new WaitForSeconds(2);
				this.nme.IsActive = false;
				yield break;
			}
		}
	}
	
	void Update()
	{
		// The enemyAlerted flag makes the pulse and camera shake happen once.
		if( this.nme.lastSoundTime > 0 && this.enemyAlerted == false)
		{
			this.enemyAlerted = true;
			this.nme.PulseAnim();
			this.gameController.cameraShaker.Shake(2, 2);
		}
		
		if(this.enemyAlerted)	
		{
			// Unlike the scripted moves, this call passes false and is repeated every frame to
			// track the player.
			this.nme.SetTargetPosition(this.gameController.player.transform.position, false);
		}
	}
	
}
