using System.Collections.Generic;

/// <summary>
/// Users as records with only name, icon and skill set.
/// </summary>
public class ResponseUserQuery : ResponseQueryBase
{
    public List<EntityRecord> userList { get; set; }
}
