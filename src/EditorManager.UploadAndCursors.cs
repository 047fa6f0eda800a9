/*
 * Publishes the current map in two steps and moves editor selector markers. PublishThis sends the
 * map's metadata with a hash to the server. When the reply is non-empty, it starts UploadMap,
 * which sends GlobalData.dungeonLayersTXT under a name built from that reply and closes the
 * publish menu on success. The cursor methods each take a 1-based index as text and move a marker
 * onto the matching anchor object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public partial class EditorManager : MonoBehaviour
{
	IEnumerator PublishThis(){
		// Md5 over player name, map name and secretKey, joined in that order; only the hash goes
		// into the query, never secretKey itself.
		string hash = GlobalData.Md5Sum(GlobalData.PLAYER_NAME+textPublishMapName.text+secretKey);
		// Post the URL to the site and create a download object to get the result.
		string post_url = publishURL + "Creator=" + WWW.EscapeURL(GlobalData.PLAYER_NAME) + "&Name=" + WWW.EscapeURL(textPublishMapName.text) + "&Description=" + WWW.EscapeURL(textPublishMapDescription.text) + "&Type=" + GlobalData.MAP_TYPE + "&Size=" + GlobalData.DUNGEON_SIZE + "&Tier=" + GlobalData.DUNGEON_ZONE + "&hash=" + hash;

		WWW hs_post = new WWW(post_url);
		infoPublish.color = Color.green;
		infoPublish.text = "Connecting...";
		infoPublish.Commit();
		
		// wait until the download is done
		yield return hs_post;
		string result = hs_post.text;

        // The reply is prefixed with "map_" to form the upload tag, so a reply of 42 makes
        // UploadMap send the file as map_42.txt.
        result = "map_" + result;

		if (hs_post.error != null || result =="map_Â§bad") {
			infoPublish.color = Color.red;
			infoPublish.text = "There was an error:\n"+hs_post.error;
			infoPublish.Commit();
			AudioController.Play("NotGood");
		} else {
	        // An empty reply still reaches here as "map_", so the raw reply text is checked and
	        // the upload is skipped.
	        if(hs_post.text.Length!=0){
		        StartCoroutine(UploadMap(GlobalData.dungeonLayersTXT,result));
	        }
		}
	}

	public IEnumerator UploadMap(string map,string tag)
	{
		var myURL = "http://www.mapserver.example/paperdungeonsdatabase/ES2.php?webfilename="+tag+".txt";
		ES2Web web = new ES2Web(myURL + "&tag=map");

        yield return StartCoroutine(web.Upload(map));

		if (web.isError){
			Debug.LogError(web.errorCode + ":" + web.error);
			infoPublish.color = Color.red;
			infoPublish.text = web.errorCode + ":" + web.error;
			infoPublish.Commit();
			AudioController.Play("NotGood");
		}else{
			AudioController.Play("HealingTile");
			ToCancelPublish();
		}
	}
	
	void PencilMoveCursor(string num){
		// The index is 1-based: "1" moves to pencilPos[0], and each mover below works the same
		// way; text that isn't a number from 1 to the array length throws.
		int n = int.Parse(num);
		FondPencilSelector.transform.position = pencilPos[n-1].transform.position;
	}
	
	void EraserMoveCursor(string num){
		int n = int.Parse(num);
		FondEraserSelector.transform.position = eraserPos[n-1].transform.position;
	}
	
	void MoveFloor(string num){
		int n = int.Parse(num);
		positionFloor.transform.position = floorPos[n-1].transform.position;
	}
	
	void MovePaper(string num){
		int n = int.Parse(num);
		positionPaper.transform.position = paperPos[n-1].transform.position;
	}
	
	void MoveZone(string num){
		int n = int.Parse(num);
		positionZone.transform.position = zonePos[n-1].transform.position;
	}
	
	void MoveSize(string num){
		int n = int.Parse(num);
		positionSize.transform.position = sizePos[n-1].transform.position;
	}
	
	void MoveMode(string num){
		int n = int.Parse(num);
		positionMode.transform.position = modePos[n-1].transform.position;
	}	
}
