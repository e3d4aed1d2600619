/*
 * Exposes the most recently awakened instance through a static field, along with its response
 * label.
 */
using UnityEngine;


public class WebTest : MonoBehaviour {
	public static WebTest _instance;
	public UILabel _responseLabel;


	void Awake()
	{
		_instance = this;
	}
}
