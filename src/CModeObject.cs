using UnityEngine;

/// <summary>
/// Base for mode objects; CModeControl reaches Init, Close and Pause through SendMessage or a
/// direct call.
/// </summary>
public class CModeObject : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public virtual void Init()
	{
	}

	public virtual void Close()
	{
	}
	
	public virtual void Pause(bool isPause)
	{
	}
}
