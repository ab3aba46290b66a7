using UnityEngine;

public class ResourceLoader
{

    //This loads the textfile at a given path, this is the only way to load textfiles from resources folders
    //on the google play store.
    public static string LoadResourceTextfile(string path)
    {
        // Returns the file text; a path with no TextAsset gives null here and the next line
        // throws.
        TextAsset targetFile = Resources.Load<TextAsset>(path);
        return targetFile.text;
    }

}
