/// <summary>
/// Wipes the saved data, for a save written by another version of the game.
/// </summary>
public static class EraseData
{
    public static void StaticEraseDataAll()
    {
        // Every key lives in the default save file, so deleting it erases them all.
        ES3.DeleteFile();
    }
}
