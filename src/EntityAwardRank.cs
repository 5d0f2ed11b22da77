/*
 * Holds one ranked match's settings as nullable values, together with its list of award rows. It
 * turns the begin and end millisecond timestamps into DateTime values and resolves the track,
 * limit and class IDs through linear table scans. Per-match flags and stats are stored in
 * PlayerPrefs under a key of the match id, a space and an InterfaceEnum member name.
 * SetPrefabValue grants the user row's items before it writes its flag, and GetPrefabValue reads
 * that flag back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EntityAwardRank {

    /// <summary>
    /// The member names become part of the PlayerPrefs keys, for example "7 writeCarGid", so
    /// renaming a member makes values saved under the old name unreachable.
    /// </summary>
    public enum InterfaceEnum {writeAwardInfo,writeRecode,writeCarGid,writeN20Count,writeCrashCount}
    public int? matchId { get; set; }
    public string name { get; set; } 
    public long? begin { get; set; }
    public long? end { get; set; }
    public int? costType { get; set; }
    public int? costValue { get; set; }
    public int? skillPoint { get; set; } 
    public int? trackId { get; set; }
    public int? trackLap { get; set; }
    public int? trackDir { get; set; }
    public int? carLimitType { get; set; }
    public int? carLimitValue { get; set; }
    public int? state { get; set; }

    /// <summary>
    /// The members take the values 0 to 4 in declaration order; state is a plain int? and is never
    /// converted to this enum here.
    /// </summary>
    public enum ChallengeState
    {
        MATCH_STATE_UNBEGIN,//0
        MATCH_STATE_ING,
        MATCH_STATE_REVIEW,
        MATCH_STATE_AWARD,
        MATCH_STATE_OVER//4
    }

    /// <summary>
    /// May be null. The count and index helpers treat null as empty, but SetPrefabValue,
    /// isUserHasAward, GetHighestAward and RefreshAwardList index or clear it directly and need it
    /// to be non-null.
    /// </summary>
    public List<EntityAwardRankResult> awardList;

    public int GetEntityAwardRankResultNum()
    {
        return awardList==null?0:awardList.Count;
    }

    //排序
    public void SortAwardList()
    {
        // Swaps in place with a nested scan, so rows whose isUser is not true end up first and
        // isUser rows end up last. The isUser rows are ordered by ascending nonzero matchNo. Trace
        // [U3, N, U1]: at i=0 U3 swaps with N, giving [N, U3, U1]; at i=1 U3 swaps with U1, giving
        // [N, U1, U3]. A user row with matchNo 0 is never moved ahead of another user row.
        for (int i = 0; i < GetEntityAwardRankResultNum(); i++)
        {
            for (int j = i; j < GetEntityAwardRankResultNum(); j++)
            {
                if ((awardList[i].matchNo > awardList[j].matchNo && awardList[j].matchNo != 0 && awardList[j].isUser == true && awardList[i].isUser == true) ||
                    (awardList[i].isUser != null && awardList[i].isUser == true && awardList[j].isUser != true))
                {
                    EntityAwardRankResult er = awardList[i];
                    awardList[i] = awardList[j];
                    awardList[j] = er;
                }
            }
        }
    }
    public EntityAwardRankResult GetEntityAwardRankResult(int index)
    {
        // Returns null instead of throwing when the list is null or the index is out of range.
        if (awardList == null || index < 0 || awardList.Count <= index)
        {
            return null;
        }
        return awardList[index];
    }

    public DateTime GetMatchBegin()
    {
        // begin counts milliseconds from 1970-01-01, and 8 hours are added to the result. For
        // example, begin = 3600000 gives 1970-01-01 09:00. A null begin throws
        // InvalidOperationException at the cast.
        DateTime time = new DateTime(1970, 1, 1);  
        TimeSpan span = (TimeSpan.FromMilliseconds((double)this.begin) + TimeSpan.FromHours(8));
        return time + span;
    }

    public DateTime GetMatchEnd()
    {
        // Uses the same conversion as GetMatchBegin, applied to end, and it likewise throws when
        // end is null.
        DateTime time = new DateTime(1970, 1, 1);
        TimeSpan span = (TimeSpan.FromMilliseconds((double)this.end) + TimeSpan.FromHours(8));
        return time + span;
    }

    public string GetRoadName()
    {
        TrackInfo trackInfo = GetTrackInfo();
        if (trackInfo != null)
            return trackInfo.TrackName;
        // Returns an empty string when no track entry matches trackId.
        return string.Empty;
    }

    public string GetRoadImageName()
    {
        TrackInfo trackInfo = GetTrackInfo();
        if (trackInfo != null)
            return trackInfo.TrackPic;
        return string.Empty;
    }

    public TrackInfo GetTrackInfo()
    {
        // Skips null entries and returns the first entry whose GID equals trackId, or null when
        // none matches.
        for (int i = 0; i < TrackInfoData.datas.Length; i++)
        {
            TrackInfo trackInfo = TrackInfoData.datas[i];
            if (trackInfo == null)
                continue;
            if (trackInfo.GID == this.trackId)
                return trackInfo;
        }
        return null;
    }

    public bool GetPrefabValue(EntityAwardRank.InterfaceEnum index)
    {
        // An absent key yields 65535, and both 65535 and a stored 0 read as false. A null matchId
        // adds nothing to the key, so the key becomes " writeAwardInfo".
        int ret = PlayerPrefs.GetInt(this.matchId + " " + index, 65535);
        if (ret == 65535 || ret == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    public void SetPrefabValue(EntityAwardRank.InterfaceEnum index, int value)
    {
        // Every row with isUser true is granted here on each call. Only awardType 4 rows with the
        // listed GIDs change game state; any other row is only logged.
        for (int i = 0; i < awardList.Count;i++ )
        {
            if (awardList[i].isUser != null && awardList[i].isUser == true)
            {
                Debug.Log("awardList[i].awardType="+awardList[i].awardType+",awardList[i].awardGid = "+awardList[i].awardGid+ 
                    ", awardList[i].awardNum="+awardList[i].awardNum);
                if (awardList[i].awardType == 4 && awardList[i].awardGid == 40001)
                {
                    // awardNum.Value throws if awardNum is null.
                    GameSettings.AddCountCoin(awardList[i].awardNum.Value);
                    ToastWidget.Toast(GameObject.FindGameObjectWithTag("PanelRoot"), string.Format(i18n.GetString(459),awardList[i].awardNum.Value));
                }
                else if (awardList[i].awardType == 4 && awardList[i].awardGid == 40004)
                {
                    GameSettings.AddCountN2O(awardList[i].awardNum.Value);
                    ToastWidget.Toast(GameObject.FindGameObjectWithTag("PanelRoot"), string.Format(i18n.GetString(463), awardList[i].awardNum.Value));
                }
                else if (awardList[i].awardType == 4 && awardList[i].awardGid == 40053)
                {
                    PaintInfoManager.UnlockAllImmediately(i18n.GetString(492));
                }else if (awardList[i].awardType == 4 && awardList[i].awardGid >= 30001 && awardList[i].awardGid <= 30016)
                {
                    CarInfo info = CarInfoManager.GetCarInfoByGID(awardList[i].awardGid.Value);
                    info.UnlockCarImmediately(string.Format(i18n.GetString(470),info.CarName));
                }
            }
        }
        // The flag is written after the loop even when no row belongs to the user.
        PlayerPrefs.SetInt(this.matchId + " " + index, value);
    }

    public static void SetUserRecord(int mid, float value)
    {
        // The static helpers use the same "mid name" key scheme as the instance flags, so they
        // address the same match's entries.
        PlayerPrefs.SetFloat(mid + " " + InterfaceEnum.writeRecode, value);
    }
    public static float GetUserRecord(int mid)
    {
        // Returns -1 when no record has been saved for this match.
        return PlayerPrefs.GetFloat(mid + " " + InterfaceEnum.writeRecode, -1);
    } 
    public static void SetUserCarGid(int mid,  int gid)
    {
        PlayerPrefs.SetInt(mid + " " + InterfaceEnum.writeCarGid, gid);
    }

    public static int GetUserCarGid(int mid)
    {
        // Returns -1 when no car GID has been saved for this match.
        return PlayerPrefs.GetInt(mid + " " + InterfaceEnum.writeCarGid, -1);
    } 
    public static void SetUserN2oCount(int mid, int count)
    {
        PlayerPrefs.SetInt(mid + " " + InterfaceEnum.writeN20Count, count);
    }
    public static int GetUserN2oCount(int mid)
    {
        return PlayerPrefs.GetInt(mid + " " + InterfaceEnum.writeN20Count, 0);
    }
    public static void SetUserCrashCount(int mid, int count)
    {
        PlayerPrefs.SetInt(mid + " " + InterfaceEnum.writeCrashCount, count);
    }
    public static int GetUserCrashCount(int mid)
    {
        return PlayerPrefs.GetInt(mid + " " + InterfaceEnum.writeCrashCount, 0);
    } 
    //获取比赛是否有奖励
    public bool isUserHasAward()
    {
        // Only the first non-null row with isUser true decides the result. A null awardType counts
        // as having an award, and awardType 0 means none.
        for (int i = 0; i < awardList.Count;i++ )
        {
            if (awardList[i] != null)
            {
                if(awardList[i].isUser!=null && awardList[i].isUser==true)
                {
                    return awardList[i].awardType==null || awardList[i].awardType!=0;
                }
            }
        }
        return false;
    }
    //获取比赛是免费比赛
    public bool isMatchFree()
    {
        // Returns true when any one condition holds. For example, skillPoint 3 with a current
        // achievement Id of 5 is free, and so is costType 1 with costValue 0. Because && binds
        // tighter than ||, each cost test keeps its own null check.
        if (skillPoint != null && skillPoint.Value <= ArchiveInfoManager.GetCurrentArchivement().Id)
        {
            return true;
        }
        if (costType != null && costType == 0 || costValue != null && costValue == 0)
        {
            return true;
        }
        
        return false;
    }
    public string GetHighestAward()
    {
		// Requires a non-null, non-empty list.
		return awardList[0].award;
    }
    //刷新该赛事的所有奖励
    public void RefreshAwardList(List<EntityAwardRankResult> al)
    {
        // Clearing happens first, so passing awardList itself as al leaves the list empty.
        // Otherwise the rows are copied by reference, in order.
        awardList.Clear();
        for (int i = 0; i < al.Count;i++ )
        {
            awardList.Add(al[i]);
        }
    }
    //“等级限制”类型的文本
    public int GetLimitTypeId()
    {
        // Maps the carLimitType GID to a LimitInfoData Id, and returns 0 when no GID matches.
        for (int i = 0; i < LimitInfoData.datas.Length; i++)
        {
            if (LimitInfoData.datas[i].GID == carLimitType)
            {
                return LimitInfoData.datas[i].Id;
            }
        }
        return 0;
    }
    //"等级限制"的数据
    public int GetLimitClassId()
    {
        // Does the same mapping for carLimitValue against ClassInfoData, and returns 0 when no GID
        // matches.
        for (int i = 0; i < ClassInfoData.datas.Length; i++)
        {
            if (ClassInfoData.datas[i].GID == carLimitValue)
            {
                return ClassInfoData.datas[i].Id;
            }
        }
        return 0;
    }
}
