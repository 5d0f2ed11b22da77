/*
 * A page of records answering a record query, with result code and offset inherited.
 */
using System.Collections.Generic;

public class ResponseRecordQuery : ResponseQueryBase
{
    public List<EntityRecord> recordList { get; set; }
}
