using UnityEngine;

/// <summary>
/// How sound waves move and look, and the colours of the areas they cross.
/// </summary>
public class SoundRenderOptions : MonoBehaviour {

	public float soundSpeed = 40f;
	public float lineWidth = 0.3f;
	public float lineLifetimeRandomScaler = 0.2f;
	public float exitLineWidthScaler = 2f;
	// How long each drawn segment stays on screen before it is swept.
	public float segmentLifetime = 0.5f;

	public Color normalLineColor = Color.white;
	public Color deathColor = new Color(0.8f, 0f, 0f);
	public Color treasureColor = new Color(1f, 0.85f, 0.2f);
	public Color trapLineColor = new Color(1f, 0.1f, 0.1f);
	public Color exitLineColor = new Color(0.3f, 1f, 0.4f);
	public Color buttonLineColor = new Color(1f, 0.9f, 0.3f);
	public Color deepWaterLineColor = new Color(0.2f, 0.5f, 1f);

	/// <summary>
	/// The light world inverts the screen, so tinted colours are flipped here to keep their hue;
	/// greys are left as they are, as SoundGenerator does with its wave colours.
	/// </summary>
	public void Invert() {
		this.normalLineColor = this.normalLineColor.InvertIfNotGreyscale();
		this.deathColor = this.deathColor.InvertIfNotGreyscale();
		this.treasureColor = this.treasureColor.InvertIfNotGreyscale();
		this.trapLineColor = this.trapLineColor.InvertIfNotGreyscale();
		this.exitLineColor = this.exitLineColor.InvertIfNotGreyscale();
		this.buttonLineColor = this.buttonLineColor.InvertIfNotGreyscale();
		this.deepWaterLineColor = this.deepWaterLineColor.InvertIfNotGreyscale();
	}

	/// <summary>
	/// The colour a wave takes inside an area of the given SoundAreaType bits; invisible areas and
	/// sound-wave switches return the colour unchanged.
	/// </summary>
	public Color GetAreaColor(uint areaType, Color color) {
		if ((areaType & (uint) SoundAreaType.Traps) != 0) {
			return this.trapLineColor;
		}
		if ((areaType & (uint) SoundAreaType.Exits) != 0) {
			return this.exitLineColor;
		}
		if ((areaType & (uint) SoundAreaType.NormalButtons) != 0) {
			return this.buttonLineColor;
		}
		if ((areaType & (uint) SoundAreaType.DeepWater) != 0) {
			return this.deepWaterLineColor;
		}
		return color;
	}
}
