/*
 * Holds one car's table data together with its saved unlock state, upgrade levels and paint
 * choice. Saved values are read from PlayerPrefs under keys made of a constant prefix plus the car
 * id. Stat properties find the car's UpgradeInfo row and index it by the current level. Unlock and
 * upgrade requests start a purchase through BuyInfoModel with success and fail callbacks. The
 * success callbacks raise and save the state, then run the caller's delegate once. While
 * delUpdateUI is set, new requests on this car are ignored.
 */
using UnityEngine;

public class CarInfo
{
    #region 持久化KEY声明

    //NormalCarInfo begin-------------------
    const string CAR_LOCKED = "Car_Locked";
    /// <summary>
    /// Each key gets mId appended; for example, car 4's max-speed level is stored under
    /// "Car_Current_MaxSpeed_Level4".
    /// </summary>
    const string CAR_CURRENT_MAXSPEED_LEVEL = "Car_Current_MaxSpeed_Level";
    const string CAR_CURRENT_ACCELE_LEVEL = "Car_Current_Accele_Level";
    const string CURRENT_SELECTED_PAINT = "Current_Selected_Paint";
    //NormalCarInfo end---------------------
    #endregion

    #region Value 区
    private int mId;
    private int mGID;

    private int mNameStringId;

    private int mClassType;

    private int mShopInfoId;

    private int mTryId;

    private int mCurrentMaxSpeedLevel;
    private int mCurrentAcceleLevel;
    private int mCurrentSelectedPaint;
    private string mAlias;

    private bool bIsLocked;

    private ShopInfo mShopInfo;

    UIEventListener.VoidDelegate delUpdateUI;
    #endregion

    #region 构造函数
    public CarInfo(int id, int gid, int nameStringId, int classType, string alias, int shopInfoId, int tryId)
    {
        mId = id;
        mGID = gid;
        mNameStringId = nameStringId;
        mClassType = classType;
        mAlias = alias;
        mShopInfoId = shopInfoId;
        mTryId = tryId;
		// A stored 1 means unlocked. A missing key reads as 0, so a car with no saved entry starts
		// locked until UnlockCarImmediately writes 1.
		this.bIsLocked = PlayerPrefs.GetInt(CAR_LOCKED + mId, 0) == 0;
        mCurrentMaxSpeedLevel = PlayerPrefs.GetInt(CAR_CURRENT_MAXSPEED_LEVEL + mId, 0);
        mCurrentAcceleLevel = PlayerPrefs.GetInt(CAR_CURRENT_ACCELE_LEVEL + mId, 0);
        mCurrentSelectedPaint = PlayerPrefs.GetInt(CURRENT_SELECTED_PAINT + mId, 0);
    }
    #endregion

    #region public 属性区
    public int Id
    {
        get { return this.mId; }
    }

    public int GID
    {
        get { return mGID; }
    }

    public string CarName
    {
        get { return i18n.GetString(mNameStringId); }
    }

    public ClassInfo ClassType
    {
        // mClassType indexes ClassInfoData.datas directly, so it has to be a valid index into that
        // table.
        get { return ClassInfoData.datas[mClassType]; }
    }

    /// <summary>
    /// Every read fetches the shared ShopInfoData entry and rewrites its buy name and description
    /// with this car's name. The entry therefore holds the text of whichever car read it most
    /// recently.
    /// </summary>
    public ShopInfo BuyShopInfo
    {
        get
        {
            mShopInfo = ShopInfoData.datas[mShopInfoId];
            mShopInfo.BuyInfo.Name = string.Format(i18n.GetString(mShopInfo.GoodNameId), CarName);
            mShopInfo.BuyInfo.Desc = string.Format(i18n.GetString(mShopInfo.HintId),CarName);
            return mShopInfo;
        }
    }

    public ShopInfo TryShopInfo
    {
        get { return ShopInfoData.datas[mTryId]; }
    }

    /// <summary>
    /// Scans the first _ID_MAX rows of UpgradeInfoData for the one whose first entry has this car's
    /// id. It returns null when no row matches, and the scan repeats on every read.
    /// </summary>
    public UpgradeInfo[] UpgradeInfos
    {
        get
        {
            for(int i = 0; i < CarInfoData._ID_MAX; i++)
            {
                if (UpgradeInfoData.datas[i][0].CarId == this.Id)
                {
                    return UpgradeInfoData.datas[i];
                }
            }
            return null;
        }
    }

    public int CurrentMaxSpeedLevel
    {
        get
        {
            return this.mCurrentMaxSpeedLevel;
        }
    }

    public int CurrentMaxSpeed
    {
        get
        {
            // Level 0 is the base entry; for example, max-speed level 2 reads the MaxSpeed of the
            // third UpgradeInfo entry.
            return this.UpgradeInfos[this.mCurrentMaxSpeedLevel].MaxSpeed;
        }
    }

    public int CurrentAcceleLevel
    {
        get
        {
            return this.mCurrentAcceleLevel;
        }
    }

    public int CurrentAccele
    {
        get
        {
            return this.UpgradeInfos[this.mCurrentAcceleLevel].Accele;
        }
    }

    public float CurrentRealAccele
    {
        get
        {
            return this.UpgradeInfos[this.mCurrentAcceleLevel].RealAccele;
        }
    }

    public int BaseMaxSpeed
    {
        get
        {
            return this.UpgradeInfos[0].MaxSpeed;
        }
    }

    public int MaxMaxSpeed
    {
        get
        {
            // The last entry is the top level, so levels run from 0 to Length - 1.
            return this.UpgradeInfos[this.UpgradeInfos.Length - 1].MaxSpeed;
        }
    }

    public float BaseAccele
    {
        get
        {
            return this.UpgradeInfos[0].Accele;
        }
    }

    public float MaxAccele
    {
        get
        {
            return this.UpgradeInfos[this.UpgradeInfos.Length - 1].Accele;
        }
    }

    public float BaseRealAccele
    {
        get
        {
            return this.UpgradeInfos[0].RealAccele;
        }
    }

    public float MaxRealAccele
    {
        get
        {
            return this.UpgradeInfos[this.UpgradeInfos.Length - 1].RealAccele;
        }
    }

    public bool IsLocked
    {
        get { 
			return bIsLocked;
		}
    }

    public string Alias
    {
        get { return this.mAlias; }
    }

    public PaintInfo[] PaintArray
    {
        get
        {
            return PaintInfoManager.GetPaintList(this.mId);
        }
    }


    #endregion

    #region 改变颜色
    /// <summary>
    /// An index that is negative or past the end resets to paint 0; for example, with 4 paints,
    /// both 4 and -1 select paint 0. The result is saved under this car's key either way.
    /// </summary>
    public PaintInfo ChangePaint(int paintIndex)
    {
        if (paintIndex >= PaintArray.Length || paintIndex < 0)
        {
            mCurrentSelectedPaint = 0;
            PlayerPrefs.SetInt(CURRENT_SELECTED_PAINT + mId, 0);
            return PaintArray[0];
        }
        else
        {
            mCurrentSelectedPaint = paintIndex;
            PlayerPrefs.SetInt(CURRENT_SELECTED_PAINT + mId, paintIndex);
            return PaintArray[paintIndex];
        }
    }

    /// <summary>
    /// Uses the stored index as it is; only ChangePaint clamps it.
    /// </summary>
    public PaintInfo GetCurrentSelectedPaint()
    {
        return PaintArray[mCurrentSelectedPaint];
    }

    public int GetCurrentSelectedPaintIndex()
    {
        return mCurrentSelectedPaint;
    }
    #endregion

    #region 解锁车辆 CBK
    /// <summary>
    /// The success callback unlocks the car. The fail callback only clears the pending delegate.
    /// </summary>
    public void UnlockCar(AbstractController parent, UIEventListener.VoidDelegate delAfterSuccess)
    {
			if (delUpdateUI != null)
				return;
			
			delUpdateUI = delAfterSuccess;
							
			BuyInfoModel.Buy(BuyShopInfo.BuyInfo, parent, UnlockCarImmediately, UnlockFail);
        
    }

    /// <summary>
    /// Saves 1 under the lock key, so the constructor reads the car as unlocked next time. It then
    /// raises Free_Car_Ads_Count to a minimum set by car id: ids 3 to 5 lift it to at least 5, and
    /// ids 6 and up to at least 13. For example, id 7 with a count of 5 sets 13, while id 4 with a
    /// count of 8 leaves it unchanged.
    /// </summary>
    public void UnlockCarImmediately(string msg)
    {
        if (msg != null)
        {
            ToastWidget.Toast(GameObject.FindGameObjectWithTag("PanelRoot"), msg);
        }
        Adjust.BuyCar(mId);
        bIsLocked = false;
		PlayerPrefs.SetInt(CAR_LOCKED + mId, 1);
		
		if (mId >= 3 && mId < 6 && PlayerPrefs.GetInt("Free_Car_Ads_Count", 0) < 5)
        {
            PlayerPrefs.SetInt("Free_Car_Ads_Count", 5);
            // The icon is refreshed only when the free-car icon is the one currently named.
            if (Adunion4Unity.Instance.curIconName == "Free_Car_Ads")
            {
                Adunion4Unity.Instance.showFreeCarIcon();
            }
        }
        if (mId >= 6 && PlayerPrefs.GetInt("Free_Car_Ads_Count", 0) < 13)
        {
            PlayerPrefs.SetInt("Free_Car_Ads_Count", 13);
            if (Adunion4Unity.Instance.curIconName == "Free_Car_Ads")
            {
                Adunion4Unity.Instance.showFreeCarIcon();
            }
        }
        
        // Runs the caller's delegate once and clears it, which ends the pending state so the next
        // purchase can start.
        if (delUpdateUI != null)
        {
            delUpdateUI(null);
            delUpdateUI = null;
        }
    }
    #endregion

    #region 升级车辆 CBK
    /// <summary>
    /// Gives the price of the next combined upgrade, based only on the max-speed level, or -1 at
    /// the top. For example, with 5 levels (0 to 4) at level 3, it returns level 4's price; at
    /// level 4 it returns -1.
    /// </summary>
    public int UpgradeCarCurrency
    {
        get
        {
            if (this.mCurrentMaxSpeedLevel < this.UpgradeInfos.Length - 1)
            {
                return this.UpgradeInfos[this.mCurrentMaxSpeedLevel + 1].UpgradeBuyInfo.Currency;
            }
            else
            {
                return -1;
            }
        }
    }

    /// <summary>
    /// At the top max-speed level nothing is bought and the caller's delegate never runs.
    /// </summary>
    public void UpgradeCar(AbstractController parent, UIEventListener.VoidDelegate delAfterSuccess)
    {
        if (this.mCurrentMaxSpeedLevel < this.UpgradeInfos.Length - 1)
        {
            if (delUpdateUI != null)
                return;

            delUpdateUI = delAfterSuccess;
            
            BuyInfoModel.Buy(this.UpgradeInfos[this.mCurrentMaxSpeedLevel + 1].UpgradeBuyInfo, parent, UpgradeImmediately, UnlockFail);
        }
    }
    
    /// <summary>
    /// One purchase raises both the max-speed and acceleration levels by one and saves both.
    /// </summary>
    public void UpgradeImmediately(string msg)
    {
        Debug.Log("Upgrade Success!");
        ToastWidget.Toast(GameObject.FindGameObjectWithTag("PanelRoot"), msg);
        
        UMengConstant.CheckFirstCarUpView();

        this.mCurrentMaxSpeedLevel++;
        PlayerPrefs.SetInt(CAR_CURRENT_MAXSPEED_LEVEL + mId, this.mCurrentMaxSpeedLevel);
        
        this.mCurrentAcceleLevel++;
        PlayerPrefs.SetInt(CAR_CURRENT_ACCELE_LEVEL + mId, this.mCurrentAcceleLevel);
        
        if (delUpdateUI != null)
        {
            delUpdateUI(null);
            delUpdateUI = null;
        }
        
        // Passes the new acceleration level, after the caller's delegate has already run.
        Adjust.UpgradeCar(Id, this.mCurrentAcceleLevel);
    }
    #endregion

    #region 改进最高速度
    /// <summary>
    /// The separate max-speed price comes from the next level's MaxSpeedShopInfo and is -1 at the
    /// top level.
    /// </summary>
    public int UpgradeCarMaxSpeedCurrency
    {
        get
        {
            if (this.mCurrentMaxSpeedLevel < this.UpgradeInfos.Length - 1)
            {
                return this.UpgradeInfos[this.mCurrentMaxSpeedLevel + 1].MaxSpeedShopInfo.BuyInfo.Currency;
            }
            else
            {
                return -1;
            }
        }
    }

    public void UpgradeCarMaxSpeed(AbstractController parent, UIEventListener.VoidDelegate delAfterSuccess)
    {
        if (this.mCurrentMaxSpeedLevel < this.UpgradeInfos.Length - 1)
        {
            if (delUpdateUI != null)
                return;

            delUpdateUI = delAfterSuccess;
            
            BuyInfoModel.Buy(this.UpgradeInfos[this.mCurrentMaxSpeedLevel + 1].MaxSpeedShopInfo.BuyInfo, parent, UpgradeMaxSpeedImmediately, UnlockFail);
        }
    }

    /// <summary>
    /// Raises and saves only the max-speed level; acceleration stays unchanged.
    /// </summary>
    public void UpgradeMaxSpeedImmediately(string msg)
    {
        this.mCurrentMaxSpeedLevel++;
        PlayerPrefs.SetInt(CAR_CURRENT_MAXSPEED_LEVEL + mId, this.mCurrentMaxSpeedLevel);
        
        if (delUpdateUI != null)
        {
            delUpdateUI(null);
            delUpdateUI = null;
        }
    }
    #endregion

    #region 改进加速度
    /// <summary>
    /// Checked against the acceleration level, so on these separate paths the two levels can reach
    /// the top at different times.
    /// </summary>
    public int UpgradeCarAcceleCurrency
    {
        get
        {
            if (this.mCurrentAcceleLevel < this.UpgradeInfos.Length - 1)
            {
                return this.UpgradeInfos[this.mCurrentAcceleLevel + 1].AcceleShopInfo.BuyInfo.Currency;
            }
            else
            {
                return -1;
            }
        }
    }

    public void UpgradeCarAccele(AbstractController parent, UIEventListener.VoidDelegate delAfterSuccess)
    {
        if (this.mCurrentAcceleLevel < this.UpgradeInfos.Length - 1)
        {
            if (delUpdateUI != null)
                return;

            delUpdateUI = delAfterSuccess;
            
            BuyInfoModel.Buy(this.UpgradeInfos[this.mCurrentAcceleLevel + 1].AcceleShopInfo.BuyInfo, parent, UpgradeAcceleImmediately, UnlockFail);
        }
    }

    public void UpgradeAcceleImmediately(string msg)
    {
        this.mCurrentAcceleLevel++;
        PlayerPrefs.SetInt(CAR_CURRENT_ACCELE_LEVEL + mId, this.mCurrentAcceleLevel);
        
        if (delUpdateUI != null)
        {
            delUpdateUI(null);
            delUpdateUI = null;
        }
    }
    #endregion

    /// <summary>
    /// The shared fail callback for unlocking and every upgrade. It drops the caller's delegate
    /// without running it, so a failed purchase refreshes nothing, and the next request is
    /// accepted.
    /// </summary>
    private void UnlockFail(GameObject obj)
    {
        if (delUpdateUI != null)
        {
            delUpdateUI = null;
        }
    }
}
