/*
 * Shows story text from the "info" XML resource and freezes time while a ScrollObject scrolls it.
 * When ScrollEnd fires, the screen hides itself and then either resumes time for jungle level 1 or
 * asks the game controller to load the end-of-level menu.
 */
using UnityEngine;
using System.Xml;
using com.torvazo.domain.level;

public class StoryScreenController : MonoBehaviour 
{

	private const string TEXT_FILE = "info";

	[SerializeField]
	private ScrollObject _scrollObject ;

	[SerializeField]
	private TextMesh _text ;


	void Awake()
	{
		_scrollObject.ScrollEnd += EndScroll ;
		// Time is frozen before ChooseLevel plays the CutScene sound.
		ShowText();
		TextAsset textAsset = Resources.Load( TEXT_FILE ) as TextAsset;
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.LoadXml( textAsset.text );
		XmlNode text = doc.SelectSingleNode("/InfoText/" + ChooseLevel() );
		_text.text=   text.InnerText;
	}

	void EndScroll( ScrollObject scroll )
	{
		gameObject.SetActive(false);
		if( GameFacade.globalValues.currentLevelType == LevelType.eJungle && GameFacade.globalValues.currentLevel == 1)
		{
			Time.timeScale = 1;
		}
		else
		{
			GameFacade.instance.gameController.LoadMenuEndLevel() ;
		}
	}

	void ShowText()
	{
		Time.timeScale = 0 ;
	}
	
	/// <summary>
	/// Jungle level 1 gets its own intro text. Any other level plays the cutscene sound and shows
	/// the text of the level type whose integer value is one higher, so a type stored as 2 shows
	/// the text of the type stored as 3.
	/// </summary>
	string ChooseLevel()
	{
		if( GameFacade.globalValues.currentLevelType == LevelType.eJungle && GameFacade.globalValues.currentLevel ==1 ) 
		{
			return GameFacade.globalValues.currentLevelType.ToString() ;
		}
		SoundController.instance.Play( SoundType.CutScene ) ;
		int index = (int)GameFacade.globalValues.currentLevelType ;
		LevelType nextLevelType = (LevelType)( index+1 );
		return nextLevelType.ToString() ;
	}
}
