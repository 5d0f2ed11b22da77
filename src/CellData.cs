/// <summary>
/// One cell of a table: a text, with a sprite of an atlas before it or none.
/// </summary>
public class CellData
{
    public UIAtlas atlas;
    public string sprite;
    public string text;

    public override string ToString()
    {
        return sprite == null ? text : "[" + sprite + "] " + text;
    }
}
