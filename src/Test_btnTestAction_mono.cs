/*
 * Appends a line with a random value from 0 to 1 to textList whenever OnClick is received.
 */
using UnityEngine;

public class Test_btnTestAction_mono : MonoBehaviour {

	public GameObject mAtlas;
	public UITextList textList;

	void OnClick ()
	{
		textList.Add("hello world. this is a test, here is a random value: " + Random.value + "\n");
	}
}
