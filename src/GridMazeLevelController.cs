/*
 * Spawns a "BigEnemy" at "big_nme_start", inactive and ignoring sounds. The first entry into
 * "switcher3" wakes it, and four seconds later it is sent to "big_nme_end".
 */
using UnityEngine;
using System.Collections;

public class GridMazeLevelController : BaseLevelController
{
	public float nmeSpeed = 0.3f;
	
	[HideInInspector] public Enemy nme;
	
	public override void Init()
	{
		base.Init();

		var startPos = this.gameController.level.GetMarkerPos("big_nme_start");
	
		this.nme = this.gameController.level.CreateEnemy(startPos.x, startPos.y, "BigEnemy", false, true, true, false);

		this.nme.ignoreSounds = true;
		
		this.nme.IsActive = false;
		
		this.nme.topSpeed = nmeSpeed;
		
		this.gameController.level.GetTrigger("switcher3").OnEnterTrigger += HandleOnEnterTrigger;
	}
	
	void HandleOnEnterTrigger (ScriptTrigger obj)
	{
		 obj.OnEnterTrigger -= HandleOnEnterTrigger;
		 this.nme.WakeUpAnim(2.0f);
		 this.nme.IsActive = true;
		 // Only the first entry into the trigger starts the sequence.
		 this.nme.StartCoroutine(NMESequence());
	}
	
	IEnumerator NMESequence()
	{
		yield return new WaitForSeconds(4);
		
		// The end marker is looked up only when the wait ends, not in Init.
		this.nme.SetTargetPosition( this.gameController.level.GetMarkerPos("big_nme_end"), true);
	}
}
