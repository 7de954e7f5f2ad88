/*
 * Shows one level-specific line from an XML resource and pauses the game until the first mouse
 * press, which restores time and hides the bubble.
 */
using UnityEngine;
using System.Xml;

public class SpecialMissionBubbleController : MonoBehaviour {



	private const string TEXT_FILE = "bubbleText";
	
	private float _currentTime;
	

	[SerializeField]
	private TextMesh _text;


	void Awake() 
	{
		_currentTime = 0f;
		TextAsset textAsset = Resources.Load( TEXT_FILE ) as TextAsset;
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml( textAsset.text );
		// The enum member name becomes the element name, so LevelType.eJungle selects
		// /InfoText/eJungle.
		XmlNode text = doc.SelectSingleNode("/InfoText/" + GameFacade.globalValues.currentLevelType.ToString());
		_text.text=   text.InnerText;
		ShowText();
	}

	private void EndShowText()
	{
		Time.timeScale = 1.0f;
		GameFacade.instance.model.isPaused = false ; 
		gameObject.SetActive(false);
	}
	
	private void ShowText()
	{
		Time.timeScale = 0.0f;
		GameFacade.instance.model.isPaused = true ; 
	}
	/// <summary>
	/// LateUpdate still runs while Time.timeScale is 0, which lets the click end the pause.
	/// </summary>
	private void LateUpdate() 
	{
		if( Input.GetMouseButtonDown(0) )
		{
			EndShowText();
		}
		_currentTime += Time.fixedDeltaTime;
	}
}
