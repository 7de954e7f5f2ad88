/*
 * Sets the shared material's texture, and so every renderer using that material, to the win avatar
 * chosen by the global avatar index.
 */
using UnityEngine;

public class EndGameController : MonoBehaviour
{

	[SerializeField]
	private Renderer _avatar;

	private void Start ()
	{
		_avatar.sharedMaterial.mainTexture = LoadAvatar("good_"+GameFacade.globalValues.avatarIndex.ToString() + "_win");
	}

	public Texture LoadAvatar (string path)
	{
		return Resources.Load ("avatars/" + path) as Texture;
	}

}
