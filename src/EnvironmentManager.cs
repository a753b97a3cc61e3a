/*
 * Sets the scene backdrop by writing textures into the materials of the background, sky, cloud and
 * snow meshes, and reads the background, sky and cloud textures back for callers. Animation
 * playback starts only once the application singleton reports that initialization is complete.
 * Changing the clip rebuilds the Animation component and carries its settings over. Weather start
 * and stop calls add or subtract configured amounts from two public values, so each start needs
 * its matching stop to bring them back to the Awake baseline.
 */
using UnityEngine;
using UnityEngine.UI;
using com.branevia.retroracers;

public class EnvironmentManager : MonoBehaviour, IWeatherEventHandler {

	#region Serialized Variables
	[SerializeField] private MeshRenderer m_backgroundMesh	= null;
	[SerializeField] private MeshRenderer m_SkyMesh			= null;
	[SerializeField] private MeshRenderer m_CloudMesh		= null;
	[SerializeField] private MeshRenderer[] m_snowMeshs		= null;

	[SerializeField] private GameObject 	m_defaultSign  = null;
	[SerializeField] private GameObject 	m_defaultFinishLine = null;
	[SerializeField] private Texture	m_defaultDayTexture  = null;
	[SerializeField] private Texture	m_defaultNightTexture  = null;
	[SerializeField] private Texture	m_defaultAlphaTexture  = null;
	[SerializeField] private Texture	m_defaultDayTextureSmall  = null;
	[SerializeField] private Texture	m_defaultNightTextureSmall = null;
	[SerializeField] private Texture	m_defaultAlphaTextureSmall = null;
	[SerializeField] private AnimationClip 	m_defaultEnvironmentAnimation = null;
	#endregion Serialized Variables

	#region Member Variables
	/// <summary>
	/// Filled lazily by GetAnimation on its first call.
	/// </summary>
	private Animation 	m_animation = null;
	#endregion Member Varibles

	/// <summary>
	/// Starts at 1 in Awake and rises by the configured rain and snow amounts while that weather is
	/// active.
	/// </summary>
	public float WeatherCurveFactor {get; private set;}
	public float WeatherInputFilter {get; private set;}

	private void Awake(){
		WeatherCurveFactor = 1f;
		WeatherInputFilter = 0f;
	}

	private void Start(){
		if (RRApplication.Instance != null){
			// If the singleton is missing at Start, Initialize is never subscribed and nothing
			// here starts the animation.
			RRApplication.Instance.onInitializationComplete += this.Initialize;
		}
	}

	private void Initialize(){
		// Plays the component's current default clip.
		this.GetComponent<Animation>().Play();
	}

	/// <summary>
	/// SetAnimation returns early on null, so the current animation keeps playing after a clear.
	/// </summary>
	internal void Clear(){
		this.SetBackground(null, null, null);
		this.SetSun(null);
		this.SetClouds(null);
		this.SetAnimation(null);
	}

	internal void SetBackground(Texture p_mainTex, Texture p_secondaryTex, Texture p_alphaTex){
		// These setters write to sharedMaterial, so the change reaches every renderer using that
		// material asset.
		this.m_backgroundMesh.sharedMaterial.SetTexture("_DayTex", p_mainTex);
		this.m_backgroundMesh.sharedMaterial.SetTexture("_AlphaTex", p_alphaTex);
		// Night falls back to the main texture: SetBackground(day, null, alpha) puts day in both
		// slots.
		this.m_backgroundMesh.sharedMaterial.SetTexture("_NightTex", (p_secondaryTex != null? p_secondaryTex:p_mainTex));
	}

	public void SetSun(Texture p_texture){
		this.m_SkyMesh.sharedMaterial.SetTexture("_SunTex", p_texture);
	}

	public void SetClouds(Texture p_texture){
		this.m_CloudMesh.sharedMaterial.SetTexture("_CloudTex", p_texture);
	}

	public void SetSnow(Texture p_texture){
		for (int i = 0; i < m_snowMeshs.Length; i++) {
			// Unlike the other setters, .material gives each snow renderer its own material
			// instance, so the shared asset is left unchanged.
			m_snowMeshs[i].material.SetTexture("_MainTex", p_texture);
		}
	}

	internal Texture GetDayTexture(){
		return this.GetTexture("_DayTex");
	}

	internal Texture GetNightTexture(){
		Texture t_texture =  this.GetTexture("_NightTex");
		// Mirrors the SetBackground fallback, so callers get the day texture when no night texture
		// is set.
		return (t_texture != null? t_texture:this.GetDayTexture());
	}

	internal Texture GetAlphaTexture(){
		return this.GetTexture("_AlphaTex");
	}

	internal Texture GetSunTexture(){
		return this.m_SkyMesh.sharedMaterial.GetTexture("_SunTex");
	}

	internal Texture GetCloudTexture(){
		return this.m_CloudMesh.sharedMaterial.GetTexture("_CloudTex");
	}

	private Texture GetTexture(string p_id){
		return m_backgroundMesh.sharedMaterial.GetTexture(p_id);
	}

	internal void SetAnimation(AnimationClip p_animation){
		if (p_animation == null){
			return;
		}
		// With no Animation component on the object, the clip is ignored.
		Animation t_animation = this.GetComponent<Animation>();
		if (t_animation != null){
			// The settings are read before the old component is destroyed, because they are
			// reapplied to the new one.
			AnimationCullingType t_cullingType 	= t_animation.cullingType;
			WrapMode t_wrapMode 				= t_animation.wrapMode;
			bool t_playAutomatically	 		= t_animation.playAutomatically;
			bool t_animatePhysics				= t_animation.animatePhysics;

			// DestroyImmediate removes the old component at once rather than at frame end, before
			// the new one is added.
			this.DestroyAnimationComponent();

			t_animation = this.CreateAnimationComponent(t_cullingType, t_wrapMode, t_playAutomatically, t_animatePhysics);

			if (p_animation != null){
				// The clip is registered under its own name, made the default and played at once.
				t_animation.AddClip(p_animation, p_animation.name);
				t_animation.clip = p_animation;
				t_animation.Play();
			}
		}
	}

	private void DestroyAnimationComponent(){
		if (this.GetComponent<Animation>() == null){
			return;
		}
		GameObject.DestroyImmediate(this.GetComponent<Animation>());
	}

	private Animation CreateAnimationComponent(AnimationCullingType p_type, WrapMode p_wrap, bool p_playAutomatically, bool p_animatePhysics){
		Animation t_animation				= this.gameObject.AddComponent<Animation>();
		t_animation.cullingType				= p_type;
		t_animation.wrapMode				= p_wrap;
		t_animation.playAutomatically		= p_playAutomatically;
		t_animation.animatePhysics			= p_animatePhysics;
		return t_animation;
	}

	internal AnimationClip GetAnimation(){
		if (this.m_animation == null){
			this.m_animation  = this.GetComponent<Animation>();
		}
		// Returns the default clip, which SetAnimation assigns.
		return this.m_animation.clip;
	}

	public GameObject GetDefaultSign(){
		return this.m_defaultSign;
	}

	internal GameObject GetDefaultFinishLine(){
		return this.m_defaultFinishLine;
	}

	public Texture GetDefaultDayTexture(){
		return this.m_defaultDayTexture;
	}

	public Texture GetDefaultNightTexture(){
		return this.m_defaultNightTexture;
	}

	public Texture GetDefaultAlphaTexture(){
		return this.m_defaultAlphaTexture;
	}

	public AnimationClip GetDefaultEnvironmentAnimation(){
		return this.m_defaultEnvironmentAnimation;
	}

	public Texture GetDefaultDayTextureSmall(){
		return this.m_defaultDayTextureSmall;
	}

	public Texture GetDefaultNightTextureSmall(){
		return this.m_defaultNightTextureSmall;
	}

	public Texture GetDefaultAlphaTextureSmall(){
		return this.m_defaultAlphaTextureSmall;
	}

	/// <summary>
	/// Needs RRApplication.Instance to be set. With a factor of 1 and a RainAdditionalCurveFactor
	/// of 0.5, the factor becomes 1.5, and StopRain brings it back to 1.
	/// </summary>
	public void StartRain(float p_transitionDuration) {
		WeatherCurveFactor += RRApplication.Instance.Configuration.RainAdditionalCurveFactor;
		WeatherInputFilter += RRApplication.Instance.Configuration.InputFilterRainAdditionalDuration;
	}
	public void StopRain(float p_transitionDuration) {
		WeatherCurveFactor -= RRApplication.Instance.Configuration.RainAdditionalCurveFactor;
		WeatherInputFilter -= RRApplication.Instance.Configuration.InputFilterRainAdditionalDuration;
	}
	/// <summary>
	/// Adds to whatever rain has already added, so with both active the factor is 1 plus the rain
	/// amount plus the snow amount.
	/// </summary>
	public void StartSnow(float p_transitionDuration) {
		WeatherCurveFactor += RRApplication.Instance.Configuration.SnowAdditionalCurveFactor;
		WeatherInputFilter += RRApplication.Instance.Configuration.InputFilterSnowAdditionalDuration;
	}
	public void StopSnow(float p_transitionDuration) { 
		WeatherCurveFactor -= RRApplication.Instance.Configuration.SnowAdditionalCurveFactor;
		WeatherInputFilter -= RRApplication.Instance.Configuration.InputFilterSnowAdditionalDuration;
	}
}
