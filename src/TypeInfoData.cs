/// <summary>
/// Integer codes for currencies and item kinds. The purchase code branches on them, with T_RMB and
/// T_COIN as currencies and T_COIN and T_N2O as granted items. datas holds one TypeInfo per code, 0
/// to 9, with two further numbers each. _ID_MAX is one past the highest code.
/// </summary>
public class TypeInfoData
{
    public const int T_RMB = 0;

    public const int T_COIN = 1;

    public const int T_CAR = 2;

    public const int T_N2O = 3;

    public const int T_PNT = 4;

    public const int T_URD = 5;

    public const int T_CPT = 6;

    public const int T_TKT = 7;

    public const int T_GIFT = 8;

    public const int T_GBC = 9;

    public const int _ID_MAX = 10;

	public static readonly TypeInfo[] datas = 
	{			
		new TypeInfo(TypeInfoData.T_RMB,  41001, 449),
		new TypeInfo(TypeInfoData.T_COIN, 41002, 450),
		new TypeInfo(TypeInfoData.T_CAR,  41003, 451),
		new TypeInfo(TypeInfoData.T_N2O,  41004, 452),

		
		new TypeInfo(TypeInfoData.T_PNT, 41005, 453),
		new TypeInfo(TypeInfoData.T_URD, 41006, 454),
		new TypeInfo(TypeInfoData.T_CPT, 41007, 455),
		new TypeInfo(TypeInfoData.T_TKT, 41008, 456),
		new TypeInfo(TypeInfoData.T_GIFT, 41009, 457),
		

		
		new TypeInfo(TypeInfoData.T_GBC, 41010, 458),		
	};
}
