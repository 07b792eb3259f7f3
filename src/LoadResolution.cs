using UnityEngine;

[RequireComponent(typeof(UITexture))]
public class LoadResolution : MonoBehaviour
{
	private void Start()
	{
		//------------
		// IF THIS CODE STARTS BREAKING BECAUSE OF A GRAPHICS CHANGE, DO THIS TO LOOK FOR WHAT YOU HAVE BROKEN:
		// search for LoadResolution script, shown as "Load Resolution"
		//------------
		
		UITexture texture = GetComponent<UITexture>();
		if (texture != null)
		{
			string fullPath = GetFullPath( Path, texture.mainTexture.name);
			Texture2D resolvedTexture = Resources.Load( fullPath, typeof(Texture2D)) as Texture2D;
			if (resolvedTexture != null)
			{
				texture.mainTexture = resolvedTexture;
			}
			else
			{
				Debug.LogError( "LoadResolution is unabled to load " + fullPath);
			}
		}
		else
		{
			Debug.LogError( "LoadResolution needs a UITexture script!");
		}
	}

	private void OnDestroy()
	{
		// remove the texture reference because we are destroying the game object (prob loading new screen)
		UITexture texture = GetComponent<UITexture>();
		if (texture != null)
		{
			texture.mainTexture = null;
		}
		else
		{
			Debug.LogError( "LoadResolution needs a UITexture script!");
		}
	}
	
	private string GetFullPath( string path, string file)
	{
		// remove leading / and trailing /
		string workingPath = path.TrimStart( new char[] {'/'});
		workingPath = workingPath.TrimEnd( new char[] {'/'});
		
		// create the full path by concatenating everything
		return workingPath + "/" + Device.Resolution.ToUpper() + "/" + file;
	}

	// CLASS FIELDS
	
	[Tooltip( "The path to the textures to load minus the resolution sub-folder. Path relative to Resources. Code trims leading and trailing /.")]
	public string Path = string.Empty;
}
