/*
 * Fills a leaderboard table of race records for one level, optionally filtered by car, from pages
 * fetched with OnlineController.ListRecords. GetRequest reuses a single query object and refreshes
 * its filters and user id before each call. Each row is built from the current page's record list
 * into seven columns that match the header string ids.
 */
using UnityEngine;
using System;

public class RaceDataProvider : TableDataProvider
{
    public Int32 levelId;
    public Int32? carId;

    public UIAtlas atlasAvatar;
    public UIAtlas atlasBarge;
    public UIAtlas atlasIcons;

    private RequestRecordQuery request = null;

    protected override int[] GetHeaderStrings()
    {
        return new int[] { 303, 304, 305, 315, 316, 317, 318 };
    }

    protected override RequestQueryBase GetRequest()
    {
        if (request == null)
        {
            request = new RequestRecordQuery();
        }

        request.carId = carId;
        request.levelId = levelId;
        request.pageSize = ViewOnline.PAGE_SIZE;
        request.userId = OnlineSettings.UserID;
        return request;
    }

    public override CellData[] GetRowData(int row)
    {
        ResponseRecordQuery resp = (ResponseRecordQuery)response;
        // row counts across all pages while recordList holds one page, so the page offset is
        // subtracted: row 23 on a page starting at 20 reads entry 3.
        EntityRecord record = resp.recordList[row - response.pageOffset.Value];
        return SetRowData(row, record);
    }

    public override int GetRecordCount()
    {
        ResponseRecordQuery resp = (ResponseRecordQuery)response;
        if (resp != null && resp.recordList != null)
        {
            return resp.recordList.Count;
        }
        return 0;
    }

    public CellData[] SetRowData(int row, EntityRecord record)
    {
        // The rank column is one-based.
        SetColData(0, row + 1);

        SetColData(1, atlasAvatar, "Avatar_" + record.icon, record.name);

        ArchiveInfo archive = ArchiveInfoManager.GetArchivementBySkillPoint((int)record.skill);
        SetColData(2, atlasBarge, archive.Icon, archive.ArchiveName);

        // Times are stored in hundredths of a second, as UploadMatchRecord sends them, so 1235
        // shows as 12.35 seconds.
        SetColData(3, Utils.ConvertTime2String((record.t.Value / 100f)));

        CarInfo carInfo = CarInfoManager.GetCarInfoByGID((int)record.cid);
        SetColData(4, carInfo.CarName);

        SetColData(5, atlasIcons, "IconN2O", record.n2o);

        SetColData(6, record.crash);

        return rowData;
    }

    protected override void CallServer(object request, Constant.VoidObjectDelegate callback)
    {
        OnlineController.Instance.ListRecords(request, callback);
    }
}
