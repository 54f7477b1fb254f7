/*
 * At Init, the object named "follower" gets a heavy, gravity-free, drag-damped Rigidbody2D. Each
 * physics step pushes it toward a point 20 units from the player on the follower's own side.
 */
using UnityEngine;

public class FollowerLevelController : BaseLevelController
{
	GameObject follower;
	Rigidbody2D followerBody;
	
	public override void Init()
	{
		base.Init();
		
		this.follower = this.gameController.level.GetNamedObject("follower");
		this.followerBody = this.follower.AddComponent<Rigidbody2D>();
		this.followerBody.mass = 1000;
		this.followerBody.fixedAngle = true;
		this.followerBody.gravityScale = 0;
		this.followerBody.drag = 10;
	}
	
	void FixedUpdate()
	{
		Vector3 playerPos = this.gameController.player.transform.position;
		Vector3 followerPos = this.follower.transform.position;
		
		Vector3 swingAdjust = new Vector3(20, 0, 0);
		if( playerPos.x > followerPos.x )
		{
			swingAdjust.x *= -1;
		}
		Vector3 targetPos = playerPos + swingAdjust;
		
		Vector2 toTarget = targetPos - followerPos;
		// The force grows with distance. Example: 10 units away gives 1,000,000, against mass 1000
		// and drag 10.
		this.followerBody.AddForce(toTarget * 100000f);
	}
}
