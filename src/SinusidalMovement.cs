/*
 * Bobs the object along its local up axis with a sine wave. The wave's frequency and amplitude
 * both scale with the player's z velocity, so a still player produces no motion.
 */
using UnityEngine;

public class SinusidalMovement : MonoBehaviour 
{
	public CharacterController player;
	
 	private float VelocityFreqFactor;
	private float VelocityAmplitudeFactor;

	
	public float amplitude = 0.25f;
	public float frequency = 0.025f;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		VelocityFreqFactor = player.velocity.z * frequency;
		VelocityAmplitudeFactor = player.velocity.z * amplitude;
		
       // The position moves by the change in the sine value since the last frame. At constant
       // velocity the offset stays within ±amplitude·velocity instead of accumulating.
       transform.position += VelocityAmplitudeFactor *
                (Mathf.Sin(Mathf.PI*2 * VelocityFreqFactor*Time.time) 
                - Mathf.Sin(Mathf.PI*2 * VelocityFreqFactor*(Time.time-Time.deltaTime))) 
                *
               transform.up;
	}
}
