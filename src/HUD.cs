using UnityEngine;

public class HUD : Singleton<HUD> {
	
	// Handed over by the scene.
	public GameObject mainMenu;
	
	public void CloseMainMenu()
	{
		mainMenu.SetActive(false);
	}
}
