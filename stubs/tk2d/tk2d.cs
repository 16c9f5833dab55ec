/*
 * Stand-in for 2D Toolkit (the tk2d* types): text meshes, sprites, fonts, UI cameras and the UI item
 * that a button's click comes through. Nothing is drawn: a sprite is a name, a font is a name.
 */
using System;
using UnityEngine;

public class tk2dFontData : UnityEngine.Object
{
}

[RequireComponent(typeof(Renderer))]
public class tk2dTextMesh : MonoBehaviour
{
	public string text = string.Empty;
	public tk2dFontData font;
	public Vector3 scale = Vector3.one;
	/// <summary>
	/// Nothing is drawn here, so there is no mesh to build from the text.
	/// </summary>
	public void Commit()
	{
	}
}

[RequireComponent(typeof(Renderer))]
public class tk2dSprite : MonoBehaviour
{
	public string spriteName = string.Empty;
	public Vector3 scale = Vector3.one;
	public Color color = Color.white;

	public void SetSprite(string pName)
	{
		spriteName = pName;
	}
}

public class tk2dCamera : MonoBehaviour
{
	public int nativeResolutionWidth = 1024;
	public int nativeResolutionHeight = 768;
}

/// <summary>
/// A camera that passes touches to the UI items it sees; while disabled they get none.
/// </summary>
public class tk2dUICamera : Behaviour
{
}

public class tk2dUIManager : MonoBehaviour
{
	static tk2dUIManager _instance;

	public static tk2dUIManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = UnityEngine.Object.FindObjectOfType<tk2dUIManager>();
				if (_instance == null)
				{
					_instance = new GameObject("tk2dUIManager").AddComponent<tk2dUIManager>();
					DontDestroyOnLoad(_instance);
				}
			}
			return _instance;
		}
	}
}

/// <summary>
/// A touchable UI item. A click reaches it only while the item is active, the UI manager is
/// enabled and the nearest UI camera above it is enabled.
/// </summary>
public class tk2dUIItem : MonoBehaviour
{
	public event Action OnClick;

	public bool canBeClicked
	{
		get
		{
			if (!gameObject.activeInHierarchy || !tk2dUIManager.Instance.enabled) return false;
			for (var t = transform; t != null; t = t.parent)
			{
				var cam = t.GetComponent<tk2dUICamera>();
				if (cam != null) return cam.enabled;
			}
			return false;
		}
	}

	/// <summary>
	/// Press and release on the item, as a touch would.
	/// </summary>
	public bool SimulateClick()
	{
		if (!canBeClicked) return false;
		if (OnClick != null) OnClick();
		return true;
	}
}
