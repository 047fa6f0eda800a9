// Stand-in for 2D Toolkit (tk2d) text meshes, UI controls, buttons and camera: components holding
// what the game sets. A text change is printed; a button's Press() sends its message as a click would.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public Color color = Color.white;
	string shown = string.Empty;

	public string text
	{
		get { return shown; }
		set
		{
			if (value == shown) return;
			shown = value;
			StandIn.Print(gameObject.name + ": " + value);
		}
	}

	public void Commit()
	{
	}
}

// What is typed shows in its label (inputLabel), where the game may read it.
public class tk2dUITextInput : MonoBehaviour
{
	public tk2dTextMesh inputLabel;
	string typed = string.Empty;

	public string Text
	{
		get { return typed; }
		set { typed = value; if (inputLabel != null) inputLabel.text = value; }
	}
}

public class tk2dUIToggleButton : MonoBehaviour
{
	public bool IsOn;
}

public class tk2dUIToggleControl : MonoBehaviour
{
	public bool IsOn;
}

public class tk2dUIScrollbar : MonoBehaviour
{
	public float Value;
}

public class tk2dUIScrollableArea : MonoBehaviour
{
	public float ContentLength;
}

public class tk2dButton : MonoBehaviour
{
	public GameObject targetObject;
	public string messageName = string.Empty;

	public virtual void Press()
	{
		if (enabled && targetObject != null && messageName != string.Empty)
			targetObject.SendMessage(messageName);
	}
}

// The project's own button script: plays SoundChosen and passes messageOption when it is set.
public class tk2dButtonOriginal : tk2dButton
{
	public int messageOption;
	public string SoundChosen = string.Empty;

	public override void Press()
	{
		if (!enabled) return;
		if (SoundChosen != string.Empty) AudioController.Play(SoundChosen);
		if (targetObject == null || messageName == string.Empty) return;
		if (messageOption != 0) targetObject.SendMessage(messageName, messageOption);
		else targetObject.SendMessage(messageName);
	}
}

// The project's own button script that also shows a tooltip (not drawn here).
public class tk2dButtonTooltip : tk2dButton
{
}

public class tk2dCameraResolutionOverride
{
	public enum AutoScaleMode { None, Auto }

	public AutoScaleMode autoScaleMode = AutoScaleMode.Auto;
}

public class tk2dCamera : MonoBehaviour
{
	// The editor expects three overrides on its UI camera (EditorManager.cs).
	public tk2dCameraResolutionOverride[] resolutionOverride =
	{
		new tk2dCameraResolutionOverride(), new tk2dCameraResolutionOverride(), new tk2dCameraResolutionOverride()
	};
}
