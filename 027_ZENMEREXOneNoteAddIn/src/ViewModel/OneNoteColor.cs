namespace ZENMEREX.OneNote.AddIn.ViewModel
{
    /// <summary>
    /// The colours a notebook or section can carry; None for a colour the map does not know.
    /// </summary>
    public enum OneNoteColor
    {
        None,
        Blue,
        Yellow,
        Green,
        Red,
        Purple,
        Cyan,
        Orange,
        Magenta,
        BlueMist,
        PurpleMist,
        Tan,
        Lemon,
        Apple,
        Teal,
        RedChalk,
        Silver
    }
}
