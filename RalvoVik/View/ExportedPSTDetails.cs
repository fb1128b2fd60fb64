namespace RalvoVik.View
{
    /// <summary>
    /// Details of an exported PST; the managers only hold a reference to it.
    /// </summary>
    public class ExportedPSTDetails
    {
    }
}
