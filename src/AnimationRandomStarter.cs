/*
 * While the component is enabled, replays the default clip of the attached Animation after random
 * waits between MinInterval and MaxInterval seconds.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class AnimationRandomStarter : MonoBehaviour 
{
	public float MinInterval = 10;
	public float MaxInterval = 15;
	
	private Animation _animation;
	void Awake () 
	{ 
		_animation = animation;
	}
    
	void OnEnable()
	{
		// Started by name so that OnDisable can stop it by the same name; enabling again begins
		// with a fresh wait.
		StartCoroutine("PlayAnimation");
	}

	void OnDisable()
	{
		StopCoroutine("PlayAnimation");
	}
	
	IEnumerator PlayAnimation()
	{
		while(true)
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(MinInterval, MaxInterval));
			_animation.Play();
		}
	}
}
