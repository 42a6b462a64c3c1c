using UnityEngine;

/// <summary>
/// Base of the UI panels; Destroy removes the panel.
/// </summary>
public class PanelScript : MonoBehaviour {
	
	protected virtual void Awake()
	{
	}
	
	protected virtual void Start()
	{
	}
	
	public virtual void Destroy()
	{
		Destroy(gameObject);
	}
}
