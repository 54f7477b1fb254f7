using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pooled footprint that fades over maxLifetime, then returns itself to the level's pool and leaves
/// its tracking list.
/// </summary>
public class FootprintController : MonoBehaviour {
    #region Fields
    public enum FootprintType { Left, Right }

    LevelBuilder level;

    [HideInInspector]
    public float lifetime;
	[HideInInspector]
	public float shadowLifetime;

    public AnimationCurve fadeoutCurve; // a description of how this footprint fades over its lifetime

    Transform _xform;
    public tk2dSprite spriteRenderer;
	public tk2dSprite shadowSpriteRenderer;
	
    public string leftSprite, leftShadowSprite, rightSprite, rightShadowSprite;
    [HideInInspector]
    public Color color;
	private Color originalColor;
	
	public MeshRenderer shadowRenderer;
    public float maxLifetime = 3f;
	public float maxShadowLifetime = 3f;
	
	private bool hasShadow;
    [HideInInspector]
    public float alphaCap = 1f;

    [HideInInspector]
    private List<FootprintController> returnList;
    #endregion

    void Awake()
    {
        _xform = transform;
    }

    // initializes the position, angle, type, and color of the footprint instance
    public void Init(LevelBuilder level, List<FootprintController> returnList, Vector3 position, float angle, FootprintType type, Color color) {
        this.level = level;
        this.returnList = returnList;
        this.color = color;
		originalColor = color;
		// Init runs on every reuse from the pool, so fade and shadow state are reset here.
		ResetLifetime();
        alphaCap = 1f;

        if (type == FootprintType.Left)
        {
			spriteRenderer.SetSprite(leftSprite);
			shadowSpriteRenderer.SetSprite(leftShadowSprite);
        }
        else if (type == FootprintType.Right)
        {
			spriteRenderer.SetSprite(rightSprite);
			shadowSpriteRenderer.SetSprite(rightShadowSprite);
        }
		
		hasShadow = true;
		shadowSpriteRenderer.Alpha = 1f;
        shadowRenderer.enabled = true;
		
        spriteRenderer.color = color; // this is redundant with the Update() fade
        _xform.position = position;

        // use radians to twist toward the angle the child is facing, subtract 90 degrees to look right in the editor
        _xform.rotation = Quaternion.AngleAxis((angle - Mathf.PI / 2f) * Mathf.Rad2Deg, Vector3.forward);
    }

    public void ResetLifetime() {
    	lifetime = maxLifetime;
		shadowLifetime = maxShadowLifetime;
    }

    public void Update()
    {
        float dt = Time.deltaTime; //time.deltatime, treated as constant unless ran with performance issues

        // update lifetime
        lifetime -= dt; // constant decay; may want to change statement up a bit to look at percentages of the total lifespan
		
		// FADE STUFF
		Color color = spriteRenderer.color;
		// Ratio runs from 1 down past 0; 1.5 left of 3 evaluates the curve at 0.5.
		float alpha = Mathf.Min(alphaCap, fadeoutCurve.Evaluate(lifetime / maxLifetime));
		// Only RGB is scaled, so the footprint darkens rather than turning transparent.
		color.r = originalColor.r * alpha;
		color.g = originalColor.g * alpha;
		color.b = originalColor.b * alpha;
		
		spriteRenderer.color = color;
		
		// move sprite back if necessary so that it appears to fade below the wood
		Vector3 vec = _xform.localPosition;
		// Depth goes from -1 at full brightness toward 0 as it fades.
		vec.z = -alpha;
		
		_xform.localPosition = vec;
		
		if(hasShadow) {
			shadowLifetime -= dt;
			// Linear from 1 down past 0, then the shadow is hidden for good.
			shadowSpriteRenderer.Alpha = shadowLifetime / maxShadowLifetime;
			if(shadowLifetime < 0f) {
				shadowRenderer.enabled = false;
				hasShadow = false;
			}
		}

        // return the footprint to the pool
        if (lifetime < 0f) {
            // Removed from the pool's owner and the list in the same frame.
            level.footprintPool.PutObject(this);
            returnList.Remove(this);
        }
    }
}
