/// <summary>
/// What a purchase costs and gives. TypeCurrency 0 is real money, 1 coins; TypeItem is a
/// TypeInfoData kind.
/// </summary>
public class BuyInfo
{
    private int mId;
    private int mGID;
    private int mTypeCurrency;
    private int mCurrency;
    private int mTypeItem;
    private int mItemCount;

    public BuyInfo(int id, int gid, int typeCurrency, int currency, int typeItem, int itemCount)
    {
        mId = id;
        mGID = gid;
        mTypeCurrency = typeCurrency;
        mCurrency = currency;
        mTypeItem = typeItem;
        mItemCount = itemCount;
    }

    public int Id { get { return mId; } }

    public int GID { get { return mGID; } }

    public int TypeCurrency { get { return mTypeCurrency; } }

    public int Currency { get { return mCurrency; } }

    public int TypeItem { get { return mTypeItem; } }

    public int ItemCount { get { return mItemCount; } }

    public string Name { get; set; }

    public string Desc { get; set; }
}
