/*
 * Instantiates panel prefabs loaded from "Prefabs/Panels/" plus a name and returns the panel
 * script of the copy after filling in its data.
 */
using UnityEngine;

public enum AlertPanelSize
{
	Normal,
}

/// <summary>
/// Opens panels from their prefabs under Resources/Prefabs/Panels and hands them what they show.
/// </summary>
public class PanelModel : Singleton<PanelModel> {
	
	public CrownBossPanel CreateCrownBossPanel()
	{
		return CreatePanel("CrownBossPanel").GetComponent<CrownBossPanel>();
	}
	
	public AlertPanel CreateAlertPanel(string text, AlertPanelSize alertPanelSize)
	{
		// AlertPanelSize.Normal forms the name AlertPanelNormal.
		AlertPanel alertPanel = CreatePanel("AlertPanel" + alertPanelSize).GetComponent<AlertPanel>();
		alertPanel.messageText.text = text;
		return alertPanel;
	}
	
	public CrownBossRewardPanel CreateCrownBossRewardPanel(int day)
	{
		CrownBossRewardPanel rewardPanel = CreatePanel("CrownBossRewardPanel").GetComponent<CrownBossRewardPanel>();
		rewardPanel.Initialize(day);
		return rewardPanel;
	}
	
	private GameObject CreatePanel(string prefabName)
	{
		return (GameObject)Object.Instantiate(Resources.Load("Prefabs/Panels/" + prefabName));
	}
}
