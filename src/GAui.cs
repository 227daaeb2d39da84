/*
 * Subclass of GUIAnim that keeps the base animation behavior. Each move, rotate, scale and fade
 * method for the in and out phases, and each idle loop start or stop method, just calls the base
 * version. Anim_Start, Update and every completion callback are overridden with empty bodies.
 */
using UnityEngine;
using DG.Tweening;

public class GAui : GUIAnim
{
	public override void Anim_Awake()
	{
		base.Anim_Awake ();
	}

	/// <summary>
	/// No base call is made, so any startup work in the base Anim_Start does not run for this
	/// component.
	/// </summary>
	public override void Anim_Start()
	{
   
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}



	public override void Anim_In_Move()
	{
		base.Anim_In_Move ();
	}
	
	/// <summary>
	/// The completion callbacks are empty, so finishing an in or out step triggers nothing extra
	/// here; follow-up behavior belongs in these hooks.
	/// </summary>
	public override void Anim_In_MoveComplete()
	{

	}
	
	public override void Anim_In_Rotate()
	{
		base.Anim_In_Rotate ();
	}
	
	public override void Anim_In_RotateComplete()
	{

	}


	public override void Anim_In_Scale()
	{
		base.Anim_In_Scale ();
	}
	
	public override void Anim_In_ScaleComplete()
	{

	}
	
	public override void Anim_In_Fade()
	{
		base.Anim_In_Fade ();
	}
	
	public override void Anim_In_FadeComplete()
	{

	}
	
	public override void Anim_In_AllComplete()
	{

	}




	public override void Anim_Out_Move()
	{
		base.Anim_Out_Move ();
	}
	
	public override void Anim_Out_MoveComplete()
	{

	}
	
	public override void Anim_Out_Rotate()
	{
		base.Anim_Out_Rotate ();
	}
	
	public override void Anim_Out_RotateComplete()
	{

	}
	
	public override void Anim_Out_Scale()
	{
		base.Anim_Out_Scale ();
	}
	
	public override void Anim_Out_ScaleComplete()
	{

	}
	
	public override void Anim_Out_Fade()
	{
		base.Anim_Out_Fade ();
	}
	
	public override void Anim_Out_FadeComplete()
	{

	}
	
	public override void Anim_Out_AllComplete()
	{

	}





	/// <summary>
	/// The delay is passed through unchanged to the base loop, as in the other idle loop overrides.
	/// </summary>
	public override void Anim_Idle_RotationLoop(float delay)
	{
		base.Anim_Idle_RotationLoop (delay);
	}
	
	public override void Anim_Idle_StopRotationLoop()
	{
		base.Anim_Idle_StopRotationLoop ();
	}
	
	
	
	
	public override void Anim_Idle_ScaleLoop(float delay)
	{
		base.Anim_Idle_ScaleLoop (delay);
	}
	
	public override void Anim_Idle_StopScaleLoop()
	{
		base.Anim_Idle_StopScaleLoop ();
	}
	
	
	
	
	public override void Anim_Idle_FadeLoop(float delay)
	{
		base.Anim_Idle_FadeLoop (delay);
	}
	
	public override void Anim_Idle_StopFadeLoop()
	{
		base.Anim_Idle_StopFadeLoop ();
	}
}
