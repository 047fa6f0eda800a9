using UnityEngine;

/// <summary>
/// The editor's sign text panel (the BigPanel prefab), opened when a sign is placed or moved. It shows
/// the sign's text when an existing sign is edited; OK keeps the typed text under the sign's id in
/// GlobalData.panelContent, Cancel closes without writing.
/// </summary>
public class SignPanel : MonoBehaviour
{
	public tk2dUITextInput textInput;

	// The id in the sign's object cell: a new sign's is typeSelected, a moved one's the level DetectItem read.
	int signId;

	void Awake()
	{
		GlobalData.questionAsk = true;
		signId = EditorManager.panelModif ? EditorManager.detectedLevel : EditorManager.typeSelected;
		// A new sign holds an empty text until one is typed: its id stays taken and moving it finds its text.
		if (!EditorManager.panelModif)
			GlobalData.panelContent[signId] = string.Empty;
		textInput.Text = EditorManager.infoPanel;
	}

	void OK()
	{
		GlobalData.panelContent[signId] = textInput.Text;
		EditorManager.ClosePanel();
	}

	void Cancel()
	{
		EditorManager.ClosePanel();
	}
}
