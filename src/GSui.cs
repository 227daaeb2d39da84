/*
 * Subclass of GUIAnimSystem whose start and update hooks do nothing.
 */
using UnityEngine;
using DG.Tweening;

public class GSui : GUIAnimSystem
{


	public override void GUIAnimSystemStart()
	{

	}
	
	public override void GUIAnimSystemUpdate()
	{

	}

}
