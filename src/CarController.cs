/*
 * Drives a car by copying a speed value into the motor of each of its wheel joints. The speed
 * ramps up or down, or decays, once per frame. Input comes from SetDxUp and SetDxDown, which
 * CarManager calls. A bot instead steers toward the Player-tagged object by comparing x positions.
 * Update changes speed using frame time, and FixedUpdate applies it to the wheels. ImDead, called
 * by Head, reports the round result to GameController and stops further input.
 */
using UnityEngine;

public class CarController : MonoBehaviour
{
	// config
	public bool isBot;
	public float maxSpeed;
	public float speed;
	public float speedUp;
	public float dx;
	public bool dxUp;
	public bool dxDown;
	public WheelJoint2D[] wheels;
	public bool isAlive = true;
	private Transform _player;
	private Transform _COM;

	void OnEnable(){
		// If there is a child named COM, its local position becomes the rigidbody's center of
		// mass; if not, the car keeps its default center of mass.
		_COM = transform.FindChild ("COM");
		if (_COM == null) {
			_COM = transform;
						} else
			GetComponent<Rigidbody2D> ().centerOfMass = new Vector2 (_COM.localPosition.x, _COM.localPosition.y);
		if (isBot)
			_player = GameObject.FindGameObjectWithTag ("Player").transform;
	}

	public void SetDxUp(bool isOn){
		dxUp = isOn;
	}

	public void SetDxDown(bool isOn)
	{
		dxDown = isOn;
	}

	void Update()
	{
		if(isBot)
		{
			Vector3 pos = transform.position;
			if(pos.x < _player.position.x)
			{
				dxUp = true;
				dxDown = false;
			}
			else
			{
				dxUp = false;
				dxDown = true;
			}
		}
		if(dxUp)
		{
			speed = speed + (speedUp * Time.deltaTime);
			if(speed > maxSpeed)
				speed = maxSpeed;
		}
		if(dxDown)
		{
			speed = speed - (speedUp * Time.deltaTime);
			if(speed < -maxSpeed)
				speed = -maxSpeed;
		}
		if(!dxUp && !dxDown)
		{
			// With neither input held, speed shrinks by 10% per frame, e.g. 10 becomes 9 and then
			// 8.1, so the decay rate depends on frame rate.
			speed = speed * 0.9f;
		}
	}
	
	void FixedUpdate()
	{
		foreach (WheelJoint2D wheel in wheels) {
			JointMotor2D motor = wheel.motor;
			// JointMotor2D is a struct, so the copy is edited and then assigned back to the joint.
			motor.motorSpeed = speed;
			wheel.motor = motor;
		}
	}
	public void ImDead(){
		// In scene 1, the AI mode, isBot true means the bot died, and EndRound gives the point to
		// the player; in other scenes, the Player tag decides who lost.
		if (Application.loadedLevel == 1)
			GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController> ().EndRound (isBot);
		else {
			if (gameObject.tag == "Player")
				GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController> ().EndRound (false);
			else
				GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController> ().EndRound (true);
		}
		// Clearing isBot and both flags stops the steering, so speed decays toward zero after
		// death.
		isBot = false;
		dxUp = false;
		dxDown =false;
	}
}
