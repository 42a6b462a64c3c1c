// Stand-in for 2D Toolkit (a paid asset no registry serves): sprites that record the sprite shown,
// text meshes, font data and a UI item whose host-side Click raises OnClick while the item is
// enabled and active, as a disabled button takes no touch.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;
	public string spriteName { get; private set; }

	public void SetSprite(string newSpriteName)
	{
		spriteName = newSpriteName;
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dFontData : Object
{
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = string.Empty;
	public Color color = Color.white;
	public tk2dFontData font;
}

public class tk2dUIItem : MonoBehaviour
{
	public event System.Action OnClick;

	public void Click()
	{
		if (enabled && gameObject.activeInHierarchy && OnClick != null)
		{
			OnClick();
		}
	}
}
