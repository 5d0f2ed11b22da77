using UnityEngine;

/// <summary>
/// The rows of a table, a page at a time from the server: a subclass says what to ask and how a
/// record fills a row.
/// </summary>
public abstract class TableDataProvider : MonoBehaviour
{
    public ResponseQueryBase response;

    protected CellData[] rowData;

    protected abstract int[] GetHeaderStrings();

    protected abstract RequestQueryBase GetRequest();

    public abstract CellData[] GetRowData(int row);

    public abstract int GetRecordCount();

    protected abstract void CallServer(object request, Constant.VoidObjectDelegate callback);

    public string[] GetHeaders()
    {
        return System.Array.ConvertAll(GetHeaderStrings(), i18n.GetString);
    }

    /// <summary>Asks for the page from pageOffset; onLoaded gets the error code.</summary>
    public void Query(int pageOffset, System.Action<int> onLoaded)
    {
        RequestQueryBase request = GetRequest();
        request.pageOffset = pageOffset;
        CallServer(request, (req, res, error) =>
        {
            response = res as ResponseQueryBase;
            onLoaded(error);
        });
    }

    protected void SetColData(int col, object text)
    {
        SetColData(col, null, null, text);
    }

    protected void SetColData(int col, UIAtlas atlas, string sprite, object text)
    {
        if (rowData == null)
        {
            rowData = new CellData[GetHeaderStrings().Length];
        }
        rowData[col] = new CellData { atlas = atlas, sprite = sprite, text = text == null ? string.Empty : text.ToString() };
    }
}
