/// <summary>
/// Serializable record of one dialogue entry: speaker id, text and format.
/// </summary>
[System.Serializable]
public class DialogueObject  {

    public string characterID;
    public string text;
    public string format;
}
