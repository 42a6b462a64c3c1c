/// <summary>
/// A message and a close button.
/// </summary>
public class AlertPanel : PanelScript {
	
	public tk2dTextMesh messageText;
	public tk2dUIItem closeButton;
	
	protected override void Awake()
	{
		closeButton.OnClick += CloseButtonClicked;
	}
	
	private void CloseButtonClicked()
	{
		AudioController.instance.PlayUISound(SoundEnum.soundButtonClick, 1.0f);
		Destroy();
	}
}
