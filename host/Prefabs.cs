// The host's prefabs: what the engine's prefab assets would hold for the objects the game instantiates (enemies, exit,
// trap, switch, treasure, hidden area, footstep generator, level box, inversion quad, footprint). Prefabs never run
// and survive scene loads; Instantiate gives live clones.
using UnityEngine;

namespace Host
{
	public static class Prefabs
	{
		public static GameObject Enemy, BigEnemy, LightEnemy, Exit, Trap, Switch, Treasure, HiddenArea, FootstepGenerator, LevelBox, InversionQuad, Footprint;

		public static void Build()
		{
			Enemy = EnemyPrefab("Enemy", false, Color.red);
			BigEnemy = EnemyPrefab("BigEnemy", true, Color.red);
			LightEnemy = EnemyPrefab("LightworldEnemy", false, Color.cyan);

			Exit = WithSprite("Exit", "exit");
			Exit.AddComponent<ExitPoint>();
			Trap = WithSprite("Trap", "trap");
			Trap.AddComponent<Trap>();
			Treasure = WithSprite("Treasure", "treasure");
			Treasure.AddComponent<TreasurePickup>();

			Switch = WithSprite("Switch", "switch");
			global::Switch sw = Switch.AddComponent<global::Switch>();
			Scenes.Defaults(sw);
			sw.triggerSound = Data.Clip("switch_metal");

			HiddenArea = WithSprite("HiddenArea", "hidden_area");
			HiddenArea.AddComponent<HiddenArea>().sprite = HiddenArea.GetComponent<tk2dSprite>();

			FootstepGenerator = PlayerLoop.NewPrefab("FootstepGenerator");
			FootstepGenerator.AddComponent<global::FootstepGenerator>();

			InversionQuad = PlayerLoop.NewPrefab("InversionQuad");
			InversionQuad.AddComponent<MeshFilter>();
			InversionQuad.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Inverted"));
			InversionQuad.AddComponent<InversionQuad>();

			Footprint = PlayerLoop.NewPrefab("Footprint");
			FootprintController footprint = Footprint.AddComponent<FootprintController>();
			footprint.spriteRenderer = Scenes.Add<tk2dSprite>("Sprite", Footprint.transform);
			footprint.shadowSpriteRenderer = Scenes.Add<tk2dSprite>("Shadow", Footprint.transform);
			footprint.shadowRenderer = footprint.shadowSpriteRenderer.gameObject.AddComponent<MeshRenderer>();
			footprint.fadeoutCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
			footprint.leftSprite = "footprint_left";
			footprint.rightSprite = "footprint_right";
			footprint.leftShadowSprite = "footprint_left_shadow";
			footprint.rightShadowSprite = "footprint_right_shadow";

			LevelBox = PlayerLoop.NewPrefab("LevelBox");
			LevelBox.AddComponent<BoxCollider>().size = new Vector3(100f, 100f, 1f);
			LevelBox.AddComponent<tk2dUIItem>();
			Rigidbody2D body = LevelBox.AddComponent<Rigidbody2D>();
			body.gravityScale = 0f;
			body.fixedAngle = true;
			body.drag = 2f;
			global::LevelBox box = LevelBox.AddComponent<global::LevelBox>();
			Scenes.Defaults(box);
			box.leftJoint = LevelBox.AddComponent<SpringJoint2D>();
			box.rightJoint = LevelBox.AddComponent<SpringJoint2D>();
			box.leftJoint.distance = box.rightJoint.distance = 150f;
			box.leftJoint.frequency = box.rightJoint.frequency = 1f;
			box.box = Scenes.Add<tk2dSprite>("Box", LevelBox.transform).gameObject;
			box.nameText = Scenes.Add<tk2dTextMesh>("Name", box.box.transform);
			box.lockedObject = Scenes.Add<tk2dSprite>("Locked", box.box.transform).gameObject;
			box.starredObject = Scenes.Add<tk2dSprite>("Starred", box.box.transform).gameObject;
			box.connector = Scenes.Add<tk2dSprite>("Connector", LevelBox.transform).gameObject;
		}

		/// <summary>A monster: its body and collider on the Enemy layer, stopped by walls.</summary>
		static GameObject EnemyPrefab(string name, bool isBig, Color waveColor)
		{
			GameObject prefab = WithSprite(name, isBig ? "big_enemy" : "enemy");
			prefab.layer = LayerMask.NameToLayer(Layers.Enemy);
			Rigidbody2D body = prefab.AddComponent<Rigidbody2D>();
			body.gravityScale = 0f;
			body.fixedAngle = true;
			prefab.AddComponent<CircleCollider2D>().radius = isBig ? 3f : 1.5f;
			global::Enemy enemy = prefab.AddComponent<global::Enemy>();
			enemy.waveColor = waveColor;
			if (isBig)
			{
				enemy.bigEnemyClip = Data.Clip("big_enemy");
				enemy.radius = 40f;
				enemy.engagedRadius = 60f;
			}
			return prefab;
		}

		static GameObject WithSprite(string name, string sprite)
		{
			GameObject prefab = PlayerLoop.NewPrefab(name);
			prefab.AddComponent<tk2dSprite>().SetSprite(sprite);
			return prefab;
		}
	}
}
