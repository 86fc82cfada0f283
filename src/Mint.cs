/*
 * Holds a coffer and a chapter. NamesFileForChapter maps each of the three chapters to a name with
 * the same text, and any other Chapter value falls back to "ChapterOne".
 */
using UnityEngine;

public class Mint : MonoBehaviour 
{
	public ResourcePile coffer;
    public Chapter chapter;

	void Start () 
	{
	
	}
	
	void Update () 
	{

    }

    public static string NamesFileForChapter(Chapter aChapter)
    {
        switch (aChapter)
        {
            case Chapter.ChapterOne:
                return "ChapterOne";
            case Chapter.ChapterTwo:
                return "ChapterTwo";
            case Chapter.ChapterThree:
                return "ChapterThree";
            default:
                return "ChapterOne";
        }
    }

}
